/// <summary>
/// defines values of enum type
/// </summary>
public enum EToxicCloudState{
    /// <summary>
    /// None comes before the green, orange and red stages.
    /// </summary>
    None,
    Green, 
    Orange,
    Red, 
}
