/// <summary>
/// Maps Welcome, FirstLevel, GalaxyMap, SpaceStation and SecondLevel to their step classes,
/// building a new instance each call; any other value yields null.
/// </summary>
public class TutorialStepFactory
{
	public static TutorialStep CreateInstance(ETutorialStep step) {
		switch (step) {
            case ETutorialStep.Welcome:
                return new WelcomeTS();
            case ETutorialStep.FirstLevel:
                return new FirstLevelTS();
            case ETutorialStep.GalaxyMap:
                return new GalaxyMapTS();
            case ETutorialStep.SpaceStation:
                return new SpaceStationTS();
            case ETutorialStep.SecondLevel:
                return new SecondLevelTS();
        }
        return null;
	}
}
