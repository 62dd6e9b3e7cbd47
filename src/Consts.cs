/// <summary>
/// Scene, object and prefab names the tutorial steps look up.
/// </summary>
public static class Consts
{
	public const string SceneNameGalaxyRock = "GalaxyRock";
	public const string SceneNameGalaxyMap = "galaxy_map";

	public const string GameObjectNameAsteroidPreviewBaseInSession_1 = "AsteroidPreviewBaseInSession_1";
	public const string GameObjectNameHPBasePanel = "HPBasePanel";

	/// <summary>
	/// Localization id of the tutorial popup's confirm button.
	/// </summary>
	public const string PrefabNameTutorialConfirmationButton = "TutorialConfirmationButton";
}
