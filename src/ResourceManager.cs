/*
 * Keeps the player's four resource counts, credits and hard currency in memory, and writes every
 * change to PlayerPrefs under keys made of the name plus "_StoredValue". It is a singleton created
 * on first access; the constructor loads each value, or writes a default (0, or 150 for hard
 * currency) when the key is missing. Each Increase and Decrease call goes through the matching Set
 * method, which refuses negative results, saves the value and raises the matching change event.
 * The conversion helpers turn level data into earned amounts, scaled down after a lost game.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResourceManager
{
    /// <summary>
    /// Share of the reward kept when the last game was not won; see Multiplier.
    /// </summary>
    const float ResourceLooseRatio = 0.25f;

    public delegate void ResourceChanged();

    private static ResourceManager instance;

    public event ResourceChanged OnResourceChanged;
    public event ResourceChanged OnHardCurrencyChanged;
    public event ResourceChanged OnCreditsChanged;

	/// <summary>
	/// Keys include the suffix, for example "Iridium_StoredValue", so every lookup by EBlockType
	/// appends "_StoredValue" to the type name.
	/// </summary>
	public SortedDictionary<string, int> Resources { get; private set; }
    public int Credits { get; private set; }
    public int HardCurrency { get; private set; }

    public static ResourceManager Instance
    {
        get
        {
            if (instance != null)
                return instance;

            instance = new ResourceManager();
            return instance;
        }
    }

    private ResourceManager()
    {
        
        Resources = new SortedDictionary<string, int>();

		foreach (var resourceName in new List<string>() { "Iridium", "Magnetite", "OrganicNanotubes", "Petrochemicals"})
        {

            if (PlayerPrefs.HasKey(resourceName + "_StoredValue"))
            {
                Resources.Add(resourceName + "_StoredValue", PlayerPrefs.GetInt(resourceName + "_StoredValue"));
            }
            else
            {
                Resources.Add(resourceName + "_StoredValue", 0);
                PlayerPrefs.SetInt(resourceName + "_StoredValue", 0);
            }
        }

        if (PlayerPrefs.HasKey("Credits_StoredValue"))
        {
            Credits = PlayerPrefs.GetInt("Credits_StoredValue");
        }
        else
        {
            Credits = 0;
            PlayerPrefs.SetInt("Credits_StoredValue", Credits);
        }

        if (PlayerPrefs.HasKey("HardCurrency_StoredValue"))
        {
            HardCurrency = PlayerPrefs.GetInt("HardCurrency_StoredValue");
        }
        else
        {
            HardCurrency = 150;
            PlayerPrefs.SetInt("HardCurrency_StoredValue", HardCurrency);
        }
    }

    public bool SetResources(EBlockType blockType, int value)
    {
        // Block types with no stored entry, and negative values, return false without saving or
        // raising the event.
        if (!Resources.ContainsKey(blockType.ToString() + "_StoredValue") || value < 0)
            return false;

        Resources[blockType.ToString() + "_StoredValue"] = value;
        PlayerPrefs.SetInt(blockType + "_StoredValue", Resources[blockType.ToString() + "_StoredValue"]);

        if (OnResourceChanged != null)
            OnResourceChanged();

        return true;
    }

    public bool IncreaseResources(EBlockType blockType, int value)
    {
        if (!Resources.ContainsKey(blockType.ToString() + "_StoredValue") || value < 0)
            return false;

        return SetResources(blockType, GetResources(blockType) + value);
    }

    public bool DecreaseResources(EBlockType blockType, int value)
    {
        if (!Resources.ContainsKey(blockType.ToString() + "_StoredValue") || value < 0)
            return false;

        // A result below zero is refused by SetResources; for example, 5 minus 7 returns false and
        // the stored 5 stays unchanged.
        return SetResources(blockType, GetResources(blockType) - value);
    }

    public bool HasSufficientResources(EBlockType blockType, int value)
    {
        // Block types with no entry count as 0, so any positive request for them fails.
        return GetResources(blockType) >= value;
    }

    public int GetResources(EBlockType blockType)
    {
        if (!Resources.ContainsKey(blockType.ToString() + "_StoredValue"))
            return 0;

        return Resources[blockType.ToString() + "_StoredValue"];
    }

    public bool SetCredits(int value)
    {
        if (value < 0)
            return false;


        Credits = value;
        PlayerPrefs.SetInt("Credits_StoredValue", Credits);

        if (OnCreditsChanged != null)
            OnCreditsChanged();

        return true;
    }

    public bool IncreaseCredits(int value)
    {
        if (value < 0)
            return false;

        return SetCredits(Credits + value);
    }

    public bool DecreaseCredits(int value)
    {
        if (value < 0)
            return false;

        return SetCredits(Credits - value);
    }

    public bool HasSufficientCredits(int value)
    {
        return Credits >= value;
    }

    public int GetCredits()
    {
        return Credits;
    }


    public bool SetHardCurrency(int value)
    {
        if (value < 0)
            return false;

        HardCurrency = value;
        PlayerPrefs.SetInt("HardCurrency_StoredValue", HardCurrency);

        if (OnHardCurrencyChanged != null)
            OnHardCurrencyChanged();

        return true;
    }

    public bool IncreaseHardCurrency(int value)
    {
        if (value < 0)
            return false;

            // The gain is reported to tracking before the new total is stored.
            TrackingFlurry.Instance.OnHardCurrencyIncreased(value);

        return SetHardCurrency(HardCurrency + value);
    }

    public bool DecreaseHardCurrency(int value)
    {
        if (value < 0)
            return false;

        return SetHardCurrency(HardCurrency - value);
    }

    public bool HasSufficientHardCurrency(int value)
    {
        return HardCurrency >= value;
    }

    public int GetHardCurrency()
    {
        return HardCurrency;
    }

    #region Conversion Methods

    public int ConvertResourcesToCredits(Level level, int value)
    {
        if (level.AsteroidType == EAsteroidType.Empty)
        {
            // An Empty asteroid type pays value × the player's highest conversion rate × the
            // configured multiplier, with the result truncated to an int.
            return (int)(value * (PlayerStats.Instance.HighestConversionRate * CometConfig.Instance.CreditsConversionMultiplier));
        }
        else
        {
            // Reads AdditionalValues[0] before the first successful play and [2] afterwards, or 0
            // when the array is null. For example, value 10 with a rate of 3 after a lost game
            // gives 10 × 3 × 0.25 = 7.5, truncated to 7.
            return (int)(value * (level.AdditionalValues == null ? 0 : level.AdditionalValues[level.TimesPlayedSuccessful != 0 ? 2 : 0]) * Multiplier(level));
        }
    }

    public static int GetEarnedRareResources(Level level, EAsteroidType asteroidType)
    {
        if (asteroidType != level.AsteroidType)
            return 0;

        // Pays nothing unless the asteroid type matches the level; otherwise reads index 1 before
        // the first success and index 3 afterwards, scaled by Multiplier.
        return (int)((level.AdditionalValues == null ? 0 : level.AdditionalValues[level.TimesPlayedSuccessful != 0 ? 3 : 1]) * Multiplier(level));
    }

    public static EBlockType GetBlockTypeByAsteroidType(EAsteroidType type)
    {
        switch (type)
        {
            case EAsteroidType.Rock:
                return EBlockType.Iridium;
            case EAsteroidType.Gas:
                return EBlockType.OrganicNanotubes;
            case EAsteroidType.Ice:
                return EBlockType.Petrochemicals;
            case EAsteroidType.Fire:
                return EBlockType.Magnetite;
            default:
                // Unmapped types give Empty, which has no stored entry, so setting or increasing
                // it returns false.
                return EBlockType.Empty;
        }
    }

    private static float Multiplier(Level level)
	{
        // Full reward when BaseGrid reports that the last game was won, otherwise 0.25 of it.
        return BaseGrid.Instance.LastGameSuccess ? 1f : ResourceLooseRatio;
    }

    #endregion
}
