/*
 * Collects player statistics for analytics. A lazily built singleton loads counters from
 * PlayerPrefs, writes each back as soon as it changes, and turns them into one named parameter set
 * per event that SendEvent passes to MSDK. Because it is not a MonoBehaviour, it gets Init,
 * OnApplicationFocus and OnApplicationQuit only when other code calls them; UbiServiceHandler
 * calls Init once the SDK is ready and forwards focus changes. Sessions start only after Init, and
 * isSessionStarted keeps start and end events alternating so play time is added once per session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TrackingFlurry
{
    #region Enums

    /// <summary>
    /// Each value picks an event name and a parameter builder in SendEvent.
    /// </summary>
    public enum FlurryTrack
    {
        START_SESSION,
        END_SESSION,
        IAP,
        CUSTOMER_SUPPORT,
        LEGAL
    };

    #endregion

    #region Singleton

    private static TrackingFlurry instance = null;
    /// <summary>
    /// First access runs the constructor, which reads PlayerPrefs and loads level assets, so it
    /// belongs on Unity's main thread like those calls.
    /// </summary>
    public static TrackingFlurry Instance {
        get {
            if (instance == null)
                instance = new TrackingFlurry ();
            return instance;
        }
    }

    #endregion

    #region Constructor

    /// <summary>
    /// Each stored statistic is read if present; otherwise its default is written at once, so every
    /// key exists after the first launch.
    /// </summary>
    private TrackingFlurry ()
    {
        // Read and store Play Global time
        if (PlayerPrefs.HasKey ("GloabalPlayTime_StoredValue")) {
            PlayTime_Global = PlayerPrefs.GetFloat ("GloabalPlayTime_StoredValue");
        } else {
            PlayTime_Global = 0;
            PlayerPrefs.SetFloat ("GloabalPlayTime_StoredValue", 0);
        }

        // Read and store game Session Number
        if (PlayerPrefs.HasKey ("SessionNb_StoredValue")) {
            Nb_Session = PlayerPrefs.GetInt ("SessionNb_StoredValue");
        } else {
            Nb_Session = 0;
            PlayerPrefs.SetInt ("SessionNb_StoredValue", 0);
        }

        // Read and store game Total Levels Number
        if (PlayerPrefs.HasKey ("NbTotalLevels_StoredValue")) {
            Nb_TotalLevels = PlayerPrefs.GetInt ("NbTotalLevels_StoredValue");
        } else {
            Nb_TotalLevels = 0;
            PlayerPrefs.SetInt ("NbTotalLevels_StoredValue", 0);
        }

        // Read and store game Played Levels Number
        if (PlayerPrefs.HasKey ("NbPlayedLevels_StoredValue")) {
            Nb_PlayedLevels = PlayerPrefs.GetInt ("NbPlayedLevels_StoredValue");
        } else {
            Nb_PlayedLevels = 0;
            PlayerPrefs.SetInt ("NbPlayedLevels_StoredValue", 0);
        }

        // Read and store date of first connection
        if (PlayerPrefs.HasKey ("dateFirstConnection_StoredValue")) {
            dateFirstConnection = PlayerPrefs.GetString ("dateFirstConnection_StoredValue");
        } else {
            // Local time in the current culture's format, stored once and kept for all later
            // launches.
            dateFirstConnection = DateTime.Now.ToString ();
            PlayerPrefs.SetString ("dateFirstConnection_StoredValue", dateFirstConnection);
        }

        // Read and store User's Max Played Level
        if (PlayerPrefs.HasKey ("MaxPlayedLevel_StoredValue")) {
            MaxPlayedLevel = PlayerPrefs.GetString ("MaxPlayedLevel_StoredValue");
        } else {
            MaxPlayedLevel = "Menu";
            PlayerPrefs.SetString ("MaxPlayedLevel_StoredValue", MaxPlayedLevel);
        }

        // Read and store User's gained money
        if (PlayerPrefs.HasKey ("PlayerGains_StoredValue")) {
            PlayerGains = PlayerPrefs.GetInt ("PlayerGains_StoredValue");
        } else {
            PlayerGains = 0;
            PlayerPrefs.SetInt ("PlayerGains_StoredValue", PlayerGains);
        }
        // read and store user's store visits count
        if (PlayerPrefs.HasKey ("StoreVisits_StoredValue")) {
            StoreVisits = PlayerPrefs.GetInt ("StoreVisits_StoredValue");
        } else {
            StoreVisits = 0;
            PlayerPrefs.SetInt ("StoreVisits_StoredValue", StoreVisits);
        }
        // read and store user's bought items count
        if (PlayerPrefs.HasKey ("NbItemBought_StoredValue")) {
            NbItemBought = PlayerPrefs.GetInt ("NbItemBought_StoredValue");
        } else {
            NbItemBought = 0;
            PlayerPrefs.SetInt ("NbItemBought_StoredValue", NbItemBought);
        }
        // read and store user's status
        if (PlayerPrefs.HasKey ("IsPayerUser_StoredValue")) {
            IsPayerUser = PlayerPrefs.GetString ("IsPayerUser_StoredValue");
        } else {
            IsPayerUser = "No";
            PlayerPrefs.SetString ("IsPayerUser_StoredValue", IsPayerUser);
        }

        // Store Date time when connecting
        dateLastConnection = DateTime.Now.ToString ();

        // Compute the total number of levels
        foreach (EAsteroidType type in Enum.GetValues (typeof(EAsteroidType)).Cast<EAsteroidType> ().Distinct ()) {
            switch (type) {
            case EAsteroidType.Test:
            case EAsteroidType.Comet:
                continue;
            default:
                // The folder name is the numeric value padded to two digits, then the name: a
                // value of 3 named X gives Levels/03 X.
                var path = string.Format ("{0:D2} {1}", (int)type, type);
                var assets = Resources.LoadAll<TextAsset> (string.Format ("Levels/{0}", path));
                Nb_TotalLevels += assets.Length;
                break;
            }
        }
        // Runs after both counts are known; with no level assets found it yields 0 instead of
        // dividing by zero.
        calculatePlayerProgression();
    }
    #endregion

    /// <summary>
    /// Last level entered, kept in memory only; it is reset to Menu on each launch and reported
    /// with end-session, purchase and support events.
    /// </summary>
    private String LastPlayedLevel = "Menu";
    private String MaxPlayedLevel = "Menu";
    public string dateFirstConnection = String.Empty;
    public string dateLastConnection = String.Empty;
    private int PlayerGains;
    private string IsPayerUser = "No";
    /// <summary>
    /// Currency through TransactionID hold the latest purchase, filled by OnBuyDiamond just before
    /// the purchase event reads them.
    /// </summary>
    private string Currency = String.Empty;
    private string SpentMoney = String.Empty;
    private string BoughtItemID = String.Empty;
    private string PromoID = String.Empty;
    private string TransactionID = String.Empty;
    /// <summary>
    /// Time.time when the current session started; calculateGlobalTime adds the seconds since then.
    /// </summary>
    private float startTime;
    private int StoreVisits;
    private int NbItemBought;
    /// <summary>
    /// Set by Init; until then, focus changes never start a session.
    /// </summary>
    private bool isMSDKInitialized = false;
    /// <summary>
    /// True between a start event and an end event, so focus changes cannot send two starts or two
    /// ends in a row.
    /// </summary>
    private bool isSessionStarted = false;
    private bool isApplicationQuit = false;

    #region //////// Player statistics ////////
    /// <summary>
    /// Accumulated Time.time seconds across sessions, saved when a session ends or at quit.
    /// </summary>
    public float PlayTime_Global;
    public int Nb_Session;
    public int Nb_PlayedLevels;
    public int Nb_TotalLevels;
    /// <summary>
    /// Percentage of counted levels played out of all level assets; for example, 12 of 48 gives 25.
    /// </summary>
    public float PlayerProgression;
    #endregion

    #region Accessors
    /// <summary>
    /// Running total saved on every call and sent as Player_Gains when a session starts.
    /// </summary>
    public void OnHardCurrencyIncreased (int value)
    {
        PlayerGains += (int)value;
        PlayerPrefs.SetInt ("PlayerGains_StoredValue", PlayerGains);
    }
    /// <summary>
    /// Saved at once and reported as PStore_Visits with the next purchase.
    /// </summary>
    public void IncrementeStoreVisits ()
    {
        StoreVisits += 1;
        PlayerPrefs.SetInt ("StoreVisits_StoredValue", StoreVisits);
    }
    /// <summary>
    /// Set by other code before a session starts; the start event reports it as Push_Impact.
    /// </summary>
    public bool IsApplicationStartedFromPush = false;
    #endregion

    #region Triggered Events

    /// <summary>
    /// _index selects a pack in Store.Instance.DiamondPacks. Buying marks the player as a payer for
    /// good, counts the item, and copies the pack's currency, price, product id and promotion id
    /// into the fields eventIAP sends.
    /// </summary>
    public void OnBuyDiamond (int _index, string _transactionID)
    {
        IsPayerUser = "Yes";
        PlayerPrefs.SetString ("IsPayerUser_StoredValue", IsPayerUser);
        NbItemBought += 1;
        PlayerPrefs.SetInt ("NbItemBought_StoredValue", NbItemBought);

        Currency = Store.Instance.DiamondPacks [_index].LocalCurrency;
        SpentMoney = Store.Instance.DiamondPacks [_index].price.ToString ();
        BoughtItemID = Store.Instance.DiamondPacks [_index].ProductIdentifier.ToString ();
        TransactionID = _transactionID;
        PromoID = Store.Instance.DiamondPacks [_index].PromoID;
        SendEvent (FlurryTrack.IAP);
    }
    public string getConnectionTypeName ()
    {
        var result = "None";
        // Local network wins; only carrier data asks Android's TelephonyManager for the network
        // type, and any other connection state returns None.
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) {
            result = "WiFi";
            return result;
        }

        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) {
            var activity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject> ("currentActivity");
            var telephonyManager = activity.Call<AndroidJavaObject> ("getSystemService", "phone");
            var networkType = telephonyManager.Call<int> ("getNetworkType");

            // Codes not listed leave result at None.
            switch (networkType) {
            case 0:
                // NETWORK_TYPE_UNKNOWN
                result = "Unknown";
                break;
            case 1:
                // NETWORK_TYPE_GPRS
                result = "GPRS";
                break;
            case 2:
                // NETWORK_TYPE_EDGE
                result = "EDGE";
                break;
            case 4: // NETWORK_TYPE_CDMA
            case 7: // NETWORK_TYPE_1xRTT
            case 11:
                // NETWORK_TYPE_IDEN
                result = "2G";
                break;
            case 3: // NETWORK_TYPE_UMTS
            case 5: // NETWORK_TYPE_EVDO_0
            case 6: // NETWORK_TYPE_EVDO_A
                // minSdk 5,
            case 10: // NETWORK_TYPE_HSPA
            case 12: // NETWORK_TYPE_EVDO_B
                // minSdk 9,
            case 14: // NETWORK_TYPE_EHRPD
            case 15:
                // NETWORK_TYPE_HSPAP
                result = "3G";
                break;
            case 8: // NETWORK_TYPE_HSDPA
            case 9:
                // NETWORK_TYPE_HSUPA
                result = "3G+";
                break;
            case 13:
                // NETWORK_TYPE_LTE
                result = "4G";
                break;
            }
            Debug.Log ("[FLURRY] getNetworkType = " + result);
            return result;
        }
        return result;
    }
    public string getCountryName ()
    {
        return MSDK.DeviceCountryCode ();
    }

    /// <summary>
    /// LastPlayedLevel changes on every call, but only a value of exactly 1 counts the level;
    /// MaxPlayedLevel then takes the given name, so it holds the latest counted level.
    /// </summary>
    public void incrementPlayedLevels (int value, string name)
    {
        // Save the latest played level
        LastPlayedLevel = name;

        // If value is different from 1 => function called from debug button.
        if (value != 1)
            return;
        // Increment played level
        Nb_PlayedLevels += value;
        PlayerPrefs.SetInt ("NbPlayedLevels_StoredValue", Nb_PlayedLevels);
        calculatePlayerProgression();

        // Save the max level achievement
        MaxPlayedLevel = name;
        PlayerPrefs.SetString ("MaxPlayedLevel_StoredValue", MaxPlayedLevel);
    }


    #endregion

    #region Computation function
    private void calculatePlayerProgression ()
    {
        if (Nb_TotalLevels == 0)
            PlayerProgression = 0f;
        else
            PlayerProgression = 100f * ((float)Nb_PlayedLevels / Nb_TotalLevels);
    }
    /// <summary>
    /// Time.time keeps running for the whole launch; subtracting the session's start time adds only
    /// this session's seconds.
    /// </summary>
    private void calculateGlobalTime ()
    {
        PlayTime_Global += Time.time - startTime;
        PlayerPrefs.SetFloat ("GloabalPlayTime_StoredValue", PlayTime_Global);
    }
    #endregion

    #region Monobehaviour

    /// <summary>
    /// Customer support and legal screens report through the same SendEvent path as session events.
    /// </summary>
    public void CustomerSupportTriggered()
    {
        SendEvent(FlurryTrack.CUSTOMER_SUPPORT);
    }

    public void LegalTriggered()
    {
        SendEvent(FlurryTrack.LEGAL);
    }

    /// <summary>
    /// Called once the SDK is ready; it starts the first session here, since any focus gained
    /// earlier was ignored.
    /// </summary>
    public void Init()
    {
        isMSDKInitialized = true;
        if (!isSessionStarted)
            SendEvent (FlurryTrack.START_SESSION);
    }

    public void Update()
    {
    }

    public void OnApplicationFocus (bool focus)
    {
        // If game goes to front, start a session only if session is not started
        if (focus) {
            // Gaining focus before Init, or with a session already running, does nothing.
            if (isSessionStarted || !isMSDKInitialized) {
                return;
            }
            SendEvent (FlurryTrack.START_SESSION);
        }
        // If game goes to black, end the session only if session is started
        else {
            if (!isSessionStarted)
                return;
            // Losing focus ends the session, and eventEndSession adds its play time.
            SendEvent (FlurryTrack.END_SESSION);
        }
    }

    /// <summary>
    /// The flag guards against adding play time twice, and a session already ended by END_SESSION
    /// has had its time added.
    /// </summary>
    public void OnApplicationQuit()
    {
        if (!isApplicationQuit && isSessionStarted) {
            isApplicationQuit = true;
            calculateGlobalTime();
        }
    }
    #endregion

    /// <summary>
    /// The builder runs first, filling the dictionary and updating counters. Each entry is then
    /// registered on the SDK under eventName before one send to the analytics service. Unknown
    /// values send under the fallback name with no parameters.
    /// </summary>
    public void SendEvent (FlurryTrack EventTrack)
    {
        String eventName = "EnventId";
        Dictionary<string, string> _evtParams = new Dictionary<string, string> ();
        switch (EventTrack) {
        case FlurryTrack.START_SESSION:
            eventName = "01_START_SESSION";
            eventStartSession (_evtParams);
            break;
        case FlurryTrack.END_SESSION:
            eventName = "02_END_SESSION";
            eventEndSession (_evtParams);
            break;
        case FlurryTrack.IAP:
            eventName = "03_IAP";
            eventIAP (_evtParams);
            break;
        case FlurryTrack.CUSTOMER_SUPPORT:
            eventName = "05_CUSTOMER_SUPPORT";
            eventCUSTOMER_SUPPORT (_evtParams);
            break;
        case FlurryTrack.LEGAL:
            eventName = "06_LEGAL";
            eventLEGAL (_evtParams);
            break;
        default:
            break;
        }
        foreach(var entry in _evtParams) {
            MSDK.Analytics_AddEventParameter (eventName, entry.Key, entry.Value);
        }

        MSDK.Analytics_SendEventOnService (eventName, false, MSDK.msdk_Service.MSDK_SERVICE_FLURRY);
    }

    #region Event definition

    #region Event 01

    /// <summary>
    /// The counter is incremented and saved before Session_nb is added, so the event reports this
    /// session's own number.
    /// </summary>
    private void eventStartSession(Dictionary<string, string> _evtParams)
    {
        isSessionStarted = true;
        startTime = Time.time;

        // Update Session number
        Nb_Session++;
        PlayerPrefs.SetInt ("SessionNb_StoredValue", Nb_Session);

        // Fill in dictionary
        _evtParams.Add("Connection_Type", getConnectionTypeName());
        _evtParams.Add("Game_Language", Application.systemLanguage.ToString());
        // Play time before this session, truncated to whole seconds.
        _evtParams.Add("Global_Playtime", ((int)PlayTime_Global).ToString());
        _evtParams.Add("Operating_System", SystemInfo.operatingSystem);
        _evtParams.Add("Player_Gains", PlayerGains.ToString());
        _evtParams.Add("Push_Impact", (IsApplicationStartedFromPush ? "Yes" : "No"));
        _evtParams.Add("Session_nb", Nb_Session.ToString());
        _evtParams.Add("User_Country", getCountryName());
        _evtParams.Add("User_LocalTime", DateTime.Now.ToString());
        _evtParams.Add("XP", PlayerProgression.ToString());
    }

    #endregion

    #region Event 02

    /// <summary>
    /// Parameters are captured before calculateGlobalTime, so Global_Playtime excludes the ending
    /// session; clearing isSessionStarted also keeps OnApplicationQuit from adding that time again.
    /// </summary>
    private void eventEndSession(Dictionary<string, string> _evtParams)
    {
        isSessionStarted = false;

        // Game completion is display in percentage, if player has reach the end of the game => result is 100.
        // WWe save the result in string forma so flurry can sort this kind of data easily.
        _evtParams.Add("Game_Completed", (PlayerProgression >= 100 ? "Yes" : "No"));
        _evtParams.Add("Global_Playtime", ((int)PlayTime_Global).ToString());
        _evtParams.Add("Last_Map", LastPlayedLevel);
        _evtParams.Add("Max_Map", MaxPlayedLevel);
        _evtParams.Add("Pack_Collection", NbItemBought.ToString());
        // Needs ResourceManager.Instance to exist when the session ends.
        _evtParams.Add("Player_Coins", ResourceManager.Instance.GetHardCurrency().ToString());
        _evtParams.Add("Player_First_Connection", dateFirstConnection);
        _evtParams.Add("Player_Last_Connection", dateLastConnection);
        _evtParams.Add("Session_nb", Nb_Session.ToString());
        _evtParams.Add("XP", PlayerProgression.ToString());

        // Update Global play time
        calculateGlobalTime();
    }

    #endregion

    #region Event 03

    /// <summary>
    /// Relies on OnBuyDiamond having just set the purchase fields; otherwise they hold the previous
    /// purchase or empty strings.
    /// </summary>
    private void eventIAP(Dictionary<string, string> _evtParams)
    {
        _evtParams.Add("Connection_Type", getConnectionTypeName());
        _evtParams.Add("Last_Map", LastPlayedLevel);
        _evtParams.Add("Money_Currency", Currency);
        _evtParams.Add("Money_IAP", SpentMoney);
        _evtParams.Add("Object_ID", BoughtItemID);
        _evtParams.Add("Promotion_ID", PromoID);
        _evtParams.Add("PStore_Visits", StoreVisits.ToString());
        _evtParams.Add("Session_nb", Nb_Session.ToString());
        _evtParams.Add("Transaction_ID", TransactionID);
        _evtParams.Add("XP", PlayerProgression.ToString());
    }

    #endregion

    #region Event 05

    private void eventCUSTOMER_SUPPORT(Dictionary<string, string> _evtParams)
    {
        _evtParams.Add("IsPayer", IsPayerUser);
        _evtParams.Add("Last_Map", LastPlayedLevel);
        // Previous page is reported as menu on every support event.
        _evtParams.Add("Page_Previous", "menu");
        _evtParams.Add("Session_nb", Nb_Session.ToString());
        _evtParams.Add("XP", PlayerProgression.ToString());
    }

    #endregion

    #region Event 06

    private void eventLEGAL(Dictionary<string, string> _evtParams)
    {
        // Only the session number accompanies the legal event.
        _evtParams.Add("Session_nb", Nb_Session.ToString());
    }
    #endregion

    #endregion
}
