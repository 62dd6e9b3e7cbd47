/// <summary>
/// What an objective counts against: the asteroid, an item or credits.
/// </summary>
public enum EObjectiveTarget
{
    Asteroid,
    Item,
    Credits,
}
