/// <summary>
/// What an unlock is tied to: a level, an item or upgrade, or a galaxy.
/// </summary>
public enum EUnlockType
{
    Level,
    ItemOrUpgrade,
    Galaxy,
    None,
}
