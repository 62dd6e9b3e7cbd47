/*
 * Runs one primary store purchase. The constructor starts it in MSDK, and each update call from
 * Store polls its status until it succeeds or fails. It then hands the result to
 * Store.onBuyPrimaryItemResult and releases the MSDK request.
 */
using UnityEngine;

public class msdkRequestListenerBuyPrimaryStoreProduct : MSDKRequestListener
{
    MSDK.msdk_PrimaryStoreItem item;
    public msdkRequestListenerBuyPrimaryStoreProduct(Store pStore, MSDK.msdk_PrimaryStoreItem _item)
        : base(pStore)
    {
        item = _item;
        MSDK.Store_CallBuyPrimaryItem(item);
    }

    public override MSDK.msdk_Status update()
    {
        MSDK.msdk_Status status = MSDK.Store_StatusBuyPrimaryItem(item);

        if (status == MSDK.msdk_Status.MSDK_SUCCESS || status == MSDK.msdk_Status.MSDK_FAILED)
        {
            // The result is read and reported before the release call, and the status is returned
            // so Store removes this listener.
            MSDK.msdk_PrimaryPurchaseResult result = MSDK.Store_ResultBuyPrimaryItem(item);
            m_store.onBuyPrimaryItemResult(result, item.itemId);
            MSDK.Store_ReleaseBuyPrimaryItem(item);
        }

        return status;
    }
}
