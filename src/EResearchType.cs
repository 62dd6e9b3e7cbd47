/// <summary>
/// defines values of enum type
/// </summary>
public enum EResearchType{
    /// <summary>
    /// Areas the player can research.
    /// </summary>
    Energy, 
    Comet, 
    Mining, 
    Diamond, 
    Container
}
