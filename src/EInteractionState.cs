/// <summary>
/// Interaction mode stored as a short: none, scanning or drilling.
/// </summary>
public enum EInteractionState : short
{
    None = 0,
    Scanning = 1,
    Drilling = 2,
}
