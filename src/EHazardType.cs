/// <summary>
/// Hazard kinds a board can hold, with None as value zero.
/// </summary>
public enum EHazardType
{
    None,
    Rubble,
	MeteorShower,
	ToxicCloud,
	FreezeUp,
	Vulcano
}
