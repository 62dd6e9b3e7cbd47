/*
 * Holds thirteen-level research ladders for five research types and tracks which level of each is
 * active. Instance either loads them through ResearchConfigIO, which deserializes the flat All
 * list and calls ReloadAfterDeserialization, or builds them with Init when no file exists. Each
 * activation stores the level in PlayerPrefs, and a reload restores the active level from there.
 * Lookups take the type as given, and GetActiveConfig throws for a type without an entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Xml.Serialization;

[Serializable()]
public partial class ResearchConfigManager
{
    // Konfigurationen werden mit dem folgenden Schlüsselpräfix gespeichert.
    private const string savePrefix = "ResearchConfig_";
    // Maximales Forschungslevel.
    private const int maxResearchLevel = 13;

    private static ResearchConfigManager instance;
    /// <summary>
    /// Per type, the configs in list order; after Init, the index equals the level.
    /// </summary>
    private Dictionary<EResearchType, List<ResearchConfig>> configs;
    /// <summary>
    /// Holds one active config per type, with its IsActivated flag kept in step by
    /// SetAsActivatedConfig.
    /// </summary>
    private Dictionary<EResearchType, ResearchConfig> activatedConfigs;
    private readonly EResearchType[] researchTypes = new EResearchType[] { EResearchType.Energy, EResearchType.Comet, EResearchType.Mining, EResearchType.Diamond, EResearchType.Container };

    public static ResearchConfigManager Instance
    {
        get
        {
            // ResearchConfigIO.LoadData assigns instance through the setter; if loading fails,
            // instance stays null and null is returned.
            if (instance == null)
            {
                if (ResearchConfigIO.FileExists())
                {
                    ResearchConfigIO.LoadData();
                }
                else
                {
                    instance = new ResearchConfigManager();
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

    public void Init()
    {
        configs = new Dictionary<EResearchType, List<ResearchConfig>>();
        activatedConfigs = new Dictionary<EResearchType, ResearchConfig>();

        // Each type gets levels 0 to 12, each ParentConfig points at the level below, and level 0
        // starts active.
        for (int i = 0, imax = researchTypes.Length; i < imax; i++)
        {
            EResearchType type = researchTypes[i];
            configs[type] = new List<ResearchConfig>();
            ResearchConfig parentConfig = null;

            for (var level = 0; level < ResearchConfigManager.maxResearchLevel; level++)
            {
                var config = new ResearchConfig(type, level);
                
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

    public ResearchConfig GetConfigByLevel(EResearchType type, int level)
    {
        // Returns null when no config has that level.
        return configs[type].Find(p => p.Level == level);
    }

    public List<ResearchConfig> GetAllConfigsByType(EResearchType type)
    {
        // Returns the stored list itself, not a copy.
        return configs[type];
    }

    public void SetAsActivatedConfig(ResearchConfig config)
    {
        // The old active config is flagged off before the new one replaces it.
        if (activatedConfigs.ContainsKey(config.Type))
        {
            activatedConfigs[config.Type].IsActivated = false;
        }
        activatedConfigs[config.Type] = config;
        config.IsActivated = true;

        // The key is the prefix plus the enum name, e.g. ResearchConfig_Energy.
        PlayerPrefs.SetInt(savePrefix + config.Type, config.Level);
    }

    public ResearchConfig GetActiveConfig(EResearchType type)
    {
        // Throws KeyNotFoundException if the type has no active entry.
        return activatedConfigs[type];
    }

    public ResearchConfig GetUpgrade(EResearchType type)
    {
        var activeConfig = activatedConfigs[type];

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

    public ResearchConfig GetFirstConfig(EResearchType type)
    {
        return configs[type][0];
    }

    public ResearchConfig GetLastConfig(EResearchType type)
    {
        return configs[type].Last();
    }

    public bool IsMaxed(EResearchType type)
    {
        // True only at level 12, the last of the maxResearchLevel levels.
        return (activatedConfigs[type].Level == maxResearchLevel - 1);
    }

    public EResearchType[] ResearchTypes
    {
        get
        {
            return researchTypes;
        }
    }
}

public partial class ResearchConfigManager
{
    /// <summary>
    /// When writing, configs is flattened in researchTypes order. While configs is null, as after
    /// construction by XmlSerializer, the backing list is returned, so entries read from XML are
    /// added to allConfigs.
    /// </summary>
    [XmlArrayAttribute("ResearchConfigs")]
    public List<ResearchConfig> All
    {
        get
        {
            if (configs != null)
            {
                allConfigs.Clear();
                for (var i = 0; i < researchTypes.Length; i++)
                {
                    allConfigs = allConfigs.Concat(configs[researchTypes[i]]).ToList();
                }
            }

            return allConfigs;
        }
    }

    private List<ResearchConfig> allConfigs = new List<ResearchConfig>();


    /// <summary>
    /// Diese Funktion wird von der Serialisierung aufgerufen.
    /// </summary>
    public void ReloadAfterDeserialization()
    {
        configs = new Dictionary<EResearchType, List<ResearchConfig>>();
        activatedConfigs = new Dictionary<EResearchType, ResearchConfig>();

        for (int i = 0, imax = researchTypes.Length; i < imax; i++)
        {
            EResearchType type = researchTypes[i];
            // Keeps the order from the file, so the index need not equal the level.
            List<ResearchConfig> currentList = allConfigs.Where(p => p.Type == type).ToList<ResearchConfig>();
            configs[type] = currentList;

            // Setze den Vaterknoten der aktuellen Konfiguration auf die letzte erstellte Konfiguration.
            for (var j = currentList.Count - 1; j >= 0; j--)
            {
                // Index 0 is skipped, so the first entry keeps its ParentConfig; XML does not
                // carry that property, so it stays null.
                if (j > 0)
                {
                    currentList[j].ParentConfig = currentList[j - 1];
                }
            }

            // Aktualisiere die aktivierte Konfiguration
            if (PlayerPrefs.HasKey(savePrefix + type))
            {
                // A saved level that is missing from the list activates level 0, as with no key.
                SetAsActivatedConfig(GetConfigByLevel(type, PlayerPrefs.GetInt(savePrefix + type)) ?? GetFirstConfig(type));                
            }
            else
            {
                // This also writes 0 to PlayerPrefs through SetAsActivatedConfig.
                SetAsActivatedConfig(GetFirstConfig(type));
            }
        }
    }
}
