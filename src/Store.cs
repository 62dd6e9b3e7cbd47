/*
 * Wraps the MSDK store. Update must be called regularly and moves through three phases. Until MSDK
 * reports success it only calls init, until the store result arrives it builds DiamondPacks from
 * the primary items, and after that it polls request listeners. Purchases and restores run as
 * those listener objects, and hasPendingRequest allows only one at a time. The flag clears only
 * when Update finds the listener list empty. Completed purchases credit hard currency through
 * ResourceManager and are reported to Flurry tracking.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Store
{
    public static Store Instance { get; private set; }
    public static uint DiamondId = 3100;
    public static int NbOfDiamondItems = 5;
    private bool storeCallInit;
    //indicate that the MSDK Store is initializad and ready
    public bool isStoreReady;
    public List<MSDKRequestListener> m_listeners { get; private set; }
    private bool hasPendingRequest;
    public DiamondPack[] DiamondPacks;

    private MSDK.msdk_PrimaryStoreItem[] m_MSDK_primaryStoreItems;
    public static bool GetDiamonFromStore = true;
    public void init()
    {
        // Guarded so repeated calls from Update or elsewhere do not restart the store.
        if (storeCallInit)
            return;
        Debug.Log("[dynamicStore] Init");
        Instance = this;
        // Sized to NbOfDiamondItems until the store answers, after which Update resizes it to the
        // real item count.
        DiamondPacks = new DiamondPack[NbOfDiamondItems];
        m_listeners = new List<MSDKRequestListener>();
        MSDK.Store_CallInit();
        storeCallInit = true;
    }

    public void Update()
    {
        if (storeCallInit == false)
        {
            if (MSDK.msdk_StatusInit() == MSDK.msdk_Status.MSDK_SUCCESS)
            {
                init();
            }
            return;
        }

        if (isStoreReady == false)
        {
            MSDK.msdk_Status status = MSDK.Store_StatusInit();
            if (status == MSDK.msdk_Status.MSDK_SUCCESS)
            {
                MSDK.msdk_Result result = MSDK.Store_ResultInit();
                // A failed store result returns early with isStoreReady still false, so the next
                // Update asks the store again.
                if (result != MSDK.msdk_Result.MSDK_SUCCESS)
                    return;

                m_MSDK_primaryStoreItems = MSDK.Store_PrimaryStore();

                int lenght = m_MSDK_primaryStoreItems.Length;

                // Resizing keeps old entries up to the new length, but the loop below replaces
                // every slot with a freshly built pack.
                Array.Resize(ref DiamondPacks, lenght);
                Debug.Log("[dynamicStore] number of primary Items: " + lenght);

                for (int i = 0; i < lenght; ++i)
                {
                    DiamondPack pack = new DiamondPack();
                    pack.initPack(m_MSDK_primaryStoreItems[i]);
                    DiamondPacks[i] = pack;
                }

                // With zero items the store stays not ready, so Update repeats this query and
                // rebuild on every call.
                if (lenght != 0)
                {
                    isStoreReady = true;
                }
            }
        }
        else
        {
            if (m_listeners != null)
            {
                if (m_listeners.Count > 0)
                {
                    for (int i = 0; i < m_listeners.Count; ++i)
                    {
                        MSDK.msdk_Status status = m_listeners[i].update();
                        // At most one finished listener is removed per Update, and the break stops
                        // the loop from skipping the element that RemoveAt shifts into index i.
                        if (status == MSDK.msdk_Status.MSDK_SUCCESS || status == MSDK.msdk_Status.MSDK_FAILED)
                        {
                            m_listeners.RemoveAt(i);
                            break;
                        }
                    }
                }
                else
                {
                    // The pending flag clears one Update after the last listener is removed, since
                    // the list must first be seen empty.
                    hasPendingRequest = false;
                }
            }
        }
    }

    private void registerMSDK_RequestListener(MSDKRequestListener listener)
    {
        m_listeners.Add(listener);
    }

    public bool hasMSDKPurchaseRequestInProgress()
    {
        // Needs init to have run, because m_listeners is created there.
        if (m_listeners.Count <= 0)
            return false;
        return true;
    }

    public void restoreInAppPurchase()
    {
        // A restore requested while any request is pending is ignored without a log, and the
        // listener starts the MSDK restore in its constructor.
        if (!hasPendingRequest)
        {
            hasPendingRequest = true;
            msdkRequestListenerRestoreIAP req = new msdkRequestListenerRestoreIAP(this);
            registerMSDK_RequestListener(req);
        }
    }

    public void onRestoreInAppPurchaseResult(MSDK.msdk_Result result)
    {
        if (result == MSDK.msdk_Result.MSDK_SUCCESS)
        {
            Debug.Log("[dynamicStore] Restore Success");
        }
        else
        {
            Debug.Log("[dynamicStore] Restore Failed");
        }
    }

    public MSDK.msdk_PrimaryStoreItem getPrimaryItemById(uint itemId)
    {
        // Scans every item and keeps the last match, so with no match the freshly constructed item
        // comes back, which buyPrimaryItem treats as not found.
        MSDK.msdk_PrimaryStoreItem ret = new MSDK.msdk_PrimaryStoreItem();
        for (int i = 0; i < m_MSDK_primaryStoreItems.Length; ++i)
        {
            MSDK.msdk_PrimaryStoreItem item = m_MSDK_primaryStoreItems[i];
            if (item.itemId == itemId)
            {
                ret = item;
            }
        }

        return ret;
    }

    public void buyPrimaryItem(uint itemId)
    {
        if (!isStoreReady)
        {
            Debug.Log("[dynamicStore] buyPrimaryItem Store not ready");
            return;
        }

        if (!this.CheckForInternetConnection())
        {
            Debug.Log("[dynamicStore] Please Connect To Purchase");
        }
        else
        {
            if (this.isIAPRestricted() == true)
            {
                Debug.Log("[dynamicStore] IAP Restricted");
            }
            else
            {
                MSDK.msdk_PrimaryStoreItem primaryItem = getPrimaryItemById(itemId);

                if (!primaryItem.Equals(new MSDK.msdk_PrimaryStoreItem()))
                {
                    if (!hasPendingRequest)
                    {
                        // The flag is set before the listener is created because that constructor
                        // starts the MSDK purchase at once, and a second buy while this is pending
                        // is dropped without a log.
                        hasPendingRequest = true;
                        msdkRequestListenerBuyPrimaryStoreProduct req = new msdkRequestListenerBuyPrimaryStoreProduct(this, primaryItem);
                        registerMSDK_RequestListener(req);
                    }
                }
                else
                {
                    Debug.Log("[dynamicStore] error buyPrimaryItem : cant find primary item of id " + itemId);
                }
            }
        }
    }

    public void onBuyPrimaryItemResult(MSDK.msdk_PrimaryPurchaseResult result, uint ItemId)
    {
        Debug.Log("[dynamicStore] onBuyPrimaryItemResult " + result.transactionStatus);
        switch (result.transactionStatus)
        {
            case MSDK.msdk_TransactionStatus.TRANSACTION_COMPLETED:
                Debug.Log("[dynamicStore] Buy transaction Completed");


                // The pack with the matching MSDK item id is credited amount plus bonus, for
                // example 500 + 100 = 600 diamonds, and its array index is what Flurry receives.
                for (int i = 0; i < DiamondPacks.Length; ++i)
                {
                    if (DiamondPacks[i].msdkItemId == ItemId)
                    {
                        ResourceManager.Instance.IncreaseHardCurrency(DiamondPacks[i].amount + DiamondPacks[i].bonus);
                        MSDK.msdk_PrimaryStoreItem item = getPrimaryItemById(ItemId);
                        TrackingFlurry.Instance.OnBuyDiamond(i, item.storePack.m_ubiTransactionId);
                        break;
                    }
                }

                break;
            case MSDK.msdk_TransactionStatus.TRANSACTION_FAILED:
                Debug.Log("[dynamicStore] transaction failed");
                break;
            default:
                break;
        }
    }



    public bool isIAPRestricted()
    {
        return false;
    }

    public bool CheckForInternetConnection()
    {
        bool result = true;
        if (Application.internetReachability == NetworkReachability.NotReachable)
            result = false;
        return result;
    }

    public void CreditDiamond(int _amount)
    {
        // Amounts are expected to be non-negative, since a negative int cast to uint in an
        // unchecked context wraps, with -1 becoming 4294967295.
        MSDK.Store_CreditItem(new MSDK.msdk_StoreItem()
        {
            itemId = DiamondId,
            amount = (uint)_amount
        });
    }

    public void ConsumeDiamond(int _amount)
    {
        MSDK.Store_ConsumeItem(new MSDK.msdk_StoreItem()
        {
            itemId = DiamondId,
            amount = (uint)_amount
        });
    }
}
