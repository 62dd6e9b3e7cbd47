/// <summary>
/// Selects between the default view and a focused view.
/// </summary>
public enum ECameraMode
{
    Default, 
    Focus,
}
