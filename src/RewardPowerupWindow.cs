/*
 * Reward popup for a powerup that shows a sprite and a name given as a LocalizedText identifier
 * key.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardPowerupWindow : RewardBaseWindow 
{
	public LocalizedText ItemUnlockedName;
	public Image UnlockSprite;

	public RewardPowerupWindow()
	{

	}

	public void SetName(string name)
	{
		ItemUnlockedName.Identifier = name;
	}

	public void SetSprite(Sprite sprite)
	{
		UnlockSprite.sprite = sprite;
	}
}
