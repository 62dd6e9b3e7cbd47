/// <summary>
/// Phases of a message box: fading in, active, then fading out.
/// </summary>
public enum EMessageBoxState
{
    FadeIn,
    Active,
    FadeOut,
}
