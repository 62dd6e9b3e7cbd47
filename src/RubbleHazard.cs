/*
 * Queues debris spawns for the next round on a periodic turn schedule. Reset zeroes the counter
 * and reloads the exposed settings for the focused level.
 */
using UnityEngine;

public class RubbleHazard
{
	public static int TurnCount { get; private set; }

	/* EXPOSED */

	[ExposeAttribute("Turns until first spawn")]
	public static int TurnsUntilFirstSpawn { get; private set; }

	[ExposeAttribute("Spawns per turn")]
	public static int SpawnsPerTurn { get; private set; }

	[ExposeAttribute("Turn delay")]
	public static int TurnDelay { get; private set; }

	public static void UpdateHazard(BaseGrid grid)
	{
		RubbleHazard.TurnCount += 1;

		// This is the same schedule the meteor shower uses: delay 3 fires on turns 3, 7 and 11,
		// once TurnCount reaches TurnsUntilFirstSpawn.
		if (RubbleHazard.TurnDelay > 0 &&
			RubbleHazard.TurnCount >= RubbleHazard.TurnsUntilFirstSpawn &&
			RubbleHazard.TurnCount % (RubbleHazard.TurnDelay + 1) == RubbleHazard.TurnDelay)
		{
			grid.SpawnBlockInNextRound(EBlockType.Debris, RubbleHazard.SpawnsPerTurn);
		}
	}

	public static void Reset()
	{
		RubbleHazard.TurnCount = 0;
		Level.ReadHazardData(CameraHandler.Focus.Level, typeof(RubbleHazard));
	}
}
