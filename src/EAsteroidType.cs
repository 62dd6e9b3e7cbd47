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

    /// <summary>
    /// AsteroidType for custom asteroids
    /// </summary>
    Custom,

    // Other names for the types above: the comet's score mode, and the galaxies of the energy
    // cost table in order of rising cost. Declared after them, so ToString gives the names above.
    Asteroid = Comet,
    Empty = Comet,
    TheWall = Rock,
    InnerNebula = Gas,
    RedCrescent = Ice,
    TempleManor = Fire,
}
