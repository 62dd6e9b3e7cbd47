/// <summary>
/// None plays once, Normal repeats, and PingPong alternates direction. PlayOnce stops at the last
/// frame and reports HasFinished.
/// </summary>
public enum LoopType
{
	None, 
	Normal, 
	PingPong,
	PlayOnce,
}
