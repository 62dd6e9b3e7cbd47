/*
 * Base for store requests that Store polls each frame until update returns MSDK_SUCCESS or
 * MSDK_FAILED.
 */
using UnityEngine;

public class MSDKRequestListener
{
    protected Store m_store;
    public MSDKRequestListener()
    {

    }

    public MSDKRequestListener(Store pStore)
    {
        this.m_store = pStore;
    }

    public virtual MSDK.msdk_Status update()
    {
        return MSDK.msdk_Status.MSDK_NONE;
    }
}
