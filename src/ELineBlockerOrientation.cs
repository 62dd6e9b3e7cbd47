/// <summary>
/// Line blocker orientations, with a third value meaning both at once.
/// </summary>
public enum ELineBlockerOrientation{
    Vertical,
    Horizontal,
    VerticalAndHorizontal
}
