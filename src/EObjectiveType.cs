/// <summary>
/// Defines various type of missions available in the game. Different missions have different goals the player
/// must perform to win the game. Taking away asteroid health, collecting resources/credits and making chains of items
/// are examples of  missions. 
/// </summary>
public enum EObjectiveType
{
    /// <summary>
    /// For each type, Amount means either credits to collect or damage to apply.
    /// </summary>
    CollectCredits, 
    ReduceHealthTo, 
    ReduceHealthBy, 
    DestroyAsteroid, 
    OpenContainer,
    CollectOrDestroy,
}
