/*
 * Holds which researches, items and powerups are unlocked, as three pairs of parallel lists with a
 * key at an index and its flag at the same index. The state is saved as XML under one PlayerPrefs
 * key. Instance loads on first access; without a stored value, Initialize fills the default keys
 * with everything locked and the result is stored at once. Lookups by type go through IndexOf on
 * the key list, while lookups by int use the index directly. Each Try method changes one flag,
 * refreshes the matching UI handler where it calls one, and stores.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class UnlockManager
{
    private const string PlayerPrefsKey = "UnlockManager";

    /// <summary>
    /// Parallel lists: ResearchValues[i] belongs to ResearchKeys[i], and likewise for the item and
    /// powerup pairs, so each pair's lengths have to stay equal.
    /// </summary>
    public List<bool> ResearchValues;
    public List<EResearchType> ResearchKeys;
    public List<bool> ItemValues;
    public List<EBlockType> ItemKeys;
    public List<bool> PowerupValues;
    public List<EBlockType> PowerupKeys;

    private static UnlockManager instance;

    public static UnlockManager Instance
    {
        get
        {
            if (instance == null)
            {
                Load();
            }

            return instance;
        }
    }

    public int NumberOfItems
    {
        get { return ItemKeys.Count; }
    }

    public int NumberOfResearches
    {
        get { return ResearchKeys.Count; }
    }

    public int NumberOfPowerups
    {
        get { return PowerupKeys.Count; }
    }

    /// <summary>
    /// Sets the default keys in a fixed order, with all-false value lists of matching length (5, 5
    /// and 3).
    /// </summary>
    private void Initialize()
    {
        ResearchKeys = new List<EResearchType>
                       {
                           EResearchType.Energy,
                           EResearchType.Comet,
                           EResearchType.Mining,
                           EResearchType.Diamond,
                           EResearchType.Container
                       };

        ItemKeys = new List<EBlockType>
                   {
                       EBlockType.VerticalItem,
                       EBlockType.HorizontalItem,
                       EBlockType.CircleItem,
                       EBlockType.AllOfAKindItem,
                       EBlockType.ConnectorItem
                   };

        PowerupKeys = new List<EBlockType>
                      {
                          EBlockType.RecolorItem,
                          EBlockType.CrossItem,
                          EBlockType.HazardCleanerItem
                      };

        ResearchValues = new List<bool>
                         {
                             false,
                             false,
                             false,
                             false,
                             false
                         };

        ItemValues = new List<bool>
                     {
                         false,
                         false,
                         false,
                         false,
                         false
                     };

        PowerupValues = new List<bool>
                        {
                            false,
                            false,
                            false
                        };
    }

    /// <summary>
    /// Serializes the static instance; each successful Try call ends here and writes the whole
    /// state.
    /// </summary>
    public static void Store()
    {
        using (StringWriter sw = new StringWriter())
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof (UnlockManager));
            xmlSerializer.Serialize(sw, instance);
            PlayerPrefs.SetString(PlayerPrefsKey, sw.ToString());
        }
    }

    public static void Load()
    {
        if (PlayerPrefs.HasKey(PlayerPrefsKey))
        {
            using (StringReader sw = new StringReader(PlayerPrefs.GetString(PlayerPrefsKey)))
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof (UnlockManager));
                XmlTextReader xmlReader = new XmlTextReader(sw);
                xmlReader.XmlResolver = null;
                // Initialize is not run on this path, so the lists and their order come from the
                // stored XML alone.
                instance = (UnlockManager) xmlSerializer.Deserialize(xmlReader);
            }
        }
        else
        {
            instance = new UnlockManager();
            instance.Initialize();
            Store();
        }
    }

    public bool IsResearchUnlocked(EResearchType researchType)
    {
        // A research type missing from the keys gives IndexOf -1, and the list access then throws
        // ArgumentOutOfRangeException. IsPowerupUnlocked behaves the same way.
        return ResearchValues[ResearchKeys.IndexOf(researchType)];
    }

    /// <summary>
    /// A type that is no item, such as what a rare resource leaves (Empty), counts as locked.
    /// </summary>
    public bool IsItemUnlocked(EBlockType blockType)
    {
        return ItemKeys.Contains(blockType) && ItemValues[ItemKeys.IndexOf(blockType)];
    }

    public bool IsPowerupUnlocked(EBlockType powerupType)
    {
        return PowerupValues[PowerupKeys.IndexOf(powerupType)];
    }

    /// <summary>
    /// The index overloads read by position in the key lists; with the default keys, item index 0
    /// is VerticalItem.
    /// </summary>
    public bool IsResearchUnlocked(int index)
    {
        return ResearchValues[index];
    }

    public bool IsItemUnlocked(int index)
    {
        return ItemValues[index];
    }

    public bool IsPowerupUnlocked(int index)
    {
        return PowerupValues[index];
    }

    public bool TryUnlockItem(EBlockType blockType)
    {
        // An already unlocked item returns false and nothing is stored. The type must be in
        // ItemKeys, or the access throws.
        if (ItemValues[ItemKeys.IndexOf(blockType)])
        {
            return false;
        }

        ItemValues[ItemKeys.IndexOf(blockType)] = true;

        if (ItemUnlockUIHandler.Instance != null)
        {
            ItemUnlockUIHandler.Instance.UpdateIcons();
        }
        Store();
        return true;
    }

    /// <summary>
    /// Same sequence as TryUnlockItem, using the research lists and ResearchUnlockUIHandler.
    /// </summary>
    public bool TryUnlockResearch(EResearchType researchType)
    {
        if (ResearchValues[ResearchKeys.IndexOf(researchType)])
        {
            return false;
        }

        ResearchValues[ResearchKeys.IndexOf(researchType)] = true;

        if (ResearchUnlockUIHandler.Instance != null)
        {
            ResearchUnlockUIHandler.Instance.UpdateIcons();
        }
        Store();
        return true;
    }

    public bool TryUnlockPowerup(EBlockType powerupType)
    {
        if (PowerupValues[PowerupKeys.IndexOf(powerupType)])
        {
            return false;
        }

        PowerupValues[PowerupKeys.IndexOf(powerupType)] = true;

        // Unlike the item and research unlocks, no UI handler is refreshed here;
        // TrySetPowerupValue does refresh PowerupUnlockUIHandler.
        Store();
        return true;
    }

    public bool TrySetItemValue(int index, bool value)
    {
        // Returns false when the flag already has the wanted value, so setting a locked item to
        // false neither refreshes nor stores. Unlike the unlock methods, this setter can also lock
        // a flag again.
        if (ItemValues[index] == value)
        {
            return false;
        }

        ItemValues[index] = value;

        if (ItemUnlockUIHandler.Instance != null)
        {
            ItemUnlockUIHandler.Instance.UpdateIcons();
        }
        Store();
        return true;
    }

    public bool TrySetResearchValue(int index, bool value)
    {
        if (ResearchValues[index] == value)
        {
            return false;
        }

        ResearchValues[index] = value;

        if (ResearchUnlockUIHandler.Instance != null)
        {
            ResearchUnlockUIHandler.Instance.UpdateIcons();
        }

        Store();
        return true;
    }

    public bool TrySetPowerupValue(int index, bool value)
    {
        if (PowerupValues[index] == value)
        {
            return false;
        }

        PowerupValues[index] = value;

        if (PowerupUnlockUIHandler.Instance != null)
        {
            PowerupUnlockUIHandler.Instance.UpdateIcons();
        }
        Store();
        return true;
    }
}
