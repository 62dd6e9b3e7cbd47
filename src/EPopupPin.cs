/// <summary>
/// Where a popup is placed on screen: centred, top or bottom.
/// </summary>
public enum EPopupPin
{
	Centered,
	Top,
	Bottom,
}
