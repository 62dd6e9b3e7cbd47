/// <summary>
/// Bonuses an upgrade can give: chain length, damage or effect area.
/// </summary>
public enum EUpgradeBonus
{
    MinChainLength,
    BonusDamage,
    EffectArea,
}
