/*
 * Holds the upgrade ladders for five resource types, thirteen levels each, and tracks which level
 * of each is active. When no config file exists, Instance builds a fresh set through Init;
 * otherwise it leaves creation to ItemConfigIO.LoadData. ReloadAfterDeserialization rebuilds the
 * lookups from the flat All list that XML serialization reads and writes. Every activation writes
 * the active level to PlayerPrefs, and a reload reads it back. Most lookups first pass the type
 * through ChangeToItemType, so the five alternative item types reach the same ladders as their
 * resources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Xml.Serialization;

[Serializable()]
public partial class ItemConfigManager
{
    // Konfigurationen werden mit dem folgenden Schlüsselpräfix gespeichert.
    private const string savePrefix = "ItemConfig_";
    /// <summary>
    /// In Init this gives levels 0 to 12 for each type.
    /// </summary>
    private const int maxItemConfigsPerResource = 13;

    private static ItemConfigManager instance;
    /// <summary>
    /// Per type, the configs in list order; after Init, the index equals the level.
    /// </summary>
    private Dictionary<EBlockType, List<ItemConfig>> configs;
    /// <summary>
    /// Holds one active config per type; SetAsActivatedConfig keeps its IsActivated flag in step.
    /// </summary>
    private Dictionary<EBlockType, ItemConfig> activatedConfigs;
    private readonly EBlockType[] itemTypes = new EBlockType[] { EBlockType.Water, EBlockType.Gold, EBlockType.Crystal, EBlockType.Minerals, EBlockType.Deuterium};
    /// <summary>
    /// Parallel to itemTypes: entry i of one maps to entry i of the other, e.g. CircleItem at index
    /// 2 maps to Crystal.
    /// </summary>
    private readonly EBlockType[] alternativeTypes = new EBlockType[] { EBlockType.VerticalItem, EBlockType.HorizontalItem, EBlockType.CircleItem, EBlockType.AllOfAKindItem, EBlockType.ConnectorItem};

    public static ItemConfigManager Instance
    {
        get
        {
            // When the file exists, the getter does not create an instance itself; it returns
            // whatever instance holds once ItemConfigIO.LoadData has run.
            if (instance == null)
            {
                if (ItemConfigIO.FileExists())
                {
                    ItemConfigIO.LoadData();
                }
                else
                {
                    instance = new ItemConfigManager();
                    instance.Init();
                }
            }
            return instance;
        }
        set
        {
            instance = value;
        }
    }

    /// <summary>
    /// Each type gets a chain of thirteen configs in which each ParentConfig points at the level
    /// below, and level 0 starts active.
    /// </summary>
    public void Init()
    {
        configs = new Dictionary<EBlockType, List<ItemConfig>>();
        activatedConfigs = new Dictionary<EBlockType, ItemConfig>();

        for (int i = 0, imax = itemTypes.Length; i < imax; i++)
        {
            EBlockType type = itemTypes[i];
            configs[type] = new List<ItemConfig>();
            ItemConfig parentConfig = null;

            for (var level = 0; level < ItemConfigManager.maxItemConfigsPerResource; level++)
            {
                var config = new ItemConfig(type, level);

                // Der Vaterknoten der aktuellen Konfiguration ist die letzte erstellte Konfiguration.
                config.ParentConfig = parentConfig;
                parentConfig = config;
                configs[type].Add(config);

                // Die unterste Stufe der Forschung ist standardmäßig aktiviert.
                if (level == 0)
                {
                    activatedConfigs[type] = config;
                    config.IsActivated = true;
                }
            }
        }
    }

    public ItemConfig GetConfigByLevel(EBlockType type, int level)
    {
        type = ChangeToItemType(type);

        // Find returns null when no config has that level; a type without a list throws
        // KeyNotFoundException from the dictionary.
        return configs[type].Find(p => p.Level == level);
    }

    public List<ItemConfig> GetAllConfigsByType(EBlockType type)
    {
        type = ChangeToItemType(type);

        // Returns the stored list itself, so a caller that changes it changes the manager's data.
        return configs[type];
    }

    /// <summary>
    /// Uses config.Type without mapping it, so the config must carry one of the five item types.
    /// The previous active config is flagged off first, and the level is saved under the prefix
    /// plus the enum name, e.g. ItemConfig_Gold.
    /// </summary>
    public void SetAsActivatedConfig(ItemConfig config)
    {
        if (activatedConfigs.ContainsKey(config.Type))
        {
            activatedConfigs[config.Type].IsActivated = false;
        }
        activatedConfigs[config.Type] = config;
        config.IsActivated = true;

        PlayerPrefs.SetInt(savePrefix + config.Type, config.Level);
    }

    public ItemConfig GetActiveConfig(EBlockType type)
    {
        type = ChangeToItemType(type);

        if (activatedConfigs.ContainsKey(type))
        {
            return activatedConfigs[type];
        }
        else
        {
            // A type with no active entry gets a fresh default ItemConfig instead of an exception;
            // that config is not stored.
            return new ItemConfig();
        }
    }

    public ItemConfig GetUpgrade(EBlockType type)
    {
        type = ChangeToItemType(type);

        ItemConfig activeConfig = activatedConfigs[type];

        // With thirteen levels, active level 4 yields level 5, and active level 12 yields null.
        if (activeConfig.Level < configs[type].Count - 1)
        {
            return GetConfigByLevel(type, activeConfig.Level + 1);
        }
        else
        {
            return null;
        }
    }

    public ItemConfig GetFirstConfig(EBlockType type)
    {
        type = ChangeToItemType(type);

        // This is level 0 after Init, but after a reload it is whichever entry came first in the
        // file.
        return configs[type][0];
    }

    public ItemConfig GetLastConfig(EBlockType type)
    {
        type = ChangeToItemType(type);

        return configs[type].Last();
    }
}

public partial class ItemConfigManager
{
    /// <summary>
    /// When writing, configs is flattened into one list in itemTypes order. While configs is null,
    /// as in an object fresh from XmlSerializer, the backing list itself is returned, so items read
    /// from XML are added to allConfigs.
    /// </summary>
    [XmlArrayAttribute("ItemConfigs")]
    public List<ItemConfig> All
    {
        get
        {
            if (configs != null)
            {
                allConfigs.Clear();
                for (var i = 0; i < itemTypes.Length; i++)
                {
                    // Concat builds a new list on each pass, so allConfigs ends up as a new object
                    // holding all types in order.
                    allConfigs = allConfigs.Concat(configs[itemTypes[i]]).ToList();
                }
            }

            return allConfigs;
        }
    }

    private List<ItemConfig> allConfigs = new List<ItemConfig>();


    /// <summary>
    /// Diese Funktion wird von der Serialisierung aufgerufen.
    /// </summary>
    public void ReloadAfterDeserialization()
    {
        configs = new Dictionary<EBlockType, List<ItemConfig>>();
        activatedConfigs = new Dictionary<EBlockType, ItemConfig>();

        for (int i = 0, imax = itemTypes.Length; i < imax; i++)
        {
            EBlockType type = itemTypes[i];
            // Keeps the order the entries had in the file, so the index need not equal the level.
            List<ItemConfig> currentList = allConfigs.Where(p => p.Type == type).ToList<ItemConfig>();
            configs[type] = currentList;

            // Setze den Vaterknoten der aktuellen Konfiguration auf die letzte erstellte Konfiguration.
            for (var j = currentList.Count - 1; j >= 0; j--)
            {
                // Index 0 is skipped, so the first entry gets no parent from this loop.
                if (j > 0)
                {
                    currentList[j].ParentConfig = currentList[j - 1];
                }
            }

            // Aktualisiere die aktivierte Konfiguration
            if (PlayerPrefs.HasKey(savePrefix + type))
            {
                // A saved level that is no longer in the list activates level 0, as with no key.
                SetAsActivatedConfig(GetConfigByLevel(type, PlayerPrefs.GetInt(savePrefix + type)) ?? GetFirstConfig(type));
            }
            else
            {
                // Like the branch above, this goes through SetAsActivatedConfig, which writes the
                // level to PlayerPrefs, so a reload with no saved key stores 0.
                SetAsActivatedConfig(GetFirstConfig(type));
            }
        }       
    }
}

public partial class ItemConfigManager
{
    public EBlockType[] ItemTypes
    {
        get
        {
            return itemTypes;
        }
    }

    /// <summary>
    /// A type found in neither array comes back unchanged.
    /// </summary>
    public EBlockType ChangeToItemType(EBlockType type)
    {
        var index = Array.IndexOf(alternativeTypes, type);
        if (index != -1)
        {
            type = itemTypes[index];
        }

        return type;
    }

    /// <summary>
    /// The reverse of ChangeToItemType, e.g. Crystal maps to CircleItem.
    /// </summary>
    public EBlockType ChangeToAlternativeType(EBlockType type)
    {
        var index = Array.IndexOf(itemTypes, type);
        if (index != -1)
        {
            type = alternativeTypes[index];
        }

        return type;
    }

    /// <summary>
    /// One entry per item type, in itemTypes order, each taken from GetActiveConfig.
    /// </summary>
    public List<ItemConfig> GetAllActiveItemConfigs()
    {
        List<ItemConfig> activeItemConfigs = new List<ItemConfig>();

        foreach (EBlockType itemType in itemTypes)
        {
            activeItemConfigs.Add(GetActiveConfig(itemType));
        }

        return activeItemConfigs;
    }
}
