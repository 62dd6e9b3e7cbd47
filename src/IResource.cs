/// <summary>
/// Defines an resource an asteroid holds.
/// </summary>
public interface IResource
{
    /// <summary>
    /// Gets value indicating name of the resource.
    /// </summary>
    string Name { get; } 
    
    /// <summary>
    /// Gets value indicating probability [in %] to spawn this resource, when creating new asteroid.
    /// </summary>
    float Probability { get; } 
    
    /// <summary>
    /// Gets value indicating how much credits this resource worth.
    /// </summary>
    int Value { get; }
    
    /// <summary>
    /// Gets or sets amount of this resource that player got from asteroid.
    /// </summary>
    int Amount { get; set; }
    
    /// <summary>Gets or sets value indicating whether asteroid geology was scanned, and player knows what's inside of asteroid or not.</summary>
    bool IsScanned {get; set;}
}
