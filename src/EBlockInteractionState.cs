/// <summary>
/// defines values of enum type
/// </summary>
public enum EBlockInteractionState
{
    /// <summary>
    /// Block is in idle state, which means it has not been touched. 
    /// </summary>
    Idle,
    
    /// <summary>
    /// Block is in drag state, which means it has been touched by the touch-point. But the touch is not yet released.
    /// </summary>
    Drag,
    
    /// <summary>
    /// Block is currently released after it's been touched.
    /// </summary>
    Released,
}
