/// <summary>
/// Steps of the comet result screen, from score through each reward to Idle.
/// </summary>
public enum ECometResultScreenState 
{
    ShowScore,
    ShowCredits,
    ShowDiamonds,
    ShowIridium,
    ShowNanotubes,
    ShowPetrochemicals,
    ShowMagnetites,
    Idle,
}
