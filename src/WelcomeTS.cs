/*
 * First tutorial step, active in galaxy_map. It shows two confirmation popups, then a pointer to
 * the standard system object while only GoToRockGalaxy is allowed, and after that it ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WelcomeTS : TutorialStep
{
    public WelcomeTS() : base(ETutorialStep.Welcome, "galaxy_map") {
    }

    /// <summary>
    /// Each stage yields at most one element and sets the condition that advances to the next; any
    /// Progress above 2 marks the end of the step.
    /// </summary>
    protected override IEnumerable<ITutorialElement> UpdateProgress() {
        switch (Progress) {
            case 0:
                ResetGameActions();
                // Outside galaxy_map nothing is shown, but the condition is still set.
                if (IsScene("galaxy_map"))
                    yield return TutorialMessageFactory.CreateInstance(TutorialManager.Instance.MessageBoxLowerFill, Vector2.zero, "TutorialText02", "TutorialConfirmationButton", EPopupPin.Bottom, 0);
                SetCondition(new TutorialStepCondition(EGameAction.TutorialButtonPressed));
                break;
                
            case 1:
                ResetGameActions();
                if (IsScene("galaxy_map"))
                    yield return TutorialMessageFactory.CreateInstance(TutorialManager.Instance.MessageBoxLowerFill, Vector2.zero, "TutorialText03", "TutorialConfirmationButton", EPopupPin.Bottom, 0);
                SetCondition(new TutorialStepCondition(EGameAction.TutorialButtonPressed));
                break;

            case 2:
                ResetAndEnableGameAction(EGameAction.GoToRockGalaxy);
                if (IsScene("galaxy_map")) {
                    // The pointer does not loop, runs at speed 1 with no delay, and stays visible
                    // when touched.
                    yield return TutorialPointerFactory.CreateInstance(ETutorialPointerDirection.Up, new List<Transform>() { GameObject.Find("standard_system_main_object").transform }, false, 1f, 0, false);
                }
                SetCondition(new TutorialStepCondition(EGameAction.GoToRockGalaxy));
                break;

            default:
                HasReachedEndOfStep=true;
                break;

        }
        yield break;
    }
}
