/*
 * Runs a restore of earlier purchases: the constructor starts it, and update polls MSDK until
 * success or failure, reports to Store and releases the request.
 */
using UnityEngine;

public class msdkRequestListenerRestoreIAP : MSDKRequestListener
{
    public msdkRequestListenerRestoreIAP(Store pStore) :
        base(pStore)
    {
        MSDK.Store_CallRestoreItems();
    }

    public override MSDK.msdk_Status update()
    {
        MSDK.msdk_Status status = MSDK.Store_StatusRestoreItems();
        if (status == MSDK.msdk_Status.MSDK_SUCCESS)
        {
            MSDK.msdk_Result result = MSDK.Store_ResultRestoreItems();
            m_store.onRestoreInAppPurchaseResult(result);

            MSDK.Store_ReleaseRestoreItems();
        }
        else if (status == MSDK.msdk_Status.MSDK_FAILED)
        {
            // A failed status is reported as MSDK_NOTHING_TO_RESTORE, which Store logs as a failed
            // restore because it counts only MSDK_SUCCESS as success.
            m_store.onRestoreInAppPurchaseResult(MSDK.msdk_Result.MSDK_NOTHING_TO_RESTORE);
            MSDK.Store_ReleaseRestoreItems();
        }

        return status;
    }
}
