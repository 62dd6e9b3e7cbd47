/// <summary>
/// Kinds of reward an unlock can give, from currencies to items and galaxies.
/// </summary>
public enum EUnlockRewardType
{
    Diamonds,
    Credits,
    HardCurrency,
    RareMaterials,
    Item,
    Skill,
    Powerup,
    Galaxy,
}
