/// <summary>
/// Rarity for an effect
/// </summary>
public enum ERarity : short
{
    /// <summary>
    /// Very common
    /// </summary>
    VeryCommon = 0, 
    
    /// <summary>
    /// Common 
    /// </summary>
    Common = 1, 
    
    /// <summary>
    /// UnCommon
    /// </summary>
    UnCommon = 2, 
    
    /// <summary>
    /// Rare
    /// </summary>
    Rare = 4, 
    
    /// <summary>
    /// Very rare
    /// </summary>
    VeryRare = 8
}
