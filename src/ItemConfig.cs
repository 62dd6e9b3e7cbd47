/*
 * Serializable per-level settings for one block type, built on UpgradeConfig. A config can point
 * to a parent config and copy that parent's bonus values back. The parameterless constructor
 * chains to the Empty type at level 0, which gives XmlSerializer a way to build instances.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class ItemConfig : UpgradeConfig
{
    public ItemConfig() : this(EBlockType.Empty)
    {

    }

    public ItemConfig(EBlockType type, int level = 0)
    {
        Type = type;

        Level = level;

        IsActivated = false;
    }

    public EBlockType Type { get; set; }

    public int MinChainLength { get; set; }

    public int BonusDamage { get; set; }

	public int EffectArea {get; set; }

	public int ChainDamageBonus { get; set; }

    public int Level { get; set; }

    public EUpgradeBonus UpgradeBonus { get; set; }

    /// <summary>
    /// XmlIgnore keeps this link out of the saved XML, so a freshly deserialized config has no
    /// parent and HasParent is false until code sets it.
    /// </summary>
    [XmlIgnore()]
    public ItemConfig ParentConfig { get; set; }

    /// <summary>
    /// Copies only MinChainLength, BonusDamage and EffectArea from the parent. ChainDamageBonus,
    /// Level and UpgradeBonus are left as they are, and without a parent nothing changes.
    /// </summary>
    public void ResetBonusProps()
    {
        if (HasParent)
        {
            MinChainLength = ParentConfig.MinChainLength;
            BonusDamage = ParentConfig.BonusDamage;
			EffectArea = ParentConfig.EffectArea;
        }
    }

    public bool HasParent
    {
        get { return ParentConfig != null; }
    }
}
