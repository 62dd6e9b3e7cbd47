/// <summary>
/// Command to update all hazards
/// </summary>
public delegate void UpdateHazard(BaseGrid grid);
