/*
 * Turns game actions into DNA analytics events sent through MSDK, via a lazily created singleton.
 * Public methods such as LevelEnded, UpgradeItem or EnergyRecharge store the action's values in
 * fields and then call SendEvent. SendEvent picks the event id and a builder that copies those
 * fields into a string dictionary. Each entry is then added as an int, float or string parameter
 * before the event is sent. Running totals for comets, energy recharges and premium items are kept
 * in PlayerPrefs so they survive restarts, and session length is measured from Init or refocus
 * until focus is lost.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using MSDKDataPacking;

class TrackingDNA
{
    /// <summary>
    /// One value per event kind; SendEvent maps each to an event id string and a parameter builder.
    /// </summary>
    public enum DNATrack
    {
        SESSION_COMPLETED,
        LEVEL_COMPLETED,
        COMET_COMPLETED,
        ITEM_UPGRADED,
        RESEARCH_UPGRADED,
        PLAYGROUND_LOGIN,
        RESOURCE_TRANSFER,
        PREMIUM_ITEM_USED,
        ENERGY_RECHARGE
    }

    // Members
    private static TrackingDNA instance;

    // Init
    public string loggedPlateforme = string.Empty ;

    // Session
    private bool isMSDKInitialized;
    /// <summary>
    /// isSessionStarted stops a second SESSION_COMPLETED while focus stays lost, and
    /// isMSDKInitialized keeps refocus from starting a session before Init.
    /// </summary>
    private bool isSessionStarted;
    private bool isApplicationQuit;
    /// <summary>
    /// Time.time when the current session began; session_duration is measured from it.
    /// </summary>
    private float startTime;

    // Level
    private Level CurrentLevel;
    /// <summary>
    /// Together with CurrentLevel, these hold the values of the last LevelEnded call, which
    /// eventLevelCompleted reads.
    /// </summary>
    private bool CurrentLevelSucceeded;
    private bool CurrentLevelAborted;
    private float CurrentLevelWinRatio;
    private int GlobalRareMaterials = 0;
    /// <summary>
    /// These per-level counters are public so other code can set them; eventLevelCompleted reads
    /// all nine and then resets them to 0.
    /// </summary>
    public int MaterialsFromContainers = 0;
    public int MaterialsFromBoard = 0;
    public int MaterialsFromMovesLeft = 0;
    public int HardCurrencyFromContainers = 0;
    public int HardCurrencyFromBoard = 0;
    public int HardCurrencyFromMovesLeft = 0;
    public int EnergyFromContainers = 0;
    public int EnergyFromMovesLeft = 0;
    public int HardCurrencyForExtraMoves = 0;

    // Comet
    private int TotalCometsCredits = 0;
    /// <summary>
    /// Together with TotalCometsCredits, these are lifetime comet totals mirrored in PlayerPrefs
    /// under keys ending in _StoredValue.
    /// </summary>
    private int TotalCometsMaterials = 0;
    private int TotalCometsHardCurrency = 0;

    // Upgrade / Research
    private string TechnologyName = string.Empty;
    /// <summary>
    /// Shared by item and research upgrades; the last call overwrites them.
    /// </summary>
    private int TechnologyLevel = 0;
    private int TechnologyHardCurrency = 0;

    // Ressources Transfer
    private int NumberOfRessourcesTransfer = 0;

    // Premium Item used
    private string PremiumItemName = string.Empty;
    /// <summary>
    /// Values from the last PremiumItemUsed call.
    /// </summary>
    private string PremiumItemLavelGUID = string.Empty;

    // Energy Recharge
    int EnergyHardCurrencyUsed = 0;
    /// <summary>
    /// Persisted lifetime total; EnergyHardCurrencyUsed holds only the last recharge.
    /// </summary>
    int EnergyHardCurrencyTotal = 0;

    // Premium Item
    int PremiumItemHardCurrencyTotal = 0;

    // Constructor
    private TrackingDNA()
    {
        // Each persisted total is loaded if its key exists; otherwise it is seeded as 0 so the key
        // exists from then on.
        if (PlayerPrefs.HasKey("TotalCometsCredits_StoredValue"))
        {
            TotalCometsCredits = PlayerPrefs.GetInt("TotalCometsCredits_StoredValue");
        }
        else
        {
            TotalCometsCredits = 0;
            PlayerPrefs.SetInt("TotalCometsCredits_StoredValue", 0);
        }

        if (PlayerPrefs.HasKey("TotalCometsMaterials_StoredValue"))
        {
            TotalCometsMaterials = PlayerPrefs.GetInt("TotalCometsMaterials_StoredValue");
        }
        else
        {
            TotalCometsMaterials = 0;
            PlayerPrefs.SetInt("TotalCometsMaterials_StoredValue", 0);
        }

        if (PlayerPrefs.HasKey("TotalCometsHardCurrency_StoredValue"))
        {
            TotalCometsHardCurrency = PlayerPrefs.GetInt("TotalCometsHardCurrency_StoredValue");
        }
        else
        {
            TotalCometsHardCurrency = 0;
            PlayerPrefs.SetInt("TotalCometsHardCurrency_StoredValue", 0);
        }

        if (PlayerPrefs.HasKey("EnergyHardCurrencyTotal_StoredValue"))
        {
            EnergyHardCurrencyTotal = PlayerPrefs.GetInt("EnergyHardCurrencyTotal_StoredValue");
        }
        else
        {
            EnergyHardCurrencyTotal = 0;
            PlayerPrefs.SetInt("EnergyHardCurrencyTotal_StoredValue", 0);
        }

        if (PlayerPrefs.HasKey("PremiumItemHardCurrencyTotal_StoredValue"))
        {
            PremiumItemHardCurrencyTotal = PlayerPrefs.GetInt("PremiumItemHardCurrencyTotal_StoredValue");
        }
        else
        {
            PremiumItemHardCurrencyTotal = 0;
            PlayerPrefs.SetInt("PremiumItemHardCurrencyTotal_StoredValue", 0);
        }
    }

    // Properties
    public static TrackingDNA Instance
    {
        // Created on first access; the constructor is private, so this is the only way to get an
        // instance.
        get
        {
            return instance ?? (instance = new TrackingDNA());
        }
    }

    // Functions
    public void Init()
    {
        // Marks MSDK as ready and starts the first session timer; until this runs, regaining focus
        // starts no session.
        this.isMSDKInitialized = true;
        this.isSessionStarted = true;
        this.startTime = Time.time;
    }

    /// <summary>
    /// Losing focus ends the session: SESSION_COMPLETED is sent once with the elapsed time, so a
    /// start at 10 s and a blur at 130 s gives 120. Regaining focus restarts the timer, but only
    /// after Init.
    /// </summary>
    public void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            if (!isSessionStarted)
            {
                if (isMSDKInitialized)
                {
                    this.startTime = Time.time;
                    this.isSessionStarted = true;
                }
            }
        }
        else
        {
            if (isSessionStarted)
            {
                SendEvent(DNATrack.SESSION_COMPLETED);
                this.isSessionStarted = false;
            }
        }
    }

    public void LevelEnded(Level level, bool success, bool aborted)
    {
        CurrentLevel = level;
        CurrentLevelSucceeded = success;
        CurrentLevelAborted = aborted;
        // Percentage of successful plays; for example, 3 successes in 4 plays gives 75.
        CurrentLevelWinRatio = ((float)level.TimesPlayedSuccessful / (float)level.TimesPlayed) * 100.0f;

        // Reset before summing so repeated calls do not accumulate; the sum runs over every
        // EBlockType value.
        GlobalRareMaterials = 0;
        foreach (EBlockType color in Enum.GetValues(typeof(EBlockType))) { GlobalRareMaterials += ResourceManager.Instance.GetResources(color); }

        // Comet levels add this level's credits, rare materials and diamonds to the persisted
        // totals and send COMET_COMPLETED. Other levels send LEVEL_COMPLETED, so the nine
        // per-level counters are reset only after non-comet levels.
        if (level.AsteroidType == EAsteroidType.Comet)
        {
            // Increment total comet value
            TotalCometsCredits += BaseGrid.Instance.LevelStorage.Credits;
            PlayerPrefs.SetInt("TotalCometsCredits_StoredValue", TotalCometsCredits);
            TotalCometsMaterials += BaseGrid.Instance.LevelStorage.RareMaterials;
            PlayerPrefs.SetInt("TotalCometsMaterials_StoredValue", TotalCometsMaterials);
            TotalCometsHardCurrency += BaseGrid.Instance.LevelStorage.Diamonds;
            PlayerPrefs.SetInt("TotalCometsHardCurrency_StoredValue", TotalCometsHardCurrency);

            SendEvent(DNATrack.COMET_COMPLETED);
        }
        else
        {
            SendEvent(DNATrack.LEVEL_COMPLETED);
        }
    }

    public void UpgradeItem(string _name, int _level, int _cost)
    {
        TechnologyName = _name;
        TechnologyLevel = _level;
        TechnologyHardCurrency = _cost;

        SendEvent(DNATrack.ITEM_UPGRADED);
    }

    public void UpgradeResearch(string _name, int _level, int _cost)
    {
        TechnologyName = _name;
        TechnologyLevel = _level;
        TechnologyHardCurrency = _cost;

        SendEvent(DNATrack.RESEARCH_UPGRADED);
    }

    /// <summary>
    /// Stores the platform name and immediately sends PLAYGROUND_LOGIN with it.
    /// </summary>
    public void setLoggedPlateform(string _plateformName)
    {
        loggedPlateforme = _plateformName;

        SendEvent(DNATrack.PLAYGROUND_LOGIN);
    }

    public void RessourcesTransfer(int _nbOfRessources)
    {
        NumberOfRessourcesTransfer = _nbOfRessources;

        SendEvent(DNATrack.RESOURCE_TRANSFER);
    }

    /// <summary>
    /// Recharges costing 5 and then 3 send hard_currency_spend 3 and hard_currency_total 8.
    /// </summary>
    public void EnergyRecharge(int _hardCurrencyUsed)
    {
        EnergyHardCurrencyUsed = _hardCurrencyUsed;
        EnergyHardCurrencyTotal += _hardCurrencyUsed;
        PlayerPrefs.SetInt("EnergyHardCurrencyTotal_StoredValue", EnergyHardCurrencyTotal);

        SendEvent(DNATrack.ENERGY_RECHARGE);
    }

    /// <summary>
    /// Records the item and adds its cost to the persisted total that eventPremiumItemUsed reports.
    /// </summary>
    public void PremiumItemUsed(string _name, string _levelGUID, int cost)
    {
        PremiumItemName = _name;
        PremiumItemLavelGUID = _levelGUID;
        PremiumItemHardCurrencyTotal += cost;
        PlayerPrefs.SetInt("PremiumItemHardCurrencyTotal_StoredValue", PremiumItemHardCurrencyTotal);
    }

    public void SendEvent(DNATrack EventTrack)
    {
        // This initial id stays only if EventTrack is outside the nine enum values; then no
        // builder runs and no parameters are added.
        String evtId = "EnventId";
        Dictionary<string, string> evtParams = new Dictionary<string, string>();

        switch (EventTrack)
        {
            case DNATrack.SESSION_COMPLETED:
                evtId = "SESSION_COMPLETED";

                eventSessionCompleted(evtParams);
                break;
            case DNATrack.LEVEL_COMPLETED:
                evtId = "LEVEL_COMPLETED";

                eventLevelCompleted(evtParams);
                break;
            case DNATrack.COMET_COMPLETED:
                evtId = "COMET_COMPLETED";
                eventCometCompleted(evtParams);
                break;
            case DNATrack.ITEM_UPGRADED:
                evtId = "ITEM_UPGRADED";
                eventItemUpgraded(evtParams);
                break;
            case DNATrack.RESEARCH_UPGRADED:
                evtId = "RESEARCH_UPGRADED";
                eventResearchUpgraded(evtParams);
                break;
            case DNATrack.PLAYGROUND_LOGIN:
                evtId = "PLAYGROUND_LOGIN";
                eventPlaygroundLogin(evtParams);
                break;
            case DNATrack.RESOURCE_TRANSFER:
                evtId = "RESOURCE_TRANSFER";
                eventResourceTransfer(evtParams);
                break;
            case DNATrack.PREMIUM_ITEM_USED:
                evtId = "PREMIUM_ITEM_USED";
                eventPremiumItemUsed(evtParams);
                break;
            case DNATrack.ENERGY_RECHARGE:
                evtId = "ENERGY_RECHARGE";
                eventEnergyRecharge(evtParams);
                break;
        }

        // Parameters are typed by trying int, then float, then falling back to string: "12" goes
        // as an int, "75.5" as a float and "Yes" as a string. float.Parse uses the current
        // culture.
        foreach (KeyValuePair<string, string> kvp in evtParams)
        {
            Debug.Log("[DNA] " + evtId + "  " + kvp.Key + " : " + kvp.Value);
            int valueInt;
            if (Int32.TryParse(kvp.Value, out valueInt))
            {
                MSDK.Analytics_AddEventParameterInt(evtId, kvp.Key, valueInt);
            }
            else
            {
                try
                {
                    float valueFloat = float.Parse(kvp.Value);
                    MSDK.Analytics_AddEventParameterFloat(evtId, kvp.Key, valueFloat);
                }
                catch
                {
                    MSDK.Analytics_AddEventParameter(evtId, kvp.Key, kvp.Value);
                }
            }
        }

        // Sent to both the running-session and custom-event services, combined as flags.
        MSDK.Analytics_SendEventOnService(evtId, false, MSDK.msdk_Service.msdk_Service_RUNNINGSESSION | MSDK.msdk_Service.msdk_Service_CUSTOM_EVENT);
    }

    private void eventSessionCompleted(Dictionary<string, string> _evtParams)
    {
        // Elapsed seconds since startTime, turned into text and later parsed back as a float
        // parameter.
        float playingTime = Time.time - startTime;

        _evtParams.Add("date", DateTime.Now.ToString());
        _evtParams.Add("session_duration", playingTime.ToString());
    }

    private void eventLevelCompleted(Dictionary<string, string> _evtParams)
    {
        // Requires LevelEnded to have run first, since CurrentLevel is unset before that.
        _evtParams.Add("level_guid", CurrentLevel.LevelName);
        _evtParams.Add("galaxy_id", CurrentLevel.AsteroidType.ToString());
        _evtParams.Add("success", CurrentLevelSucceeded ? "Yes" : "No");
        // replay is Yes once the level has at least one recorded success.
        _evtParams.Add("replay", CurrentLevel.TimesPlayedSuccessful < 1 ? "No" : "Yes");
        _evtParams.Add("aborted", CurrentLevelAborted ? "Yes" : "No");
        _evtParams.Add("win_loose_ratio", CurrentLevelWinRatio.ToString());
        _evtParams.Add("moves_left", BaseGrid.Instance.MovesLeft.ToString());
        _evtParams.Add("credits_total", ResourceManager.Instance.GetCredits().ToString());
        _evtParams.Add("credits_earned", BaseGrid.Instance.LevelStorage.Credits.ToString());
        _evtParams.Add("materials_total", GlobalRareMaterials.ToString());
        _evtParams.Add("materials_earned", BaseGrid.Instance.LevelStorage.RareMaterials.ToString());
        _evtParams.Add("materials_container", MaterialsFromContainers.ToString());
        _evtParams.Add("materials_board", MaterialsFromBoard.ToString());
        _evtParams.Add("material_moves_left", MaterialsFromMovesLeft.ToString());
        _evtParams.Add("hard_currency_total", ResourceManager.Instance.GetHardCurrency().ToString());
        _evtParams.Add("hard_currency_earned", BaseGrid.Instance.LevelStorage.Diamonds.ToString());
        _evtParams.Add("hard_currency_container", HardCurrencyFromContainers.ToString());
        _evtParams.Add("hard_currency_board", HardCurrencyFromBoard.ToString());
        _evtParams.Add("hard_currency_moves_left", HardCurrencyFromMovesLeft.ToString());
        _evtParams.Add("energy_total", EnergyManager.Instance.Energy.ToString());
        _evtParams.Add("energy_earned", BaseGrid.Instance.LevelStorage.Energy.ToString());
        _evtParams.Add("energy_container", EnergyFromContainers.ToString());
        _evtParams.Add("energy_moves_left", EnergyFromMovesLeft.ToString());
        _evtParams.Add("hard_currency_for_extra_moves", HardCurrencyForExtraMoves.ToString());

        // Reset after reading so the next level's counts start from 0.
        MaterialsFromContainers = 0;
        MaterialsFromBoard = 0;
        MaterialsFromMovesLeft = 0;
        HardCurrencyFromContainers = 0;
        HardCurrencyFromBoard = 0;
        HardCurrencyFromMovesLeft = 0;
        EnergyFromContainers = 0;
        EnergyFromMovesLeft = 0;
        HardCurrencyForExtraMoves = 0;
    }

    /// <summary>
    /// Reports lifetime comet totals rather than only this comet's amounts.
    /// </summary>
    private void eventCometCompleted(Dictionary<string, string> _evtParams)
    {
        _evtParams.Add("date", DateTime.Now.ToString());
        _evtParams.Add("credits_total_comet", TotalCometsCredits.ToString());
        _evtParams.Add("materials_total_comet", TotalCometsMaterials.ToString());
        _evtParams.Add("hard_currency_total_comet", TotalCometsHardCurrency.ToString());
    }

    private void eventItemUpgraded(Dictionary<string, string> _evtParams)
    {
        _evtParams.Add("name", TechnologyName);
        _evtParams.Add("level", TechnologyLevel.ToString());
        _evtParams.Add("hard_currency_spend", TechnologyHardCurrency.ToString());
    }

    private void eventResearchUpgraded(Dictionary<string, string> _evtParams)
    {
        _evtParams.Add("name", TechnologyName);
        _evtParams.Add("level", TechnologyLevel.ToString());
        _evtParams.Add("hard_currency_spend", TechnologyHardCurrency.ToString());
    }

    private void eventPlaygroundLogin(Dictionary<string, string> _evtParams)
    {
        _evtParams.Add("platform", loggedPlateforme);
    }

    private void eventResourceTransfer(Dictionary<string, string> _evtParams)
    {
        _evtParams.Add("materials", NumberOfRessourcesTransfer.ToString());
    }

    private void eventPremiumItemUsed(Dictionary<string, string> _evtParams)
    {
        _evtParams.Add("name", PremiumItemName);
        _evtParams.Add("level_guid", PremiumItemLavelGUID);
        // Reports the lifetime total, not the last item's cost.
        _evtParams.Add("hard_currency_spend_total", PremiumItemHardCurrencyTotal.ToString());
    }

    private void eventEnergyRecharge(Dictionary<string, string> _evtParams)
    {
        _evtParams.Add("hard_currency_spend", EnergyHardCurrencyUsed.ToString());
        _evtParams.Add("hard_currency_total", EnergyHardCurrencyTotal.ToString());
    }
}
