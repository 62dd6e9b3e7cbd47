/*
 * Starts MSDK on Android and reports when its services are ready. Init configures the SDK,
 * registers the readiness callback, and turns on analytics for either live or UAT. It then fills
 * the initialization fields with the current Unity activity, calls msdk_Init and registers the
 * push callback. Readiness arrives later through OnUbiservicesReady, which stores the facade
 * pointer, sets IsInitialized and raises OnMSDKInitComplete. The constructor publishes each new
 * object as Instance, so the most recently constructed handler is the one other code reaches.
 */
using UnityEngine;
using System;
using Debug = UnityEngine.Debug;

public class MSDKHandler
{
	public static MSDKHandler Instance {get; private set;}
	public IntPtr FacadePointer {get; private set;}
	public bool IsInitialized {get; private set;}

	public delegate void MSDKInitComplete();
	public event MSDKInitComplete OnMSDKInitComplete;

	private bool waitingForAchievements;

	public MSDKHandler()
	{
		Instance = this;
	}

	public void Init(string buildId)
	{
		//Ccurently there is no App for PSN and XBL - so force
		MSDK.Ubiservices_ConfigureSDK(buildId, null, null); 
		MSDK.Ubiservices_RegisterAuthCallback(OnUbiservicesReady);

		// isLive is true only when BUILD_ID is exactly PROD, that is, in a non-debug build.
		bool isLive = MSDKConfig.BUILD_ID == "PROD";
		Debug.Log("Init msdk as live version: " + isLive);
		if(isLive)
		{
			MSDK.Analytics_ActivateDNA();
		}
        else
        {
            MSDK.Analytics_ActivateDNAOnUAT();
        }
        MSDK.msdk_InitializationFields fields = new MSDK.msdk_InitializationFields();

		MSDK.InitializationFields_Init(fields);
		if(isLive)
		{
			fields.mode = MSDK.msdk_Mode.MSDK_LIVE_MODE;
			fields.minLogLevel = 5;
		}
		else
		{
			fields.mode = MSDK.msdk_Mode.MSDK_ON_UAT_MODE;
			fields.minLogLevel = 0;
		}
		
		fields.sqliteKey = MSDKConfig.MSDK_SQLITE_KEY;

		AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = cls.GetStatic<AndroidJavaObject>("currentActivity");
		fields.vm = IntPtr.Zero;	
		// A JNI global reference keeps the activity object valid after this call's local
		// references go away, and it is not deleted anywhere in this class.
		fields.androidActivity = AndroidJNI.NewGlobalRef(activity.GetRawObject());
		fields.googlePlayDeveloperPublicKey = "<GOOGLE_PLAY_DEVELOPER_PUBLIC_KEY>";
		
		MSDK.msdk_Init(fields);

		MSDK.Notification_RegisterCallbackForPush(OnNotificationCallback);
	}

	void OnNotificationCallback (string p_notifications, int p_indexPnLaunched)
	{
		// A non-negative index marks the launch as coming from a push notification, while a
		// negative one leaves the Flurry flag untouched.
		if(p_indexPnLaunched >= 0)
		{
			Debug.Log("[Flurry] Application Started From Push");
			TrackingFlurry.Instance.IsApplicationStartedFromPush = true;
		}
	}
	
	private void OnUbiservicesReady(string token, string ticket, int errorCode, string errorMessage, IntPtr facadePtr)
	{
		Debug.Log("MSDK initialization is done, ubiservices facade is ready!");
		FacadePointer = facadePtr;
		IsInitialized = true;

		if(OnMSDKInitComplete != null)
		{
			OnMSDKInitComplete();
		}
	}

    public void CancelAllPushNotifications()
    {
        MSDK.Notification_CancelAllLocalNotifications();
    }

    public void ShowLocalPushNotification(string title, string body, uint timeInSeconds, bool repeatWeekly = false)
    {
		MSDK.msdk_LocalNotification notif = MSDK.Notification_CreateLocalNotification();
        MSDK.Notification_SetTitle(notif, title);
        MSDK.Notification_SetBody(notif, body);
        // timeInSeconds goes to SetFireTime unchanged, and repeatWeekly adds a weekly calendar
        // repeat interval before scheduling.
        MSDK.Notification_SetFireTime(notif, timeInSeconds);
        MSDK.Notification_SetIcon(notif, "icon_local_notification");

        if (repeatWeekly)
        {
            MSDK.Notification_SetRepeatInterval(notif, MSDK.msdk_CalendarUnit.MSDK_WEEK);
        }

        MSDK.Notification_ScheduleLocal(notif);
    }
}
