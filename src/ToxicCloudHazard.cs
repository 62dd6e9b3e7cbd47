/*
 * Handles toxic clouds each turn, then queues new ones. The grid is scanned from the bottom row
 * up. A red cloud is destroyed and debris spawns on its cell and on adjacent resource, item or
 * diamond cells. A cloud that is not red merges with a non-red cloud to its right, or failing that
 * above it: the neighbour is removed and the cloud turns red. Only clouds with TurnsAlive above
 * zero take part. After the scan the turn counter advances and spawns are queued on schedule.
 */
using System.Collections.Generic;
using UnityEngine;

public class ToxicCloudHazard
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
		// Combine multiple green toxic clouds

		if (grid.BlockTypesOnBoard.ContainsKey(EBlockType.ToxicCloud))
		{
			// Start from bottom up

			for (int j = BaseGrid.Instance.Height - 1; j >= 0; j--)
			{
				for (int i = 0; i < BaseGrid.Instance.Width; i++)
				{
					var current = BaseGrid.Instance.Data[i, j];

					IBlock previous = null;

					if (current != null && current.BlockType == EBlockType.ToxicCloud && current.TurnsAlive > 0)
					{
						if (((ToxicCloudBlock)current).ToxicCloudState == EToxicCloudState.Red)
						{
                            // Turn the neighbouring blocks into debris

                            BaseGrid.Instance.DestroyBlock(current.GridCell);
                            SFXManager.Instance.PlaySound(SFXManager.Instance.GasExplosionSFX);

                            var toCreate = GetBlocksToDestroy(BaseGrid.Instance, current.GridCell);

                            foreach (var cell in toCreate)
                            {
                                BaseGrid.Instance.SpawnBlock(cell, EBlockType.Debris);
                            }
                        }
                        else
                        {
                            // The right neighbour is tried first, and the one above only when the
                            // right one cannot merge, so a cloud absorbs at most one neighbour per
                            // turn.
                            previous = BaseGrid.Instance.Right(current.GridCell);

                            if (previous != null &&
                                previous.BlockType == EBlockType.ToxicCloud &&
                                previous.TurnsAlive > 0 &&
                                ((ToxicCloudBlock)previous).ToxicCloudState != EToxicCloudState.Red)
                            {
                                BaseGrid.Instance.DestroyBlock(previous.GridCell);
                                ((ToxicCloudBlock)current).SetToxicCloudState(EToxicCloudState.Red);
                                SFXManager.Instance.PlaySound(SFXManager.Instance.GasMergingSFX);
                            }
                            else
                            {
                                previous = BaseGrid.Instance.Up(current.GridCell);

                                if (previous != null &&
                                previous.BlockType == EBlockType.ToxicCloud &&
                                previous.TurnsAlive > 0 &&
                                ((ToxicCloudBlock)previous).ToxicCloudState != EToxicCloudState.Red)
                                {
                                    BaseGrid.Instance.DestroyBlock(previous.GridCell);
                                    ((ToxicCloudBlock)current).SetToxicCloudState(EToxicCloudState.Red);
                                    SFXManager.Instance.PlaySound(SFXManager.Instance.GasMergingSFX);
                                }
                            }
                        }
					}
				}
			}
		}

		// Regular spawn

		ToxicCloudHazard.TurnCount += 1;

		// Unlike the merge step, this depends on the counter, which is advanced just before. The
		// first spawn comes on turn TurnsUntilFirstSpawn, then every TurnDelay turns: first 2 and
		// delay 3 give turns 2, 5 and 8.
		if (ToxicCloudHazard.TurnDelay > 0 &&
			ToxicCloudHazard.TurnCount >= ToxicCloudHazard.TurnsUntilFirstSpawn &&
			(ToxicCloudHazard.TurnCount - ToxicCloudHazard.TurnsUntilFirstSpawn) % ToxicCloudHazard.TurnDelay == 0)
		{
			grid.SpawnBlockInNextRound(EBlockType.ToxicCloud, ToxicCloudHazard.SpawnsPerTurn);
		}
	}

	/// <summary>
	/// Returns the cells to fill with debris: each orthogonal neighbour not reported blocked that
	/// holds a resource, item or diamond, plus the centre cell itself.
	/// </summary>
	private static List<Point2> GetBlocksToDestroy(BaseGrid grid, Point2 gridCell)
	{
		var neighbours = new List<Point2>();

		if (!grid.IsLeftBlocked(gridCell)) neighbours.Add(new Point2(gridCell.X - 1, gridCell.Y));
		if (!grid.IsRightBlocked(gridCell)) neighbours.Add(new Point2(gridCell.X + 1, gridCell.Y));
		// Up is Y - 1 and down is Y + 1, which matches the bottom-up scan starting at row Height -
		// 1.
		if (!grid.IsUpBlocked(gridCell)) neighbours.Add(new Point2(gridCell.X, gridCell.Y - 1));
		if (!grid.IsDownBlocked(gridCell)) neighbours.Add(new Point2(gridCell.X, gridCell.Y + 1));
		
		// Filter destroyable blocks

		var destroyableBlocks = new List<Point2>();

		foreach (var position in neighbours)
		{
			var blockInNeighbour = grid.Data.At(position);

			if (blockInNeighbour != null)
			{
				if (blockInNeighbour.IsResource || blockInNeighbour.IsItem || blockInNeighbour.BlockType == EBlockType.Diamond)
				{
					destroyableBlocks.Add(position);
				}
			}
		}

		// Add center cloud

		destroyableBlocks.Add(gridCell);

		return destroyableBlocks;
	}

	public static void Reset()
	{
		ToxicCloudHazard.TurnCount = 0;
		Level.ReadHazardData(CameraHandler.Focus.Level, typeof(ToxicCloudHazard));
	}
}
