/// <summary>
/// defines values of enum type
/// </summary>
public enum EGridInteractionState
{
    /// <summary>
    /// Grid is in idle state. Not been touched at all. 
    /// </summary>
    Idle,
    
    /// <summary>
    /// Grid is in drag state, which means that the touch-point has touched the grid. But the touch has not yet been released.
    /// </summary>
    Drag,
    
    /// <summary>
    /// Grid is currently released after it's been touched by the user 
    /// </summary>
    Released,
    
    /// <summary>
    /// Grid is currently being destroyed. 
    /// </summary>
    Destroy,

    /// <summary>
    /// Another name for Idle.
    /// </summary>
    None = Idle
}
