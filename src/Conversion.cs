/*
 * Maps an integer through paired source and target ranges kept in parallel lists, which Push and
 * Pop change together so indices stay aligned.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class Conversion
{
	public List<Range> source;
	public List<Range> target;

	public Conversion()
	{
		source = new List<Range>();
		target = new List<Range>();
	}

	public void Push(Range sourceRange, Range targetRange)
	{
		source.Add(sourceRange);
		target.Add(targetRange);
	}

	public void Pop()
	{
		source.RemoveAt(source.Count - 1);
		target.RemoveAt(target.Count - 1);
	}

	public Range SourceAt(int index)
	{
		return source[index];
	}

	public Range TargetAt(int index)
	{
		return target[index];
	}

	public int Count { get { return source.Count; } }

	/// <summary>
	/// Zero maps to 0. Values at or above the last source Max scale by targetMax / sourceMax, so
	/// with 100 and 50 the value 200 gives 100. Otherwise the first source range containing the
	/// value is interpolated into its target range. The floored result is at least 1, so an
	/// unmatched value yields 1.
	/// </summary>
	public int CalculateConversion(int value)
	{
		if(value == 0)
		{
			return 0;
		}

		float result = 0;

		float sourceMax = source.Last().Max;
		float targetMax = target.Last().Max;

		if(value >= sourceMax)
		{
			float conversionRate = targetMax / sourceMax;
			result = conversionRate * value;
		}
		else
		{
			for (int i = 0, count = source.Count; i < count; i++)
			{
				if (source[i].Contains(value, true, false))
				{
					float inverseLerp = source[i].InverseLerp(value);
					result = target[i].Lerp(inverseLerp);
					break;
				}
			}
		}

		return Math.Max((int)Math.Floor(result), 1);
	}
}
