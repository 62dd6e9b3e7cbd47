using System;
using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// One level of one research type. Value1 and Value2 are per-level values read from the XML.
/// </summary>
[Serializable()]
public class ResearchConfig : UpgradeConfig
{
    public ResearchConfig()
        : this(EResearchType.Energy)
    {
    }

    public ResearchConfig(EResearchType type, int level = 0)
    {
        Type = type;
        Level = level;
        IsActivated = false;
    }

    /// <summary>
    /// Public so that XmlSerializer can write it when the config is loaded.
    /// </summary>
    public EResearchType Type { get; set; }
    public int Value1 { get; set; }
    public int Value2 { get; set; }
    public int Level { get; set; }

    [XmlIgnore()]
    public ResearchConfig ParentConfig { get; set; }
}
