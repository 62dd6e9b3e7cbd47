/*
 * Keeps three persisted on/off flags for local push notifications (inactivity, energy, comet) and
 * schedules them through MSDKHandler. Start waits for MSDKHandler to initialize and then cancels
 * any pending notifications. Pausing the app schedules every enabled kind, and resuming cancels
 * them all again. Until initialization completes, pause events are ignored.
 */
using UnityEngine;

public class PushNotificationManager : MonoBehaviour
{
    /// <summary>
    /// The stored int is inverted: 0 means enabled and 1 means disabled.
    /// </summary>
    private const string inactivityNotificationKey = "showInactivityNotification";

    private const string energyNotificationKey = "showEnergyNotification";

    private const string cometNotificationKey = "showCometNotification";

    private bool inactivityNotificationActivated = false;

    private bool energyNotificationActivated = false;

    private bool cometNotificationActivated = false;

    /// <summary>
    /// Guards OnApplicationPause so nothing is scheduled or cancelled before the SDK is ready.
    /// </summary>
    private bool initComplete = false;

    /// <summary>
    /// A missing key means off. Because the assignments go through the properties, every key exists
    /// in PlayerPrefs after Awake.
    /// </summary>
    public void Awake()
    {
        if(PlayerPrefs.HasKey(inactivityNotificationKey) == false)
        {
            InactivityNotificationActivated = false;
        }
        else
        {
            InactivityNotificationActivated = PlayerPrefs.GetInt(inactivityNotificationKey) == 0;
        }


        if (PlayerPrefs.HasKey(energyNotificationKey) == false)
        {
            EnergyNotificationActivated = false;
        }
        else
        {
            EnergyNotificationActivated = PlayerPrefs.GetInt(energyNotificationKey) == 0;
        }



        if (PlayerPrefs.HasKey(cometNotificationKey) == false)
        {
            CometNotificationActivated = false;
        }
        else
        {
            CometNotificationActivated = PlayerPrefs.GetInt(cometNotificationKey) == 0;
        }
    }

	public void Start ()
    {
        Debug.Log("Start! msdk init complete: " + MSDKHandler.Instance.IsInitialized);

        // Subscribes when the SDK is still initializing and calls the handler directly otherwise,
        // so setup runs in both cases.
        if (!MSDKHandler.Instance.IsInitialized)
        {
            MSDKHandler.Instance.OnMSDKInitComplete += OnMSDKComplete;
        }
        else
        {
            OnMSDKComplete();
        }
	}

    private void OnMSDKComplete()
    {
        Debug.Log("Cancel all push notifications");

        // Drops notifications scheduled during an earlier pause so they cannot fire while the game
        // is open.
        MSDKHandler.Instance.CancelAllPushNotifications();
        initComplete = true;
    }

    public void OnApplicationPause(bool pause)
    {
        Debug.Log("On Application Pause: " + pause);
        Debug.Log("Init complete: " + initComplete);

        if (!initComplete)
            return;

        // On resume, reminders scheduled when the app was paused are cancelled.
        if (!pause)
        {
            MSDKHandler.Instance.CancelAllPushNotifications();
            return;
        }


        Debug.Log("Setup push notifications");

        if(inactivityNotificationActivated)
        {
            SetupInactivityNotification();
        }

        if(energyNotificationActivated)
        {
            SetupEnergyNotification();
        }

        if (cometNotificationActivated)
        {
            SetupCometNotification();
        }
    }

    /// <summary>
    /// Schedules three reminders with the same text at 1, 2 and 3 days (86400, 172800 and 259200
    /// seconds); only the last passes true as the final argument.
    /// </summary>
    private void SetupInactivityNotification()
    {
        System.TimeSpan ts = new System.TimeSpan(1, 0, 0, 0);
        string headline = LocalizationManager.GetLocalizedText("NotificationHeadline");
        string desc = LocalizationManager.GetLocalizedText("NotificationInactivityDescription");

        uint sec = (uint)ts.TotalSeconds;
        MSDKHandler.Instance.ShowLocalPushNotification(headline, desc, sec, false);


        ts = new System.TimeSpan(2, 0, 0, 0);
        sec = (uint)ts.TotalSeconds;
        MSDKHandler.Instance.ShowLocalPushNotification(headline, desc, sec, false);


        ts = new System.TimeSpan(3, 0, 0, 0);
        sec = (uint)ts.TotalSeconds;
        MSDKHandler.Instance.ShowLocalPushNotification(headline, desc, sec, true);
    }

    private void SetupEnergyNotification()
    {
        // Skipped when there is no energy manager or energy is already full; the delay is the time
        // until energy is full.
        if(EnergyManager.Instance && !EnergyManager.Instance.HasFullEnergy)
        {
            System.TimeSpan ts = EnergyManager.Instance.TimeToFullEnergy(true);
            string headline = LocalizationManager.GetLocalizedText("NotificationHeadline");
            string desc = LocalizationManager.GetLocalizedText("NotificationEnergyDescription");

            // The uint cast drops fractional seconds.
            uint sec = (uint)ts.TotalSeconds;
            MSDKHandler.Instance.ShowLocalPushNotification(headline, desc, sec, false);
        }
    }

    private void SetupCometNotification()
    {
        System.TimeSpan ts = CometCalculator.TimeToNextComet();
        string headline = LocalizationManager.GetLocalizedText("NotificationHeadline");
        string desc = LocalizationManager.GetLocalizedText("NotificationCometDescription");

        uint sec = (uint)ts.TotalSeconds;
        MSDKHandler.Instance.ShowLocalPushNotification(headline, desc, sec, false);
    }

    /// <summary>
    /// Each setter writes PlayerPrefs immediately, storing true as 0.
    /// </summary>
    public bool InactivityNotificationActivated
    {
        get
        {
            return inactivityNotificationActivated;
        }
        set
        {
            inactivityNotificationActivated = value;
            PlayerPrefs.SetInt(inactivityNotificationKey, value ? 0 : 1);
        }
    }

    public bool EnergyNotificationActivated
    {
        get
        {
            return energyNotificationActivated;
        }
        set
        {
            energyNotificationActivated = value;
            PlayerPrefs.SetInt(energyNotificationKey, value ? 0 : 1);
        }
    }

    public bool CometNotificationActivated
    {
        get
        {
            return cometNotificationActivated;
        }
        set
        {
            cometNotificationActivated = value;
            PlayerPrefs.SetInt(cometNotificationKey, value ? 0 : 1);
        }
    }
}
