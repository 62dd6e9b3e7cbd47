/// <summary>
/// None plays once, Normal repeats, and PingPong alternates direction.
/// </summary>
public enum LoopType
{
	None, 
	Normal, 
	PingPong,
}
