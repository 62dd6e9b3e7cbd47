/*
 * Reward popup that writes one amount into each Text in resourceAmounts.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class RewardResourceWindow : RewardBaseWindow 
{
	public List<Text> resourceAmounts;

	public RewardResourceWindow()
	{

	}

	public void SetAmount(int amount)
	{
		foreach(Text item in resourceAmounts)
		{
            item.text = amount.ToString();
		}
	}
}
