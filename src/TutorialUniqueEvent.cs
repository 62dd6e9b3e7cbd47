/// <summary>
/// Tutorial unique event.
/// </summary>
public class TutorialUniqueEvent
{
	/// <summary>
	/// Holds no state; only its type is stored in TutorialUniqueEventData.
	/// </summary>
	public TutorialUniqueEvent()
	{
	}
}
