/// <summary>
/// Selects between the default view and a focused view.
/// </summary>
public enum ECameraMode
{
    Default, 
    Focus,

    /// <summary>
    /// The belt view of a galaxy scene, from which back returns to the galaxy map.
    /// </summary>
    Galaxy = Default,
}
