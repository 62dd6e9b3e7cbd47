/*
 * Turns one primary store entry from MSDK into a diamond pack the game can show and sell. Price,
 * title, currency and product identifier come from the entry's IAP product, and the diamond count
 * comes from its first setting. A bonus comes from any promo whose time window contains the
 * current local time. Store builds one pack per entry once the store is ready. A product reported
 * as purchased but not acknowledged is granted and consumed right here, so initPack also changes
 * the player's hard currency.
 */
using UnityEngine;
using System;

public class DiamondPack
{
    public uint msdkItemId { get; set; }
    public string Title { get; set; }
    public float price { get; set; }
    public int amount { get; set; }
    public int bonus { get; set; }
    public bool isPromo { get; set; }
    public string formattedPrice { get; set; }
    public string PromoID { get; set; }
    public string ProductIdentifier { get; set; }
    public string LocalCurrency { get; set; }

    public void initPack(MSDK.msdk_PrimaryStoreItem _pItem)
    {
        PromoID = string.Empty;

        MSDK.msdk_IAPProduct mItem = _pItem.storePack;
        msdkItemId = _pItem.itemId;
        price = mItem.m_price;
        MSDK.msdk_StoreItem[] mSetting = _pItem.gettings;
        // With no settings, amount keeps its default of zero, and any promo bonus computed from it
        // is zero too.
        if (mSetting.Length > 0)
        {
            amount = (int)mSetting[0].amount;
        }
        formattedPrice = mItem.m_formattedPrice;
        Title = mItem.m_localizedTitle;
        if (_pItem.promos.Length > 0)
        {
            for (int j = 0; j < _pItem.promos.Length; j++)
            {
                MSDK.msdk_StorePromo _promo = _pItem.promos[j];
                string format = "yyyy'-'MM'-'dd' 'HH':'mm':'ss";
                // ParseExact throws FormatException when a promo date does not match this exact
                // pattern, which aborts initPack for the whole pack.
                DateTime startDate = DateTime.ParseExact(_promo.startDate, format, null);
                DateTime endDate = DateTime.ParseExact(_promo.endDate, format, null);
                if (startDate < DateTime.Now && DateTime.Now < endDate)
                {
                    if (_promo.percentageBonus > 0)
                    {
                        isPromo = true;
                        // Multiplication runs before division, so amount 500 at 20 percent gives
                        // 10000 / 100 = 100, while integer division drops fractions, so amount 7
                        // at 15 percent gives 1. If several promos are active, the last one in the
                        // array sets bonus and PromoID.
                        bonus = amount * (int)_promo.percentageBonus / 100;
                        PromoID = _promo.description;
                    }
                }
            }
        }
        LocalCurrency = mItem.m_localCurrency.ToString();
        ProductIdentifier = mItem.m_productIdentifier.ToString();
        if(_pItem.storePack.m_productStatus == MSDK.msdk_ProductStatus.PRODUCT_PURCHASED_AND_NOT_ACKNOWLEDGED)
        {
            ResourceManager.Instance.IncreaseHardCurrency(amount + bonus);
            MSDK.Store_ConsumeItem(new MSDK.msdk_StoreItem()
            {
                itemId = Store.DiamondId,
                amount = (uint)amount
            });
        }
    }
}
