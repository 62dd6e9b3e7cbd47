/*
 * Runs the volcano hazard on a shared static turn counter that every volcano block follows. Reset
 * reads the focused level's hazard data and starts the counter. UpdateHazard, called once per
 * turn, counts it down and activates a random set of volcanoes when it reaches ActivationTime. It
 * then shows a stage effect on each activated volcano as the count nears zero, and at zero has
 * them spew magma onto open neighbouring cells before restarting from TurnDelay.
 */
using System.Collections.Generic;
using UnityEngine;

public class VulcanoHazard
{
    private const int ActivationTime = 3;

    [Expose("Turns until first spawn")]
    public static int TurnsUntilFirstSpawn { get; private set; }

    [Expose("Max simultaneously outbursts")]
    public static int MaxSimultanouslyOutbursts { get; private set; }

    [Expose("Turn delay")]
    public static int TurnDelay { get; private set; }

    private static int TurnsUntilNextOutburst { get; set; }

    public static void UpdateHazard(BaseGrid grid)
    {
        // Example with TurnsUntilFirstSpawn 2: Reset sets 5, and the turns then give 4, 3 (sound,
        // activation, smoke), 2 (sparks), 1 (lava) and 0 (outburst), after which the counter goes
        // to TurnDelay.
        TurnsUntilNextOutburst--;
        // The activation sound depends only on the counter, so it plays on that turn even with no
        // volcano on the board.
        if (TurnsUntilNextOutburst == ActivationTime)
        {
            SFXManager.Instance.PlaySound(SFXManager.Instance.VolcanoActivatedSFX);
        }

        if (grid.BlockTypesOnBoard.ContainsKey(EBlockType.Vulcano))
        {
            if (TurnsUntilNextOutburst == ActivationTime)
            {
                // The set drawn through RandomRange is sized by MaxSimultanouslyOutbursts, and
                // each chosen volcano stays active until its outburst.
                List<VulcanoBlock> randomVulcanoBlocks =
                    grid.BlockTypesOnBoard[EBlockType.Vulcano].ConvertAll(p => p as VulcanoBlock)
                        .RandomRange(MaxSimultanouslyOutbursts);

                foreach (VulcanoBlock vulcano in randomVulcanoBlocks)
                {
                    vulcano.IsAcivated = true;
                }
            }

            bool hasExploded = false;
            foreach (IBlock block in grid.BlockTypesOnBoard[EBlockType.Vulcano])
            {
                VulcanoBlock vulcanoBlock = block as VulcanoBlock;
                // Every volcano's icon shows the countdown, whether activated or not.
                vulcanoBlock.RefreshIcon(TurnsUntilNextOutburst);
                if (vulcanoBlock.IsAcivated)
                {
                    if (TurnsUntilNextOutburst == 0)
                    {
                        grid.EffectManager.AddEffect(grid.EffectManager.HazardVulcano, true,
                            grid.Cells.At(vulcanoBlock.GridCell).position);

                        SpawnMagma(vulcanoBlock.GridCell, grid);
                        vulcanoBlock.IsAcivated = false;

                        // The explosion sound plays once per turn, however many volcanoes erupt.
                        if (!hasExploded)
                        {
                            SFXManager.Instance.PlaySound(SFXManager.Instance.VolcanoExplodedSFX);
                            hasExploded = true;
                        }
                    }
                    else
                    {
                        if (TurnsUntilNextOutburst == 1)
                        {
                            grid.EffectManager.AddEffect(grid.EffectManager.HazardVulcanoLava, true,
                                grid.Cells.At(vulcanoBlock.GridCell).position);
                        }
                        else
                        {
                            if (TurnsUntilNextOutburst == 2)
                            {
                                grid.EffectManager.AddEffect(grid.EffectManager.HazardVulcanoSparks, true,
                                    grid.Cells.At(vulcanoBlock.GridCell).position);
                            }
                            else
                            {
                                if (TurnsUntilNextOutburst == 3)
                                {
                                    grid.EffectManager.AddEffect(grid.EffectManager.HazardVulcanoSmoke, true,
                                        grid.Cells.At(vulcanoBlock.GridCell).position);
                                }
                            }
                        }
                    }
                }
            }

            // The restart to TurnDelay happens only while volcanoes are on the board. A TurnDelay
            // of 6 leaves two quiet turns before the counter reaches ActivationTime again.
            if (TurnsUntilNextOutburst == 0)
            {
                TurnsUntilNextOutburst = TurnDelay;
            }
        }
    }

    private static void SpawnMagma(Point2 origin, BaseGrid grid)
    {
        List<Point2> possibleSpawnPositions = FindSpawnPositions(origin, grid);

        List<Point2> actualSpawnPositions = new List<Point2>();
        foreach (Point2 spawnPosition in possibleSpawnPositions)
        {
            IBlock block = grid.Data.At(spawnPosition);
            // Only empty cells and cells holding a resource, an item or a diamond take magma; any
            // other block keeps its cell.
            if ((block == null) || block.IsResource || block.IsItem || (block.BlockType == EBlockType.Diamond))
            {
                actualSpawnPositions.Add(spawnPosition);
            }
        }

        // All candidates are filtered before any block is destroyed. Each one is then cleared and
        // filled with magma, with an impact effect.
        foreach (Point2 spawnPosition in actualSpawnPositions)
        {
            IBlock block = grid.Data.At(spawnPosition);
            if (block != null)
            {
                grid.DestroyBlock(block.GridCell, false);
            }

            grid.SpawnBlock(spawnPosition, EBlockType.Magma, 2);
            grid.EffectManager.AddEffect(grid.EffectManager.HazardVulcanoImpact, true,
                grid.Cells.At(spawnPosition).position);
        }
    }

    private static List<Point2> FindSpawnPositions(Point2 origin, BaseGrid grid)
    {
        // Collects orthogonal neighbours that exist on the grid and are not cut off by a wall on
        // that side; up is Y - 1 and down is Y + 1.
        List<Point2> spawnPositions = new List<Point2>();

        if (grid.HasLeft(origin) && !grid.HasLeftWall(origin))
        {
            spawnPositions.Add(new Point2(origin.X - 1, origin.Y));
        }

        if (grid.HasRight(origin) && !grid.HasRightWall(origin))
        {
            spawnPositions.Add(new Point2(origin.X + 1, origin.Y));
        }

        if (grid.HasUp(origin) && !grid.HasUpWall(origin))
        {
            spawnPositions.Add(new Point2(origin.X, origin.Y - 1));
        }

        if (grid.HasDown(origin) && !grid.HasDownWall(origin))
        {
            spawnPositions.Add(new Point2(origin.X, origin.Y + 1));
        }

        return spawnPositions;
    }

    public static void Reset()
    {
        // The hazard data is read before the counter is set. A TurnsUntilFirstSpawn of 2 gives a
        // start of 5, with activation on the second UpdateHazard call.
        Level.ReadHazardData(CameraHandler.Focus.Level, typeof(VulcanoHazard));
        TurnsUntilNextOutburst = ActivationTime + TurnsUntilFirstSpawn;
    }
}
