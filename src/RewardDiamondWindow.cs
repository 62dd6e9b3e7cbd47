/*
 * Reward popup that shows one amount as plain text.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardDiamondWindow : RewardBaseWindow 
{
	public Text AmountText;

	public RewardDiamondWindow()
	{

	}

	public void SetAmount(int amount)
	{
		AmountText.text = amount.ToString();
	}
}
