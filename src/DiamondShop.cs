/*
 * Fills the diamond shop labels from the store's diamond packs each time the window is shown, and
 * passes buy button presses on to the store. Each label array is indexed in parallel with
 * Store.Instance.DiamondPacks, so entry i in any array describes pack i. Nothing is filled or
 * bought until the store reports itself ready. The back and close buttons both hide the active
 * window through the window manager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DiamondShop : Window
{
	public Text[] TextDiamondPrices;
	public Text[] TextDiamondAmounts;
	public Text[] TextDiamondRebateAmounts;
	public Text[] TextDiamondTitles;

	Dictionary<int, int[]> Offers = new Dictionary<int, int[]> ()
	{
		{ 0, new int[2]{ 350, 199 } },
		{ 1, new int[2]{ 1000, 499 } },
		{ 2, new int[2]{ 2300, 999 } },
		{ 3, new int[2]{ 5000, 1999 } },
		{ 4, new int[2]{ 11000, 3999 } }
	};

	protected override void OnShow()
	{
		base.OnShow ();

		// Update diamond packages (price and amounts)
		if (Store.Instance != null && Store.Instance.isStoreReady)
		{
			if(TrackingFlurry.Instance != null)
			{
				TrackingFlurry.Instance.IncrementeStoreVisits ();
			}

			// Each loop runs to the length of its own label array, so no label array may be longer
			// than DiamondPacks.
			for (int i = 0; i < TextDiamondPrices.Length; ++i)
			{
				TextDiamondPrices [i].text = Store.Instance.DiamondPacks [i].formattedPrice;
			}

			for (int i = 0; i < TextDiamondAmounts.Length; ++i)
			{
				// The shown total is base amount plus bonus; for example, amount 1000 with bonus
				// 300 displays 1300.
				TextDiamondAmounts [i].text = (Store.Instance.DiamondPacks [i].amount + Store.Instance.DiamondPacks [i].bonus).ToString ();
			}

			for (int i = 0; i < TextDiamondRebateAmounts.Length; ++i)
			{
				// Promo packs show their base amount without the bonus in the rebate label. For
				// other packs that label is hidden.
				if (Store.Instance.DiamondPacks [i].isPromo)
				{
					TextDiamondRebateAmounts [i].gameObject.SetActive (true);
					TextDiamondRebateAmounts [i].text = Store.Instance.DiamondPacks [i].amount.ToString ();
				}
				else
				{
					TextDiamondRebateAmounts [i].gameObject.SetActive (false);
				}
			}
		
			for (int i = 0; i < TextDiamondTitles.Length; ++i)
			{
				TextDiamondTitles [i].text = Store.Instance.DiamondPacks [i].Title;
			}
		}
	}

	#region Unity events

	public override void OnBackButtonPressed ()
	{
		base.OnBackButtonPressed ();

		WindowManager.Instance.HideActiveWindow ();
	}

	public void OnCloseButtonPressed ()
	{
		WindowManager.Instance.HideActiveWindow ();
	}

	#endregion

	/// <summary>
	/// buttonIndex is the pack index wired on the button, and it selects which pack's msdkItemId is
	/// sent to the store.
	/// </summary>
	public void OnClickBuyDiamonds(int buttonIndex)
	{
		Debug.Log (string.Format("[DiamondShop] Pressed button {0}.", buttonIndex));

		if( Store.Instance != null && Store.Instance.isStoreReady )
		{
			Store.Instance.buyPrimaryItem( Store.Instance.DiamondPacks[buttonIndex].msdkItemId );
			Debug.Log("[dynamicStore] Buy item ID " + Store.Instance.DiamondPacks [buttonIndex].msdkItemId.ToString());
		}
		
	}
}
