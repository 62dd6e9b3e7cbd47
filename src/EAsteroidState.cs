/// <summary>
/// defines values of enum type  
/// </summary>
public enum EAsteroidState
{
    
    /// <summary>
    /// AsteroidState for new, not scanned  
    /// </summary>
    Unidentified,
    
    /// <summary>
    /// Asteroid has been scanned  
    /// </summary>
    Scanned,
    
    /// <summary>
    /// Asteroid has been visited by the player  
    /// </summary>
    Visited, 
}
