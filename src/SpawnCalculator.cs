/*
 * Picks the block type to spawn from a list of spawn entries at a progress value lerp. Entries
 * with OverrideProbability get a chance read from their SpawnCurve. Other entries share whatever
 * part of the roll the curves leave over. Only when no such entries exist are the curves stretched
 * to cover the whole roll.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SpawnCalculator
{
    public static EBlockType CalculateNextSpawnType(List<BlockTypeSpawnProbability> spawnChances, float lerp)
    {
        lerp = Mathf.Clamp01(lerp);
        float sum = 0f;
        List<BlockTypeSpawnProbability> overrides = new List<BlockTypeSpawnProbability>();
        List<BlockTypeSpawnProbability> randoms = new List<BlockTypeSpawnProbability>();

        foreach (BlockTypeSpawnProbability chance in spawnChances)
        {
            if (chance.OverrideProbability)
            {
                // lerp (0 to 1) is scaled by the curve's last key time, so the curve's whole time
                // range maps onto the progress.
                float value = chance.SpawnCurve.Evaluate(lerp*chance.SpawnCurve.keys.Last().time);
                sum += value;
                overrides.Add(chance);
            }
            else
            {
                randoms.Add(chance);
            }
        }

        float scaleFactor = 1;
        // Curves summing above 1 are scaled down: values 0.6 and 0.8 sum to 1.4 and become shares
        // of about 0.43 and 0.57. A sum up to 1 is left as is.
        if (sum > 1)
        {
            scaleFactor = 1/sum;
        }

        float foo = UnityEngine.Random.Range(0f, 1f);
        float bar = 0;

        foreach (BlockTypeSpawnProbability blockSpawnProbability in overrides)
        {
            float tmp = blockSpawnProbability.SpawnCurve.Evaluate(lerp*blockSpawnProbability.SpawnCurve.keys.Last().time);
            bar += tmp*scaleFactor;
            if (foo <= bar)
            {
                return blockSpawnProbability.BlockType;
            }
        }

        // Reached when the roll lands above the override total, for example above 0.5 when the
        // curves give 0.2 and 0.3.
        if (randoms.Count > 0)
        {
            return randoms.Random().BlockType;
        }

        // With only override entries their shares are stretched to fill the whole roll, so the
        // sum starts again from 0 against a fresh roll (the first one already fell past them all).
        scaleFactor = 1/sum;
        bar = 0;
        foo = UnityEngine.Random.Range(0f, 1f);
        foreach (BlockTypeSpawnProbability blockSpawnProbability in overrides)
        {
            float tmp = blockSpawnProbability.SpawnCurve.Evaluate(lerp*blockSpawnProbability.SpawnCurve.keys.Last().time);
            bar += tmp*scaleFactor;
            if (foo <= bar)
            {
                return blockSpawnProbability.BlockType;
            }
        }

        throw new Exception("Could not calculate a valid spawn type");
    }
}
