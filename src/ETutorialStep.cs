/// <summary>
/// Tutorial steps in order, from None through both levels to the end.
/// </summary>
public enum ETutorialStep
{
	None,
	Welcome,
	FirstLevel,
	GalaxyMap,
	SpaceStation,
	SecondLevel,
	EndOfTutorial,
}
