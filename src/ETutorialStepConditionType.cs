/// <summary>
/// Kinds of condition that end a tutorial step: a game action or a board move.
/// </summary>
public enum ETutorialStepConditionType
{
	GameAction,
	BoardMove,
}
