/*
 * On Start, activates DNA analytics on UAT, initialises the native MSDK for Android in production
 * mode, and sends one custom event with no parameters.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using MSDKDataPacking;

public class Tracking : MonoBehaviour
{
	public Tracking ()
	{
	}

    void Start()
    {
        MSDK.Analytics_ActivateDNAOnUAT();
        InitMSDK();
        Dictionary<string, string> evtParams = new Dictionary<string,string>();
        MSDK.Analytics_TrackCustomEvt("testEvent", evtParams, true);
        Debug.Log("send event");
    }

    void InitMSDK()
    {
        MSDK.msdk_InitializationFields initializationFields = new MSDK.msdk_InitializationFields();
        // Fills in the defaults first; the fields set below then override them.
        MSDK.InitializationFields_Init(initializationFields);
        initializationFields.minLogLevel = 0;
        initializationFields.mode = MSDK.msdk_Mode.msdk_Mode_Prod;
        initializationFields.sqliteKey = "<SQLITE_KEY>";
        // Fetches the current Android activity from UnityPlayer through JNI.
        AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
        initializationFields.vm = System.IntPtr.Zero;
        // A JNI global reference keeps the activity handle valid after this call returns, so the
        // native library can hold on to it.
        initializationFields.androidActivity = AndroidJNI.NewGlobalRef(activity.GetRawObject());
        initializationFields.googlePlayDeveloperPublicKey = "<GOOGLE_PLAY_PUBLIC_KEY>";
        MSDK.msdk_Init(initializationFields);
    }
}
