using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Static combo and resource state shared across the game. Each Resources entry holds the stored
/// amount at [0] and the pending amount at [1].
/// </summary>
public class Player : MonoBehaviour
{
	public static int MultiplierLevel;
	public static float MultiplierValue;

	private static Dictionary<EBlockType, int[]> resources;
	private static Type LastMinedResource;
	private static SortedList<int, float> multiplier;

	public static Dictionary<EBlockType, int[]> Resources {
		get {
			if (resources == null) {
				resources = new Dictionary<EBlockType, int[]> {
					{ EBlockType.Water, new[] { 0, 0 } },
					{ EBlockType.Gold, new[] { 0, 0 } },
					{ EBlockType.Crystal, new[] { 0, 0 } },
					{ EBlockType.Minerals, new[] { 0, 0 } }
				};
			}
			return resources;
		}
	}

	/// <summary>
	/// Maps a minimum combo length to a multiplier. The keys must stay sorted ascending for the
	/// scan in UpdateMultiplier to work.
	/// </summary>
	public static SortedList<int, float> Multiplier {
		get {
			return multiplier ??
			       (multiplier = new SortedList<int, float> {
					{ 0, 1.0f },
					{ 5, 1.2f },
					{ 7, 1.5f },
					{ 10, 1.75f },
					{ 13, 2.0f },
					{ 16, 2.5f },
					{ 19, 3.0f },
					{ 23, 3.5f },
					{ 27, 4.0f },
					{ 31, 4.5f },
					{ 35, 5.0f },
					{ 40, 5.5f },
					{ 45, 6.0f }
				});
		}
	}
	
	public static void StoreResources()
	{
		// Moves pending amounts into stored amounts and resets pending to zero.
		foreach (var resource in Resources)
		{
			resource.Value[0] += resource.Value[1];
			resource.Value[1] = 0;
		}
	}

	/// <summary>
	/// Updates the current multiplier value depending on the combo length.
	/// </summary>
	/// <param name="comboLength">Combo length.</param>
	public static void UpdateMultiplier(int comboLength)
	{
		//We need combo length > 2
		if (comboLength > 2)
		{
			// Keeps the value of the highest key not above the combo length. For example, a combo
			// of 12 gives 1.75 and the text "+75%".
			foreach (var key in Multiplier)
			{
				if (key.Key <= comboLength)
				{
					MultiplierValue = key.Value;

				} else {
					break;
				}
			}
			// The indicator is updated once a larger key is reached, or after the last key for
			// combos of 45 or more.
			GameObject.Find("FingerIndicatorText").GetComponent<Text>().text = "+" + (int)(MultiplierValue * 100 - 100) + "%";
			GameObject.Find("FingerIndicator").GetComponent<CanvasGroup>().alpha = MultiplierValue > 1f ? 1 : 0;
		}
		else
		{
			// Combos of 2 or less set the value to 0, not 1.
			MultiplierValue = 0;
			GameObject.Find("FingerIndicator").GetComponent<CanvasGroup>().alpha = 0;
		}
	}
}
