/// <summary>
/// Screen orientation stored as a short, horizontal or vertical.
/// </summary>
public enum EScreenOrientation : short
{
    Horizontal, 
    Vertical, 
}
