/*
 * A serializable float interval with containment tests, inclusive at both ends by default, and
 * interpolation through Mathf.
 */
using System;
using UnityEngine;

[Serializable]
public class Range
{
    public float Min;
    public float Max;

    public Range() : this(0, 0) { }

    public Range(float min, float max)
    {
        Min = min;
        Max = max;
    }

    /// <summary>
    /// Each bound can be made exclusive: Range(0,10).Contains(10, maxInclusive: false) is false.
    /// </summary>
    public bool Contains(float value, bool minInclusive = true, bool maxInclusive = true)
    {
        bool minContained = minInclusive ? (value >= Min) : (value > Min);
        bool maxContained = maxInclusive ? (value <= Max) : (value < Max);

        return minContained && maxContained;
    }

    public float Lerp(float value)
    {
        // Mathf.Lerp clamps the factor to 0..1; for Range(2,6), Lerp(0.5) gives 4.
        return Mathf.Lerp(Min, Max, value);
    }

    public float InverseLerp(float value)
    {
        return Mathf.InverseLerp(Min, Max, value);
    }
}
