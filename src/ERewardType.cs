/// <summary>
/// Kinds of reward, where HardCurrency is another name for Diamond (zero).
/// </summary>
public enum ERewardType
{
    Diamond,
    Material,
    Energy,
    None,
    Attack,
    HardCurrency = Diamond
}
