/// <summary>
/// defines values of enum type
/// </summary>
public enum EAsteroidType
{
    /// <summary>
    /// AsteroidType for comets  
    /// </summary>
    Comet, 
    
    /// <summary>
    /// AsteroidType for rock asteroids  
    /// </summary>
    Rock, 
    
    /// <summary>
    /// AsteroidType for gas asteroids  
    /// </summary>
    Gas,
    
    /// <summary>
    /// AsteroidType for ice asteroids  
    /// </summary>
    Ice, 
    
    /// <summary>
    /// AsteroidType for fire asteroids
    /// </summary>
    Fire,
    
    /// <summary>
    /// AsteroidType for test asteroids
    /// </summary>
    Test, 
}
