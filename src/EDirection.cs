/// <summary>
/// Nine directions ordered as a 3x3 grid read row by row, with None at value 4.
/// </summary>
public enum EDirection
{
	UpLeft,
	Up,
	UpRight,
	Left,
	None,
	Right,
	DownLeft,
	Down,
	DownRight,
}
