/// <summary>
/// Implemented by hazards that count the turns they have been active.
/// </summary>
public interface IHazard
{
	/// <summary>
	/// Gets the amount of turns an hazard was activated
	/// </summary>
	/// <value>The turn count.</value>
    int TurnCount { get; }
}
