/*
 * Defines two tutorial steps as state machines driven by a Progress counter. Each UpdateProgress
 * run reads Progress and enables only a chosen set of game actions. It then yields pointer and
 * message elements, only while the named scene is loaded, and sets the TutorialStepCondition that
 * must be met for that stage. A Progress value past the last case marks the step finished through
 * HasReachedEndOfStep. Some stages call SaveProgress at their start and others do not.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System;

/// <summary>
/// Guides the player through three short play sessions in the rock galaxy, then explains the HP
/// panel and item unlocking, and ends by pointing at the way back to the galaxy map. Stages run
/// from 0 to 18.
/// </summary>
public sealed class FirstLevelTS : TutorialStep
{
    public FirstLevelTS()
        : base(ETutorialStep.FirstLevel, "GalaxyRock")
    {

    }
    /// <summary>
    /// The conditions are set after the yields, so a stage's condition is only set once the caller
    /// has enumerated past every element it yields.
    /// </summary>
    protected override IEnumerable<ITutorialElement> UpdateProgress()
    {
        switch (Progress)
        {
            // Stage 0 points at the Start button and waits for StartGame with a count of 1; later
            // session starts use counts 2, 3 and 4.
            case 0:
                SaveProgress();

                ResetAndEnableGameAction(
                EGameAction.GoToRockGalaxy,
                EGameAction.RotateGalaxyMap,
				EGameAction.GoToGalaxyMap,
                EGameAction.StartGame);

                // The GameObject lookups run only in the rock galaxy scene; in other scenes no
                // pointer is shown, but the condition is still set.
                if (IsScene(Consts.SceneNameGalaxyRock))
                {
                    yield return TutorialPointerFactory.CreateInstance(ETutorialPointerDirection.Down,
                        new List<Transform>() { GameObject.Find("Start_button").transform },
                        false,
                        1f);
                }

                SetCondition(new TutorialStepCondition(EGameAction.StartGame, 1));
                break;

            // Stage 1 highlights the first asteroid preview, shows message "TutorialText27" with a
            // confirm button and waits for that button.
            case 1:
                SaveProgress();

                ResetAndEnableGameAction(
                EGameAction.GoToRockGalaxy,
                EGameAction.RotateGalaxyMap,
                EGameAction.GoToGalaxyMap,
                EGameAction.StartGame);

                if (IsScene(Consts.SceneNameGalaxyRock))
                {
                    yield return TutorialPointerFactory.CreateInstance(ETutorialPointerDirection.Down,
                        new List<Transform>() { GameObject.Find(Consts.GameObjectNameAsteroidPreviewBaseInSession_1).transform },
                        false,
                        0.8f, 1f);

                    yield return TutorialMessageFactory.CreateInstance(
                        TutorialManager.Instance.MessageBoxLowerFill, Vector2.zero, "TutorialText27", Consts.PrefabNameTutorialConfirmationButton,
                        EPopupPin.Bottom, 1f);
                }


                SetCondition(new TutorialStepCondition(EGameAction.TutorialButtonPressed));
                break;

            // Stage 2 leaves BoardMove out of the enabled actions and points across cells (2,2)
            // and (4,2); it then waits for 3 Minerals at (2,2).
            case 2:

                ResetAndEnableGameAction(
				EGameAction.GoToRockGalaxy,
				EGameAction.RotateGalaxyMap,
				EGameAction.GoToGalaxyMap,
                EGameAction.StartGame,
                EGameAction.RotateAsteroidBelt);

                if (IsScene(Consts.SceneNameGalaxyRock))
                {
                    yield return TutorialPointerFactory.CreateInstance(ETutorialPointerDirection.Left,
                        new List<Point2>() { new Point2(2, 2), new Point2(4, 2) },
                        true,
						0.8f, 0.3f);
                }

                SetCondition(new TutorialStepCondition(3, EBlockType.Minerals, new Point2(2, 2)));
                break;

            // Stage 3 re-enables BoardMove so the player can finish the board, and waits for the
            // first WinGame.
            case 3:
                ResetAndEnableGameAction(
				EGameAction.GoToRockGalaxy,
				EGameAction.RotateGalaxyMap,
				EGameAction.GoToGalaxyMap,
                EGameAction.StartGame,
                EGameAction.RotateAsteroidBelt,
                EGameAction.BoardMove);

                SetCondition(new TutorialStepCondition(EGameAction.WinGame, 1));
                break;

            // Stages 4 to 6 repeat the same pattern for the second session: start, a five-cell
            // pointer with a target of 6 Minerals, then a win.
            case 4:
                //Lets start a new session
                SaveProgress();

                ResetAndEnableGameAction(
                EGameAction.GoToRockGalaxy,
                EGameAction.RotateGalaxyMap,
				EGameAction.GoToGalaxyMap,
                EGameAction.StartGame,
                EGameAction.RotateAsteroidBelt,
                EGameAction.BoardMove);

                SetCondition(new TutorialStepCondition(EGameAction.StartGame, 2));
                break;

            case 5:
                ResetAndEnableGameAction(
				EGameAction.GoToRockGalaxy,
				EGameAction.RotateGalaxyMap,
				EGameAction.GoToGalaxyMap,
                EGameAction.StartGame,
                EGameAction.RotateAsteroidBelt);

                //Clear more Minerals
                if (IsScene(Consts.SceneNameGalaxyRock))
                {
                    yield return TutorialPointerFactory.CreateInstance(ETutorialPointerDirection.Left,
                        new List<Point2>() { new Point2(2, 2), new Point2(3, 1), new Point2(5, 3), new Point2(4, 4), new Point2(4, 5) },
                        true,
						0.8f, 1f);
                }

                SetCondition(new TutorialStepCondition(6, EBlockType.Minerals, new Point2(2, 2)));
                break;

            case 6:
                ResetAndEnableGameAction(
				EGameAction.GoToRockGalaxy,
				EGameAction.RotateGalaxyMap,
				EGameAction.GoToGalaxyMap,
                EGameAction.StartGame,
                EGameAction.RotateAsteroidBelt,
                EGameAction.BoardMove);

                SetCondition(new TutorialStepCondition(EGameAction.WinGame, 2));
                break;

            // Stages 7 to 9 run the third session the same way, starting the Minerals chain at
            // (1,1).
            case 7:
                //Lets start a new session
                SaveProgress();

                ResetAndEnableGameAction(
				EGameAction.GoToRockGalaxy,
				EGameAction.RotateGalaxyMap,
				EGameAction.GoToGalaxyMap,
                EGameAction.StartGame,
                EGameAction.RotateAsteroidBelt,
                EGameAction.BoardMove);

                SetCondition(new TutorialStepCondition(EGameAction.StartGame, 3));
                break;

            case 8:
                //Final Mineral Clear
                ResetAndEnableGameAction(
				EGameAction.GoToRockGalaxy,
				EGameAction.RotateGalaxyMap,
				EGameAction.GoToGalaxyMap,
                EGameAction.StartGame,
                EGameAction.RotateAsteroidBelt);

                if (IsScene(Consts.SceneNameGalaxyRock))
                {
                    yield return TutorialPointerFactory.CreateInstance(ETutorialPointerDirection.Left,
                        new List<Point2>() { new Point2(1, 1), new Point2(2, 2), new Point2(1, 3), new Point2(3, 5), new Point2(4, 4) },
                        true,
						0.8f, 1f);
                }

                SetCondition(new TutorialStepCondition(6, EBlockType.Minerals, new Point2(1, 1)));
                break;

            case 9:
                ResetAndEnableGameAction(
				EGameAction.GoToRockGalaxy,
				EGameAction.RotateGalaxyMap,
				EGameAction.GoToGalaxyMap,
                EGameAction.StartGame,
                EGameAction.RotateAsteroidBelt,
                EGameAction.BoardMove);

                SetCondition(new TutorialStepCondition(EGameAction.WinGame, 3));
                break;

            // Stage 10 takes GoToGalaxyMap out of the enabled actions and waits for four asteroid
            // belt rotations.
            case 10:
                SaveProgress();

                ResetAndEnableGameAction(
                EGameAction.GoToRockGalaxy,
                EGameAction.RotateGalaxyMap,
                EGameAction.StartGame,
                EGameAction.RotateAsteroidBelt,
                EGameAction.BoardMove);

                SetCondition(new TutorialStepCondition(EGameAction.RotateAsteroidBelt, 4, true));
                break;

            // Stage 11 disables starting a game and moving between galaxy and map, and shows
            // message "TutorialText04" until its button is pressed.
            case 11:
                SaveProgress();

                ResetAndEnableGameAction(
                EGameAction.GoToRockGalaxy,
                EGameAction.RotateGalaxyMap,
                EGameAction.BoardMove);

                if (IsScene(Consts.SceneNameGalaxyRock))
                {
                    yield return TutorialMessageFactory.CreateInstance(
                        TutorialManager.Instance.MessageBoxLowerFill, Vector2.zero, "TutorialText04", Consts.PrefabNameTutorialConfirmationButton,
                        EPopupPin.Bottom);
                }

                SetCondition(new TutorialStepCondition(EGameAction.TutorialButtonPressed));
                break;

            // Stage 12 waits for the fourth StartGame.
            case 12:
                SaveProgress();

                ResetAndEnableGameAction(
				EGameAction.GoToRockGalaxy,
				EGameAction.RotateGalaxyMap,
				EGameAction.GoToGalaxyMap,
                EGameAction.StartGame,
                EGameAction.RotateAsteroidBelt,
                EGameAction.BoardMove);

                SetCondition(new TutorialStepCondition(EGameAction.StartGame, 4));
                break;

            // Stage 13 points at the preview again, passing extra arguments to the pointer
            // factory, and shows "TutorialText28".
            case 13:
                ResetAndEnableGameAction(
				EGameAction.GoToRockGalaxy,
				EGameAction.RotateGalaxyMap,
				EGameAction.GoToGalaxyMap,
                EGameAction.StartGame,
                EGameAction.RotateAsteroidBelt);

                if (IsScene(Consts.SceneNameGalaxyRock))
                {
                    yield return TutorialPointerFactory.CreateInstance(ETutorialPointerDirection.Down,
                        new List<Transform>() { GameObject.Find(Consts.GameObjectNameAsteroidPreviewBaseInSession_1).transform },
                        true,
						0.8f, 1f, true);

                    yield return TutorialMessageFactory.CreateInstance(
                        TutorialManager.Instance.MessageBoxLowerFill, Vector2.zero, "TutorialText28", Consts.PrefabNameTutorialConfirmationButton,
                        EPopupPin.Bottom, 1f);
                }

                SetCondition(new TutorialStepCondition(EGameAction.TutorialButtonPressed));
                break;

            // Stage 14 points at the HP panel with no delay argument (0f) and shows
            // "TutorialText29".
            case 14:
                ResetAndEnableGameAction(
				EGameAction.GoToRockGalaxy,
				EGameAction.RotateGalaxyMap,
				EGameAction.GoToGalaxyMap,
                EGameAction.StartGame,
                EGameAction.RotateAsteroidBelt);

                if (IsScene(Consts.SceneNameGalaxyRock))
                {
                    yield return TutorialPointerFactory.CreateInstance(ETutorialPointerDirection.Left,
                        new List<Transform>() { GameObject.Find(Consts.GameObjectNameHPBasePanel).transform },
                        true,
						0.8f, 0f, true);

                    yield return TutorialMessageFactory.CreateInstance(
                        TutorialManager.Instance.MessageBoxLowerFill, Vector2.zero, "TutorialText29", Consts.PrefabNameTutorialConfirmationButton,
                        EPopupPin.Bottom);
                }
                SetCondition(new TutorialStepCondition(EGameAction.TutorialButtonPressed));
                break;

            // Stage 15 points across cells (2,3) and (4,3) and waits for 3 Water at (2,3).
            case 15:
                ResetAndEnableGameAction(
				EGameAction.GoToRockGalaxy,
				EGameAction.RotateGalaxyMap,
				EGameAction.GoToGalaxyMap,
                EGameAction.StartGame,
                EGameAction.RotateAsteroidBelt);

                if (IsScene(Consts.SceneNameGalaxyRock))
                {
                    yield return TutorialPointerFactory.CreateInstance(ETutorialPointerDirection.Left,
                        new List<Point2>() { new Point2(2, 3), new Point2(4, 3) },
                        true,
						0.8f, 0.2f);
                }

                SetCondition(new TutorialStepCondition(3, EBlockType.Water, new Point2(2, 3)));
                break;

            // Stage 16 re-enables BoardMove and waits for an ItemUnlock.
            case 16:
                ResetAndEnableGameAction(
				EGameAction.GoToRockGalaxy,
				EGameAction.RotateGalaxyMap,
				EGameAction.GoToGalaxyMap,
                EGameAction.StartGame,
                EGameAction.RotateAsteroidBelt,
                EGameAction.BoardMove);

                SetCondition(new TutorialStepCondition(EGameAction.ItemUnlock));
                break;

            // Stage 17 shows a message with no confirm button and waits for ExecuteUnlock instead
            // of a button press.
            case 17:
                SaveProgress();

                ResetAndEnableGameAction(
                EGameAction.GoToRockGalaxy,
                EGameAction.RotateGalaxyMap,
                EGameAction.BoardMove);

                if (IsScene(Consts.SceneNameGalaxyRock))
                {
                    yield return TutorialMessageFactory.CreateInstance(
                        TutorialManager.Instance.MessageBoxLowerFillNoButton, Vector2.zero, "TutorialText05", Consts.PrefabNameTutorialConfirmationButton,
                        EPopupPin.Bottom);

                    SetCondition(new TutorialStepCondition(EGameAction.ExecuteUnlock));
                }
                else
                {
                    Progress++;
                    SaveProgress();
                }
                break;

            // Stage 18 points up at the galaxy button and waits for GoToGalaxyMap.
            case 18:
                SaveProgress();

                ResetAndEnableGameAction(
                EGameAction.GoToRockGalaxy,
                EGameAction.RotateGalaxyMap,
                EGameAction.BoardMove,
                EGameAction.GoToGalaxyMap,
                EGameAction.RotateAsteroidBelt);

                if (IsScene(Consts.SceneNameGalaxyRock))
                {
                    yield return TutorialPointerFactory.CreateInstance(ETutorialPointerDirection.Up,
                        new List<Transform>() { GameObject.Find("galaxy_button_3D").transform },
                        true,
                        0.8f, 0.3f, false);
                }

                SetCondition(new TutorialStepCondition(EGameAction.GoToGalaxyMap));
                break;

            // Any Progress above 18 ends this step.
            default:
                HasReachedEndOfStep = true;
                break;
        }
    }
}

/// <summary>
/// A one-stage step in the galaxy map scene that points at the space station and waits for
/// GoToSpaceStation.
/// </summary>
public sealed class GalaxyMapTS : TutorialStep
{
    public GalaxyMapTS()
        : base(ETutorialStep.GalaxyMap, Consts.SceneNameGalaxyMap)
    {

    }
    protected override IEnumerable<ITutorialElement> UpdateProgress()
    {
        switch (Progress)
        {
            case 0:
                SaveProgress();

                ResetAndEnableGameAction(
                EGameAction.RotateGalaxyMap,
                EGameAction.BoardMove,
                EGameAction.GoToGalaxyMap,
                EGameAction.RotateAsteroidBelt,
                EGameAction.GoToSpaceStation);

                // The condition is set only inside this scene check, so in any other scene the
                // stage yields nothing and sets no condition.
                if (IsScene(Consts.SceneNameGalaxyMap))
                {
                    yield return TutorialPointerFactory.CreateInstance(ETutorialPointerDirection.Up,
                        new List<Transform>() { GameObject.Find("spacestation_01").transform },
                        true,
                        0.8f, 0.3f, false);

                    SetCondition(new TutorialStepCondition(EGameAction.GoToSpaceStation));
                }
                break;

            // Any Progress above 0 ends this step.
            default:
                HasReachedEndOfStep = true;
                break;

        }
    }
}
