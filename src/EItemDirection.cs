/// <summary>
/// Two orientations an item can act along: horizontal or vertical.
/// </summary>
public enum EItemDirection
{
	Horizontal,
	Vertical,
}
