/*
 * Provides static extension helpers for lists, arrays, transforms, UI buttons and numbers, plus
 * hand-written query helpers such as Where, Min, Max, ToList, First, Last, Any, All and Concat.
 * Where, Select and Concat yield lazily, while the rest enumerate at once. Several return a
 * default value rather than throwing on empty input, as noted on each.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public static class Extensions
{
	public static void Swap<T>(this List<T> source, int firstIndex, int secondIndex)
	{
		T tmp = source[firstIndex];
		source[firstIndex] = source[secondIndex];
		source[secondIndex] = tmp;
	}

	/// <summary>
	/// Destroy is deferred to the end of the frame, so the children still exist right after this
	/// loop.
	/// </summary>
	public static void RemoveAllChildren(this GameObject parent)
	{
		foreach (Transform child in parent.transform)
		{
			GameObject.Destroy(child.gameObject);
		}
	}

	/// <summary>
	/// Walks up the parents until one has a T component, returning null past the root. obj itself
	/// is checked only when includeSelf is true.
	/// </summary>
	public static Transform GetParentWithScript<T>(this Transform obj, bool includeSelf = false)
	{
		if (!includeSelf || obj.GetComponent(typeof(T)) == null)
		{
			if (obj.parent != null)
			{
				if (obj.parent.GetComponent(typeof(T)) == null)
				{
					return obj.parent.GetParentWithScript<T>();
				}
				else
				{
					return obj.parent;
				}
			}
			return null;
		}
		else
		{
			return obj;
		}
	}

	/// <summary>
	/// Keeps first occurrences in their original order, and Contains makes it quadratic in the
	/// length.
	/// </summary>
	public static T[] GetUniqueElements<T>(this T[] source)
	{
		List<T> result = new List<T>();
		foreach (var item in source)
		{
			if (!result.Contains(item))
			{
				result.Add(item);
			}
		}

		return result.ToArray();
	}

	public static void ButtonsEnabled(this GameObject obj, bool isEnabled)
	{

		// Returns early without a Button or when it is already in the requested state, so the
		// Image tint changes only on a switch.
		if (obj == null || obj.GetComponent<Button>() == null || obj.GetComponent<Button>().interactable == isEnabled)
			return;

		obj.GetComponent<Button>().interactable = isEnabled;

		if (obj.transform.FindChild("Image") != null)
		{
			// A child named Image is dimmed to 0.4 grey when disabled and set back to white when
			// enabled.
			obj.transform.FindChild("Image").GetComponent<Image>().color = !isEnabled ? new Color(0.4f, 0.4f, 0.4f) : Color.white;
		}
	}

	public static void SetParentUI(this Transform transform, Transform parent)
	{
		transform.SetParent(parent);
		// Sets local scale back to one after reparenting under a UI parent.
		transform.localScale = Vector3.one;
	}

	public static Vector2 ToGUI(this Vector2 source)
	{
		// Flips y between bottom-up screen coordinates and top-down GUI coordinates, using the
		// screen height.
		return new Vector2(source.x, Screen.height - source.y);
	}

	public static Vector3 ToGUI(this Vector3 source, int height)
	{
		return new Vector3(source.x, height - source.y, 0);
	}

	public static T ReversedIndex<T>(this List<T> source, int offset = 0)
	{
		// Offset 0 gives the last element, and an offset of Count or more returns element 0. On an
		// empty list both paths throw.
		if (source.Count - offset <= 0)
		{
			return source[0];
		}
		return source[source.Count - 1 - offset];
	}

	public static T Random<T>(this List<T> source)
	{
		if (source == null || source.Count == 0)
		{
			throw new Exception("List is zero or has no entries!");
		}
		int randomIndex = UnityEngine.Random.Range(0, source.Count);
		return source[randomIndex];
	}

	public static List<T> RandomRange<T>(this List<T> source, int range)
	{
		// Draws min(Count, range) distinct items by picking from and removing out of a copy, so
		// the source is untouched. A range of 0 or less gives an empty list.
		int count = Mathf.Min(source.Count, range);

		List<T> copy = source.ToList<T>();
		List<T> result = new List<T>();

		for (int i = 0; i < count; i++)
		{
			int randomIndex = UnityEngine.Random.Range(0, copy.Count);

			result.Add(copy[randomIndex]);

			copy.RemoveAt(randomIndex);
		}

		return result;
	}

	public static void Log<T>(this List<T> source)
	{
		string result = string.Empty;
		for (int i = 0, count = source.Count; i < count; i++)
		{
			result += source[i].ToString();

			if (i < count - 1)
			{
				result += ", ";
			}
		}
		Debug.Log(result);
	}

	public static T At<T>(this T[,] originalArray, Point2 pos)
	{
		return originalArray[pos.X, pos.Y];
	}

	public static T[] Merge<T>(this T[] source, T[] other, bool ignoreDoubles)
	{
		List<T> result = source.ToList<T>();

		foreach (T item in other)
		{
			// With ignoreDoubles, items already in the result are skipped, but duplicates inside
			// source itself are kept.
			if (!ignoreDoubles || (ignoreDoubles && !result.Contains(item)))
			{
				result.Add(item);
			}
		}

		return result.ToArray();
	}

	public static IEnumerable<V> Select<K, V>(this IDictionary<K, V> source, Func<KeyValuePair<K, V>, V> selector)
	{
		foreach (KeyValuePair<K, V> pair in source)
		{
			yield return selector(pair);
		}
	}

	public static IEnumerable<T> Where<T>(this IEnumerable<T> source, Func<T, bool> selector)
	{
		foreach (T element in source)
		{
			if (selector(element))
			{
				yield return element;
			}
		}
	}

	public static int Min<T>(this IEnumerable<T> source, Func<T, int> selector)
	{
		// Returns int.MaxValue for an empty sequence; the selector runs twice for each new
		// minimum.
		int min = int.MaxValue;
		foreach (T element in source)
		{
			if (min > selector(element))
			{
				min = selector(element);
			}
		}
		return min;
	}

	public static int Max<T>(this IEnumerable<T> source, Func<T, int> selector)
	{
		// Returns int.MinValue for an empty sequence.
		int max = int.MinValue;
		foreach (T element in source)
		{
			if (max < selector(element))
			{
				max = selector(element);
			}
		}
		return max;
	}

	public static List<T> ToList<T>(this IEnumerable<T> source)
	{
		List<T> result = new List<T>();
		foreach (T element in source)
		{
			result.Add(element);
		}

		return result;
	}

	public static T FirstOrDefault<T>(this IEnumerable<T> source, Func<T, bool> selector)
	{
		foreach (T element in source)
		{
			if (selector(element))
			{
				return element;
			}
		}
		return default(T);
	}

	public static bool Any<T>(this IEnumerable<T> source, Func<T, bool> selector)
	{
		foreach (T element in source)
		{
			if (selector(element))
			{
				return true;
			}
		}
		return false;
	}

	public static bool All<T>(this IEnumerable<T> source, Func<T, bool> selector)
	{
		foreach (T element in source)
		{
			if (!selector(element))
			{
				return false;
			}
		}

		return true;
	}

	public static T First<T>(this IEnumerable<T> source)
	{
		using (var e = source.GetEnumerator())
		{
			e.MoveNext();
			return e.Current;
		}
	}

	public static T First<T>(this IEnumerable<T> source, Func<T, bool> selector)
	{
		foreach (T element in source)
		{
			if (selector(element))
			{
				return element;
			}
		}
		// Throws InvalidOperationException when no element matches.
		throw new InvalidOperationException();
	}

	public static T Last<T>(this IEnumerable<T> source)
	{
		// Enumerates the whole sequence and returns default(T) when it is empty.
		// Conversion.CalculateConversion uses it to read the last range.
		T result = default(T);
		foreach (T element in source)
		{
			result = element;
		}
		return result;
	}

	public static IEnumerable<T> Concat<T>(this IEnumerable<T> source, IEnumerable<T> other)
	{
		foreach (T element in source)
		{
			yield return element;
		}
		foreach (T element in other)
		{
			yield return element;
		}
	}

	public static string ToUINumber(this int input)
	{
		// Divides by 100 or 100000, rounds, then inserts a point before the last digit: 1234 gives
		// 12, which becomes 1.2K, and 2560000 gives 26, which becomes 2.6M. Values below 1000,
		// negatives included, print unchanged.
		string result = input.ToString();

		if (input >= 1000000)
		{
			result = Mathf.RoundToInt(input / 100000.0f).ToString();
			result = result.Insert(result.Length - 1, ".") + "M";
		}
		else if (input >= 1000)
		{
			result = Mathf.RoundToInt(input / 100.0f).ToString();
			result = result.Insert(result.Length - 1, ".") + "K";
		}
		else
		{
			result = input.ToString();
		}

		return result;
	}
}
