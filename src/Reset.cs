/// <summary>
/// Reset object.
/// </summary>
public delegate void Reset();
