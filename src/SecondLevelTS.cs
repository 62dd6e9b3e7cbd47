/*
 * Runs the second tutorial step as a numbered script. UpdateProgress switches on Progress, and
 * each case does three things: it sets which game actions are allowed, yields a pointer or message
 * element only while the GalaxyRock scene is loaded, and sets the condition that must be met to
 * move on. Each level follows the same pattern: start the game, guide one chain with BoardMove
 * disabled, then wait for the win. Later cases add a skill unlock, a galaxy unlock and a pointer
 * to the galaxy map button. Any Progress past the last case marks the tutorial as finished in
 * TutorialData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tutorial Step - 2nd level
/// </summary>
public class SecondLevelTS : TutorialStep
{
	/// <summary>
	/// "GalaxyRock" is the same scene name that every case checks before yielding an element.
	/// </summary>
	public SecondLevelTS()
		: base(ETutorialStep.SecondLevel, "GalaxyRock") { }

	/// <summary>
	/// This is a lazy iterator, so each SetCondition that follows a yield return runs only when the
	/// caller keeps enumerating past that element. Cases without a yield run completely on the
	/// first MoveNext and produce an empty sequence.
	/// </summary>
	protected override IEnumerable<ITutorialElement> UpdateProgress()
	{
		switch (Progress)
		{
			// Opens the first level's sequence: a save, then a wait for StartGame with argument 6.
			// Cases 3, 6, 10 and 13 repeat this with arguments 8, 9, 11 and 12.
			case 0:
				SaveProgress();
				ResetAndEnableGameAction(EGameAction.StartGame, EGameAction.GoToRockGalaxy, EGameAction.RotateGalaxyMap, EGameAction.BoardMove, EGameAction.GoToGalaxyMap, EGameAction.RotateAsteroidBelt, EGameAction.GoToSpaceStation, EGameAction.BoardMove, EGameAction.RotateSpaceStation);
				SetCondition(new TutorialStepCondition(EGameAction.StartGame, 6));
				break;
			// BoardMove is left out of this list. While it is disabled,
			// TutorialManager.TryExecuteBoardMove accepts a chain only when the step update
			// reports a match, so only the guided chain goes through.
			case 1:
				ResetAndEnableGameAction(EGameAction.StartGame, EGameAction.GoToRockGalaxy, EGameAction.RotateGalaxyMap, EGameAction.GoToGalaxyMap, EGameAction.RotateAsteroidBelt, EGameAction.GoToSpaceStation, EGameAction.RotateSpaceStation);
				// The pointer is only shown inside the GalaxyRock scene, but the condition below
				// is set in any scene.
				if (IsScene("GalaxyRock"))
					yield return TutorialPointerFactory.CreateInstance(ETutorialPointerDirection.Right, new List<Point2> { new Point2(1, 2), new Point2(5, 2), new Point2(5, 4), new Point2(1, 4), new Point2(1, 3) }, true, 0.8f, 1f, true);
				// The condition is a chain of 12 Water blocks starting at (1,2). This matches the
				// pointer path: (1,2) to (5,2) is 5 cells, down to (5,4) adds 2, back to (1,4)
				// adds 4, and up to (1,3) adds 1, giving 12 in total.
				SetCondition(new TutorialStepCondition(12, EBlockType.Water, new Point2(1, 2)));
				break;
			// BoardMove is allowed again so the player can finish the level freely. The step waits
			// for WinGame with the same argument that StartGame had.
			case 2:
				ResetAndEnableGameAction(EGameAction.StartGame, EGameAction.GoToRockGalaxy, EGameAction.RotateGalaxyMap, EGameAction.BoardMove, EGameAction.GoToGalaxyMap, EGameAction.RotateAsteroidBelt, EGameAction.GoToSpaceStation, EGameAction.BoardMove, EGameAction.RotateSpaceStation);
				SetCondition(new TutorialStepCondition(EGameAction.WinGame, 6));
				break;
			case 3:
				SaveProgress();
				ResetAndEnableGameAction(EGameAction.StartGame, EGameAction.GoToRockGalaxy, EGameAction.RotateGalaxyMap, EGameAction.BoardMove, EGameAction.GoToGalaxyMap, EGameAction.RotateAsteroidBelt, EGameAction.GoToSpaceStation, EGameAction.BoardMove, EGameAction.RotateSpaceStation);
				SetCondition(new TutorialStepCondition(EGameAction.StartGame, 8));
				break;
			case 4:
				ResetAndEnableGameAction(EGameAction.StartGame, EGameAction.GoToRockGalaxy, EGameAction.RotateGalaxyMap, EGameAction.GoToGalaxyMap, EGameAction.RotateAsteroidBelt, EGameAction.GoToSpaceStation, EGameAction.RotateSpaceStation);
				if (IsScene("GalaxyRock"))
					yield return TutorialPointerFactory.CreateInstance(ETutorialPointerDirection.Right, new List<Point2> { new Point2(2, 2), new Point2(3, 2), new Point2(3, 3) }, true, 0.8f, 1f, true);
				// The path (2,2), (3,2), (3,3) covers 3 cells, which matches the required Gold
				// chain length of 3.
				SetCondition(new TutorialStepCondition(3, EBlockType.Gold, new Point2(2, 2)));
				break;
			case 5:
				ResetAndEnableGameAction(EGameAction.StartGame, EGameAction.GoToRockGalaxy, EGameAction.RotateGalaxyMap, EGameAction.BoardMove, EGameAction.GoToGalaxyMap, EGameAction.RotateAsteroidBelt, EGameAction.GoToSpaceStation, EGameAction.BoardMove, EGameAction.RotateSpaceStation);
				SetCondition(new TutorialStepCondition(EGameAction.WinGame, 8));
				break;
			case 6:
				SaveProgress();
				ResetAndEnableGameAction(EGameAction.StartGame, EGameAction.GoToRockGalaxy, EGameAction.RotateGalaxyMap, EGameAction.BoardMove, EGameAction.GoToGalaxyMap, EGameAction.RotateAsteroidBelt, EGameAction.GoToSpaceStation, EGameAction.BoardMove, EGameAction.RotateSpaceStation);
				SetCondition(new TutorialStepCondition(EGameAction.StartGame, 9));
				break;
			case 7:
				ResetAndEnableGameAction(EGameAction.StartGame, EGameAction.GoToRockGalaxy, EGameAction.RotateGalaxyMap, EGameAction.GoToGalaxyMap, EGameAction.RotateAsteroidBelt, EGameAction.GoToSpaceStation, EGameAction.RotateSpaceStation);
				if (IsScene("GalaxyRock"))
					yield return TutorialPointerFactory.CreateInstance(ETutorialPointerDirection.Left, new List<Point2> { new Point2(2, 3), new Point2(2, 5) }, true, 0.8f, 1f, true);
				// The pointer runs from (2,3) to (2,5), covering 3 cells. This is the length the
				// Crystal condition asks for.
				SetCondition(new TutorialStepCondition(3, EBlockType.Crystal, new Point2(2, 3)));
				break;
			case 8:
				ResetAndEnableGameAction(EGameAction.StartGame, EGameAction.GoToRockGalaxy, EGameAction.RotateGalaxyMap, EGameAction.GoToGalaxyMap, EGameAction.RotateAsteroidBelt, EGameAction.GoToSpaceStation, EGameAction.RotateSpaceStation);
				// This is a second guided chain in the same level. A 3-cell Crystal chain from
				// (4,1) to (4,3) is required before the WinGame case.
				if (IsScene("GalaxyRock"))
					yield return TutorialPointerFactory.CreateInstance(ETutorialPointerDirection.Up, new List<Point2> { new Point2(4, 1), new Point2(4, 3) }, true, 0.8f, 0f, true);
				SetCondition(new TutorialStepCondition(3, EBlockType.Crystal, new Point2(4, 1)));
				break;
			case 9:
				ResetAndEnableGameAction(EGameAction.StartGame, EGameAction.GoToRockGalaxy, EGameAction.RotateGalaxyMap, EGameAction.BoardMove, EGameAction.GoToGalaxyMap, EGameAction.RotateAsteroidBelt, EGameAction.GoToSpaceStation, EGameAction.BoardMove, EGameAction.RotateSpaceStation);
				SetCondition(new TutorialStepCondition(EGameAction.WinGame, 9));
				break;
			case 10:
				SaveProgress();
				ResetAndEnableGameAction(EGameAction.StartGame, EGameAction.GoToRockGalaxy, EGameAction.RotateGalaxyMap, EGameAction.BoardMove, EGameAction.GoToGalaxyMap, EGameAction.RotateAsteroidBelt, EGameAction.GoToSpaceStation, EGameAction.BoardMove, EGameAction.RotateSpaceStation);
				SetCondition(new TutorialStepCondition(EGameAction.StartGame, 11));
				break;
			case 11:
				ResetAndEnableGameAction(EGameAction.StartGame, EGameAction.GoToRockGalaxy, EGameAction.RotateGalaxyMap, EGameAction.GoToGalaxyMap, EGameAction.RotateAsteroidBelt, EGameAction.GoToSpaceStation, EGameAction.RotateSpaceStation);
				if (IsScene("GalaxyRock"))
					yield return TutorialPointerFactory.CreateInstance(ETutorialPointerDirection.Up, new List<Point2> { new Point2(3, 1), new Point2(3, 3) }, true, 0.8f, 1f, true);
				// A 3-cell Water chain from (3,1) to (3,3) is the only move accepted here.
				SetCondition(new TutorialStepCondition(3, EBlockType.Water, new Point2(3, 1)));
				break;
			case 12:
				ResetAndEnableGameAction(EGameAction.StartGame, EGameAction.GoToRockGalaxy, EGameAction.RotateGalaxyMap, EGameAction.BoardMove, EGameAction.GoToGalaxyMap, EGameAction.RotateAsteroidBelt, EGameAction.GoToSpaceStation, EGameAction.BoardMove, EGameAction.RotateSpaceStation);
				SetCondition(new TutorialStepCondition(EGameAction.WinGame, 11));
				break;
			case 13:
				SaveProgress();
				ResetAndEnableGameAction(EGameAction.StartGame, EGameAction.GoToRockGalaxy, EGameAction.RotateGalaxyMap, EGameAction.BoardMove, EGameAction.GoToGalaxyMap, EGameAction.RotateAsteroidBelt, EGameAction.GoToSpaceStation, EGameAction.BoardMove, EGameAction.RotateSpaceStation);
				SetCondition(new TutorialStepCondition(EGameAction.StartGame, 12));
				break;
			case 14:
				ResetAndEnableGameAction(EGameAction.StartGame, EGameAction.GoToRockGalaxy, EGameAction.RotateGalaxyMap, EGameAction.BoardMove, EGameAction.GoToGalaxyMap, EGameAction.RotateAsteroidBelt, EGameAction.GoToSpaceStation, EGameAction.BoardMove, EGameAction.RotateSpaceStation);
				// The message box has a confirmation button, and this case waits for that button's
				// TutorialButtonPressed action instead of a board move.
				if (IsScene("GalaxyRock"))
					yield return TutorialMessageFactory.CreateInstance(TutorialManager.Instance.MessageBoxLowerFill, Vector2.zero, "TutorialText30", "TutorialConfirmationButton", EPopupPin.Bottom, 1f);
				SetCondition(new TutorialStepCondition(EGameAction.TutorialButtonPressed));
				break;
			case 15:
				ResetAndEnableGameAction(EGameAction.StartGame, EGameAction.GoToRockGalaxy, EGameAction.RotateGalaxyMap, EGameAction.BoardMove, EGameAction.GoToGalaxyMap, EGameAction.RotateAsteroidBelt, EGameAction.GoToSpaceStation, EGameAction.BoardMove, EGameAction.RotateSpaceStation);
				SetCondition(new TutorialStepCondition(EGameAction.WinGame, 12));
				break;
			case 16:
				ResetAndEnableGameAction(EGameAction.StartGame, EGameAction.GoToRockGalaxy, EGameAction.RotateGalaxyMap, EGameAction.BoardMove, EGameAction.GoToGalaxyMap, EGameAction.RotateAsteroidBelt, EGameAction.GoToSpaceStation, EGameAction.BoardMove, EGameAction.RotateSpaceStation);
				// Nothing is shown here. The step simply waits for the SkillUnlock action while
				// normal play is allowed.
				SetCondition(new TutorialStepCondition(EGameAction.SkillUnlock));
				break;
			case 17:
				// GoToGalaxyMap and BoardMove are both absent from this list. The player cannot
				// leave or play while the message without a button waits for ExecuteUnlock.
				ResetAndEnableGameAction(EGameAction.StartGame, EGameAction.GoToRockGalaxy, EGameAction.RotateGalaxyMap, EGameAction.BoardMove, EGameAction.RotateAsteroidBelt, EGameAction.GoToSpaceStation, EGameAction.RotateSpaceStation);
				if (IsScene("GalaxyRock"))
					yield return TutorialMessageFactory.CreateInstance(TutorialManager.Instance.MessageBoxLowerFillNoButton, Vector2.zero, "TutorialText06", "TutorialConfirmationButton", EPopupPin.Bottom, 0f);
				SetCondition(new TutorialStepCondition(EGameAction.ExecuteUnlock));
				break;
			case 18:
				SaveProgress();
				// This is the last guided level. Unlike the earlier StartGame cases, GoToGalaxyMap
				// sits before BoardMove in this list, and BoardMove appears only once.
				ResetAndEnableGameAction(EGameAction.StartGame, EGameAction.GoToRockGalaxy, EGameAction.RotateGalaxyMap, EGameAction.GoToGalaxyMap, EGameAction.RotateAsteroidBelt, EGameAction.GoToSpaceStation, EGameAction.BoardMove, EGameAction.RotateSpaceStation);
				SetCondition(new TutorialStepCondition(EGameAction.StartGame, 13));
				break;
			case 19:
				ResetAndEnableGameAction(EGameAction.StartGame, EGameAction.GoToRockGalaxy, EGameAction.RotateGalaxyMap, EGameAction.GoToGalaxyMap, EGameAction.RotateAsteroidBelt, EGameAction.GoToSpaceStation, EGameAction.RotateSpaceStation);
				if (IsScene("GalaxyRock"))
					yield return TutorialPointerFactory.CreateInstance(ETutorialPointerDirection.Left, new List<Point2> { new Point2(2, 2), new Point2(2, 4) }, true, 0.8f, 1f, true);
				SetCondition(new TutorialStepCondition(3, EBlockType.Crystal, new Point2(2, 2)));
				break;
			case 20:
				ResetAndEnableGameAction(EGameAction.StartGame, EGameAction.GoToRockGalaxy, EGameAction.RotateGalaxyMap, EGameAction.BoardMove, EGameAction.GoToGalaxyMap, EGameAction.RotateAsteroidBelt, EGameAction.GoToSpaceStation, EGameAction.BoardMove, EGameAction.RotateSpaceStation);
				SetCondition(new TutorialStepCondition(EGameAction.WinGame, 13));
				break;
			// There is no StartGame or guided-chain case before this one. The step saves and waits
			// directly for WinGame with argument 16.
			case 21:
				SaveProgress();
				ResetAndEnableGameAction(EGameAction.StartGame, EGameAction.GoToRockGalaxy, EGameAction.RotateGalaxyMap, EGameAction.BoardMove, EGameAction.GoToGalaxyMap, EGameAction.RotateAsteroidBelt, EGameAction.GoToSpaceStation, EGameAction.BoardMove, EGameAction.RotateSpaceStation);
				SetCondition(new TutorialStepCondition(EGameAction.WinGame, 16));
				break;
			case 22:
				SaveProgress();
				// GoToGasGalaxy appears in the allowed actions for the first time. The step waits
				// for GalaxyUnlock.
				ResetAndEnableGameAction(EGameAction.StartGame, EGameAction.GoToRockGalaxy, EGameAction.RotateGalaxyMap, EGameAction.BoardMove, EGameAction.GoToGalaxyMap, EGameAction.RotateAsteroidBelt, EGameAction.GoToSpaceStation, EGameAction.BoardMove, EGameAction.GoToGasGalaxy, EGameAction.RotateSpaceStation);
				SetCondition(new TutorialStepCondition(EGameAction.GalaxyUnlock));
				break;
			case 23:
				// StartGame, RotateAsteroidBelt and GoToSpaceStation are dropped here. This leaves
				// galaxy navigation and the unlock prompt while the step waits for ExecuteUnlock.
				ResetAndEnableGameAction(EGameAction.GoToRockGalaxy, EGameAction.RotateGalaxyMap, EGameAction.GoToGalaxyMap, EGameAction.BoardMove, EGameAction.GoToGasGalaxy, EGameAction.RotateSpaceStation);
				if (IsScene("GalaxyRock"))
					yield return TutorialMessageFactory.CreateInstance(TutorialManager.Instance.MessageBoxLowerFillNoButton, Vector2.zero, "TutorialText07", "TutorialConfirmationButton", EPopupPin.Bottom, 0f);
				SetCondition(new TutorialStepCondition(EGameAction.ExecuteUnlock));
				break;
			case 24:
				SaveProgress();
				ResetAndEnableGameAction(EGameAction.GoToRockGalaxy, EGameAction.RotateGalaxyMap, EGameAction.BoardMove, EGameAction.GoToGalaxyMap, EGameAction.RotateAsteroidBelt, EGameAction.RotateSpaceStation);
				if (IsScene("GalaxyRock"))
					yield return TutorialPointerFactory.CreateInstance(ETutorialPointerDirection.Down, new List<Transform> { GameObject.Find("galaxy_button_3D").transform }, true, 0.8f, 0.3f, false);
				SetCondition(new TutorialStepCondition(EGameAction.GoToGalaxyMap));
				break;
			// Any Progress above 24 ends here. Once CurrentStep is saved as EndOfTutorial,
			// TutorialManager.TryExecuteGameAction returns true for every action, and
			// TryExecuteBoardMove only checks that the chain is longer than 2.
			default:
				TutorialData.Instance.CurrentStep = ETutorialStep.EndOfTutorial;
				TutorialData.Save(TutorialData.Instance);
				HasReachedEndOfStep = true;
				break;

		}
	}
}
