/// <summary>
/// Defines various input states, that the system can be in.
/// </summary>
public enum EInputState
{
    /// <summary>
    /// The input-state is currently not set.
    /// </summary>
    None, 
    
    /// <summary>
    /// The touch is beginning. (happens only once at the beginning of the touch)
    /// </summary>
    BeginTouch,
    
    /// <summary>
    /// The touch is ending. (happens only once at the end of the touch)
    /// </summary>
    EndTouch, 
    
    /// <summary>
    /// There is not currently any movement from the pointer that's being touched. This can both mean that there is no touch at all or
    /// that the finger is still pressed towards the surface, but not moving..
    /// </summary>
    Stationary,
    
    /// <summary>
    /// The pointer is being dragged. The current position is different from the position of the pointer before this frame.
    /// </summary>
    Dragging, 

    /// <summary>
    /// Another name for None.
    /// </summary>
    NoneState = None,
}
