/// <summary>
/// defines values of enum type
/// </summary>
public enum EButton
{
    /// <summary>
    /// Button for starting the game
    /// </summary>
    StartGame, 
}
