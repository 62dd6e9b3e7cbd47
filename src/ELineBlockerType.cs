/// <summary>
/// defines values of enum type
/// </summary>
public enum ELineBlockerType{
    /// <summary>
    /// Unknown is the first value, so it is the default.
    /// </summary>
    Unknown, 
    Default,
    Scene, 
    Destructable
}
