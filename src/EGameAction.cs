/// <summary>
/// Actions the game can report: moving to scenes and galaxies, rotating views, starting, tutorial
/// presses, board moves, unlocks and winning.
/// </summary>
public enum EGameAction
{
	GoToSpaceStation,	
	GoToComet,
	GoToGalaxyMap,
	GoToRockGalaxy,
	GoToGasGalaxy,
	GoToIceGalaxy,
	GoToFireGalaxy,
	
	
	RotateGalaxyMap,
	RotateAsteroidBelt,
	RotateSpaceStation,
	
	StartGame,

	
	TutorialButtonPressed,
	
	BoardMove,
	
	AsteroidUnlock,
	GalaxyUnlock,
	
	DiamondsUnlock,
	RareMaterialsUnlock,
	
	ItemUnlock,
	PowerupUnlock,
	SkillUnlock,
	ShowItemDetailWindow,
	ExecuteUnlock,
	
	WinGame,
}
