/*
 * Unlock popup with a name key and a sprite. It also animates a child named Japanese Star every
 * frame, spinning and pulsing it.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardUnlockWindow : RewardBaseWindow 
{
	public LocalizedText ItemUnlockedName;
	public Image UnlockSprite;

	RectTransform JapaneseStar;

	public RewardUnlockWindow()
	{

	}

	public override void Initialize()
	{
		base.Initialize();

		// Found here, so Update needs Initialize to have run first.
		JapaneseStar = transform.FindChild("Japanese Star").GetComponent<RectTransform>();
	}

	public void Update()
	{
		JapaneseStar.Rotate(new Vector3(0f, 0f, Time.deltaTime * -10f));

		// Example: the sine term ranges from -0.1 to 0.1, so the scale swings between 1.0 and 1.2
		// with a period of 2π/4, about 1.57 s.
		float scale = 1.1f + Mathf.Sin(Time.time * 4f) / 10f;

		JapaneseStar.localScale = new Vector3(scale, scale, 0f);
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
