/*
 * Guides the player through the space station in three cases. It points at the station on the
 * galaxy map or the laboratory icon inside the station, then at the upgrade button, then at the
 * galaxy map button. Afterwards it reports the end of the step without touching TutorialData, so
 * TutorialManager.Next moves on to the following step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tutorial Step - Space Station
/// </summary>
public class SpaceStationTS : TutorialStep
{
	public SpaceStationTS()
		: base(ETutorialStep.SpaceStation, "SpaceStation") { }

	protected override IEnumerable<ITutorialElement> UpdateProgress()
	{
		switch (Progress)
		{
			case 0:
				SaveProgress();
				ResetAndEnableGameAction(EGameAction.RotateGalaxyMap, EGameAction.BoardMove, EGameAction.RotateAsteroidBelt, EGameAction.GoToSpaceStation);

				// The same case picks its pointer target by scene, so it works whether the player
				// is still on the galaxy map or already inside the station.
				if (IsScene("galaxy_map"))
					yield return TutorialPointerFactory.CreateInstance(ETutorialPointerDirection.Down, new List<Transform> { GameObject.Find("spacestation_01").transform }, true, 0.8f, 0.3f, false);
				else if (IsScene("SpaceStation"))
					yield return TutorialPointerFactory.CreateInstance(ETutorialPointerDirection.Up, new List<Transform> { GameObject.Find("Laboratory_icon 1").transform }, true, 0.8f, 0.3f, false);

				SetCondition(new TutorialStepCondition(EGameAction.ShowItemDetailWindow, 0));
				break;
			case 1:
				ResetAndEnableGameAction(EGameAction.RotateGalaxyMap, EGameAction.BoardMove, EGameAction.RotateAsteroidBelt, EGameAction.GoToSpaceStation);
				if (IsScene("SpaceStation"))
					yield return TutorialPointerFactory.CreateInstance(ETutorialPointerDirection.Right, new List<Transform> { GameObject.Find("button_upgrade ").transform }, true, 0.8f, 0.3f, false);
				SetCondition(new TutorialStepCondition(EGameAction.ItemUnlock));
				break;
			case 2:
				ResetAndEnableGameAction(EGameAction.GoToRockGalaxy, EGameAction.RotateGalaxyMap, EGameAction.BoardMove, EGameAction.GoToGalaxyMap, EGameAction.RotateAsteroidBelt, EGameAction.GoToSpaceStation, EGameAction.RotateSpaceStation);
				if (IsScene("SpaceStation"))
					yield return TutorialPointerFactory.CreateInstance(ETutorialPointerDirection.Down, new List<Transform> { GameObject.Find("galaxy_button_3D 1").transform }, true, 0.8f, 0.3f, false);
				SetCondition(new TutorialStepCondition(EGameAction.GoToGalaxyMap));
				break;
			default:
				// Unlike the second-level step, this default neither changes nor saves
				// TutorialData.
				HasReachedEndOfStep = true;
				break;
		}
	}
}
