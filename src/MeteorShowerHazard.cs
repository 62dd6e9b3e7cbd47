/*
 * Destroys randomly chosen blocks on a periodic turn schedule and puts debris in each of their
 * cells straight away. Reset zeroes the counter and reloads the exposed settings for the focused
 * level.
 */
using System;
using UnityEngine;

public class MeteorShowerHazard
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
		MeteorShowerHazard.TurnCount += 1;

		// Fires when TurnCount mod (TurnDelay + 1) equals TurnDelay, once TurnsUntilFirstSpawn is
		// reached. For example, delay 2 gives turns 2, 5 and 8.
		if (MeteorShowerHazard.TurnDelay > 0 &&
			MeteorShowerHazard.TurnCount >= MeteorShowerHazard.TurnsUntilFirstSpawn &&
			MeteorShowerHazard.TurnCount % (MeteorShowerHazard.TurnDelay + 1) == MeteorShowerHazard.TurnDelay)
		{
			EBlockType blockType = EBlockType.Default;
			Point2 gridCell2 = Point2.Zero;

			for (int i = 0; i < MeteorShowerHazard.SpawnsPerTurn; ++i)
			{
				do
				{
					// Keeps drawing random block types until it finds one that still has a block
					// on the board, so the loop only ends if some type has a block.
					blockType = grid.BlockTypesOnBoard.Keys.ToList().Random();
				} while (grid.BlockTypesOnBoard[blockType].Count <= 0);

				gridCell2 = grid.BlockTypesOnBoard[blockType].Random().GridCell;

				// The block is replaced in the same call rather than queued for the next round.
				grid.DestroyBlock(gridCell2);
                grid.SpawnBlock(gridCell2, EBlockType.Debris);
			}
		}
	}

	public static void Reset()
	{
		MeteorShowerHazard.TurnCount = 0;
		Level.ReadHazardData(CameraHandler.Focus.Level, typeof(MeteorShowerHazard));
	}
}
