/*
 * Keeps the player's progress and settings as one lazily loaded instance, stored as XML under a
 * single PlayerPrefs key. Instance loads on first access. LoadData deserializes the stored string
 * or falls back to the constructor defaults, and SaveData serializes the static instance back. The
 * progress methods change fields on the instance and then persist through SaveData, except
 * ChangePowerupCount, which changes charges without saving.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class PlayerStats
{
    public List<string> UnlockedLevels;
    public int HighestConversionRate;
    public int HighestRareMaterialReward;
    public int CometTopScore;
    public int LastPlayedCometID;
    public int GameLaunchCount;
    public bool HasAcceptedLegalTerms;
    public List<EAsteroidType> UnlockedGalaxies;
    public int[] Powerups;
    public bool SoundMuted;
    public bool MusicMuted;

    public const int MaxPowerupCharges = 3;

    private const int PowerupsOnUnlock = 2;
    private const string PlayerPrefsKey = "PlayerStats";

    public PlayerStats()
    {
        UnlockedLevels = new List<string>();
        UnlockedGalaxies = new List<EAsteroidType>();
        // Three powerup slots, each starting with PowerupsOnUnlock (2) charges; ChangePowerupCount
        // indexes into this array.
        Powerups = new int[] {PowerupsOnUnlock, PowerupsOnUnlock, PowerupsOnUnlock};
        SoundMuted = false;
        MusicMuted = false;
        HasAcceptedLegalTerms = false;
    }

    private static PlayerStats instance;

    /// <summary>
    /// The stats load on first access. If loading throws, the error is logged and the defaults
    /// are used, as on first launch.
    /// </summary>
    public static PlayerStats Instance
    {
        get
        {
            if (instance == null)
            {
                LoadData();
            }

            return instance;
        }
    }

    /// <summary>
    /// Writes the static instance, not the object the call came through, so changes reach storage
    /// only when they were made on Instance. Errors are logged and swallowed.
    /// </summary>
    public static void SaveData()
    {
        try
        {
            using (StringWriter sw = new StringWriter())
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof (PlayerStats));
                xmlSerializer.Serialize(sw, instance);
                PlayerPrefs.SetString(PlayerPrefsKey, sw.ToString());
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("Sorry! Could not save the Playerstats");
            Debug.LogError(ex);
        }
    }

    public static void LoadData()
    {
        try
        {
            // With no saved key the defaults are used, and nothing is written until a later
            // SaveData.
            if (!PlayerPrefs.HasKey(PlayerPrefsKey))
            {
                instance = new PlayerStats();
            }
            else
            {
                using (StringReader sw = new StringReader(PlayerPrefs.GetString(PlayerPrefsKey)))
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof (PlayerStats));
                    XmlTextReader xmlReader = new XmlTextReader(sw);
                    // With the resolver cleared, the reader fetches no external resources
                    // referenced from the stored XML.
                    xmlReader.XmlResolver = null;
                    instance = (PlayerStats) xmlSerializer.Deserialize(xmlReader);
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("Sorry! Something went wrong in the Deserialization process of the PlayerStats");
            Debug.LogError(ex);
            instance = new PlayerStats();
        }
    }

    public void PlayerFinishedLevel(Level level, bool success)
    {
        if (success)
        {
            // Only a success records the level, and its GUID is added once, so replays leave the
            // list unchanged.
            if (!UnlockedLevels.Contains(level.GUID))
            {
                UnlockedLevels.Add(level.GUID);
            }
        }

        // The two highs are updated after failures too: a level with AdditionalValues 40 and 12
        // raises stored values of 30 and 15 to 40 and 15.
        if (HighestConversionRate < level.AdditionalValues[0])
        {
            HighestConversionRate = level.AdditionalValues[0];
        }

        if (HighestRareMaterialReward < level.AdditionalValues[1])
        {
            HighestRareMaterialReward = level.AdditionalValues[1];
        }

        SaveData();
    }

    public void PlayerFinishComet(int score)
    {
        if (CometTopScore < score)
        {
            CometTopScore = score;
        }

        SaveData();
    }

    public void PlayerStartedComet(int cometID)
    {
        LastPlayedCometID = cometID;

        SaveData();
    }

    public void IncreaseGameLaunchCount()
    {
        ++GameLaunchCount;

        SaveData();
    }

    public void ResetGameLaunchCount()
    {
        GameLaunchCount = 0;
        SaveData();
    }

    public bool IsGalaxyUnlocked(EAsteroidType asteroidType)
    {
        return UnlockedGalaxies.Contains(asteroidType);
    }

    /// <summary>
    /// Returns true only when the galaxy was newly added and saved; an already unlocked galaxy
    /// returns false and writes nothing.
    /// </summary>
    public bool UnlockGalaxy(EAsteroidType asteroidType)
    {
        bool returnValue = IsGalaxyUnlocked(asteroidType);
        if (!returnValue)
        {
            UnlockedGalaxies.Add(asteroidType);
            SaveData();
        }

        return !returnValue;
    }

    public void ChangePowerupCount(int index, int delta)
    {
        // Only the upper end is clamped: with 2 charges, a delta of +3 gives 5, which is cut to
        // MaxPowerupCharges (3). The index must be in range.
        Powerups[index] += delta;

        if (Powerups[index] > MaxPowerupCharges)
        {
            Powerups[index] = MaxPowerupCharges;
        }
    }
}
