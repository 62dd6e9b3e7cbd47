/// <summary>
/// Limit a level is played under; Timer is another name for Time.
/// </summary>
public enum EWinCondition
{
    Time,
    Moves,
    Timer = Time,
}
