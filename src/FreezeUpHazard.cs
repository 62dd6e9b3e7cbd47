/*
 * Static settings and per-turn logic for the freeze-up hazard. UpdateHazard runs once per turn. It
 * lets ice blocks that were flagged earlier spread to a neighbour, and periodically flags a
 * percentage of ice blocks to spread on the next turn. It also schedules fresh ice spawns. Reset
 * zeroes the turn counter and reloads the exposed settings from the focused level. The static
 * constructor sets SpawnHP to 1 before any level data is read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FreezeUpHazard
{
	static FreezeUpHazard()
	{
		SpawnHP = 1;
	}

	/// <summary>
	/// Counts UpdateHazard calls since the last Reset. Both the freeze interval and the spawn
	/// schedule are based on it.
	/// </summary>
	public static int TurnCount { get; private set; }

	/* EXPOSED */

	[ExposeAttribute("Turns until first spawn")]
	public static int TurnsUntilFirstSpawn { get; private set; }

	[ExposeAttribute("Spawns per turn")]
	public static int SpawnsPerTurn { get; private set; }

	[ExposeAttribute("Turn delay")]
	public static int TurnDelay { get; private set; }

	[ExposeAttribute("Spawned Ice HP")]
	public static int SpawnHP { get; private set; }

	// Freezes all blocks every n-th round
	[ExposeAttribute("Freeze round interval")]
	public static int FreezeInterval { get; private set; }

	// In percent
	[ExposeAttribute("Freeze amount in %")]
	public static int FreezeAmount { get; private set; }

	public static void UpdateHazard(BaseGrid grid)
	{
		FreezeUpHazard.TurnCount += 1;

		if (grid.BlockTypesOnBoard.ContainsKey(EBlockType.FreezeUp))
		{
			// The list is copied because spawning ice adds to the FreezeUp list in
			// BlockTypesOnBoard while the loop runs.
			var freezeBlocks = new List<IBlock>(grid.BlockTypesOnBoard[EBlockType.FreezeUp]);

			// Spread Ice

			foreach (var item in freezeBlocks)
			{
				var freezeUp = (FreezeUpBlock)item;

				if (freezeUp.SpawnIce)
				{
					freezeUp.Reset();

					var adjacentCells = BaseGrid.Instance.FindAdjacentCells(item);

					// Filter for unfrozen blocks
					adjacentCells = adjacentCells.FindAll(p => !p.IsInvincible && (p.IsResource || p.IsItem || p.BlockType == EBlockType.Diamond));

					if (adjacentCells.Count > 0)
					{
						var frozenBlock = adjacentCells.Random();

						// New ice takes the spreading block's Health rather than SpawnHP. It also
						// records the frozen block's type and icon.
						var spawnedIce = BaseGrid.Instance.SpawnBlock(frozenBlock.GridCell, EBlockType.FreezeUp, freezeUp.Health, skipFallingAnimation: true) as FreezeUpBlock;
						spawnedIce.SetFrozenBlockType(frozenBlock.BlockType, frozenBlock.IconType);
						spawnedIce.AddSpawnEffect();

						SFXManager.Instance.PlaySound(SFXManager.Instance.IceFreezingSFX);
					}
				}
			}

			// Freeze / Unfreeze

			if (FreezeUpHazard.FreezeInterval > 0 && FreezeUpHazard.TurnCount % FreezeUpHazard.FreezeInterval == 0)
			{
				var freezeBlocksCopy = grid.BlockTypesOnBoard[EBlockType.FreezeUp].ToList();

				// Ceil rounds up, so FreezeAmount 30 with 7 ice blocks gives ceil(2.1) = 3 flagged
				// blocks, and any nonzero percentage flags at least one.
				var thanweValue = (int)Mathf.Ceil((FreezeUpHazard.FreezeAmount / 100f) * freezeBlocksCopy.Count);
				freezeBlocksCopy = freezeBlocksCopy.RandomRange(thanweValue);

				foreach (var fblock in freezeBlocksCopy)
				{
					((FreezeUpBlock)fblock).SpawnIceInNextRound();
				}
			}
		}

		// Spawn

		if (FreezeUpHazard.TurnDelay > 0 &&
			FreezeUpHazard.TurnCount >= FreezeUpHazard.TurnsUntilFirstSpawn &&
			(FreezeUpHazard.TurnCount - FreezeUpHazard.TurnsUntilFirstSpawn) % FreezeUpHazard.TurnDelay == 0)
		{
			// The first spawn comes on turn TurnsUntilFirstSpawn and then every TurnDelay turns.
			// For example, first 4 and delay 3 give turns 4, 7 and 10. A TurnDelay of 0 turns
			// spawning off.
			BaseGrid.Instance.SpawnBlockInNextRound(EBlockType.FreezeUp, FreezeUpHazard.SpawnsPerTurn, FreezeUpHazard.SpawnHP);
		}
	}

	public static void Reset()
	{
		FreezeUpHazard.TurnCount = 0;
		Level.ReadHazardData(CameraHandler.Focus.Level, typeof(FreezeUpHazard));
	} 
}
