/// <summary>
/// Steps of the result screen, from credits through energy to Idle.
/// </summary>
public enum EResultScreenState
{
    ShowCredits,
    ShowResource,
    ShowDiamonds,
    ShowEnergy,
    Idle, 
}
