/// <summary>
/// Creates the TutorialUniqueEvent by running the parameterless constructor of the data's
/// EventType.
/// </summary>
public class TutorialEventFactory
{
	public static TutorialUniqueEvent CreateInstance(TutorialUniqueEventData data) {
        return (TutorialUniqueEvent) System.Activator.CreateInstance(data.EventType);

	}
}
