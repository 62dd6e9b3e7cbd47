/// <summary>
/// defines values of enum type
/// </summary>
public enum ETutorialPointerDirection
{
	/// <summary>
	/// Direction the tutorial pointer faces.
	/// </summary>
	Up,
	Left, 
	Right, 
	UpLeft, 
	UpRight,
	Down,
}
