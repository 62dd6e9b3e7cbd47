/*
 * Base class for tutorial steps: a subclass yields the elements for each Progress value and sets
 * that stage's condition and allowed game actions. Update either jumps to a given progress or
 * advances by one when a tested condition matches in the step's scene, and both overloads store
 * the new elements. SaveProgress writes the step and progress to TutorialData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TutorialStep
{
    
    public ETutorialStep Step {
        get;
        protected set;
    }

    public int Progress {
        get;
        protected set;
    }

    public List<EGameAction> EnabledGameActions {
        get;
        protected set;
    }

    public List<ITutorialElement> Elements {
        get;
        protected set;
    }

    public bool HasReachedEndOfStep {
        get;
        protected set;
    }

    public string ActiveInScene {
        get;
        protected set;
    }

    private TutorialStepCondition Condition {
        get;
        set;
    }

    public TutorialStep(ETutorialStep step, string activeInScene) {
        Step=step;
        ActiveInScene=activeInScene;
    }


    /// <summary>
    /// Sets Progress without checking the scene or any condition.
    /// </summary>
    public bool Update(int newProgress=0) {
        Progress=newProgress;
        var elements=UpdateProgress();
        // ToList runs the subclass iterator at once, so SetCondition and game-action changes
        // inside it take effect now rather than on some later enumeration.
        Elements=elements!=null ? elements.ToList() : new List<ITutorialElement>();
        return true;
    }
    protected void SaveProgress() {
        TutorialData.Instance.CurrentStep=Step;
        TutorialData.Instance.CurrentProgress=Progress;
        TutorialData.Save(TutorialData.Instance);
    }

    public bool Update(TutorialStepCondition testCondition) {
        if (IsScene(ActiveInScene)) {
            // With no condition set, any call made in the right scene advances Progress.
            if (Condition==null || Condition.ConditionIsMet(testCondition)) {
                Progress+=1;
                var elements=UpdateProgress();
                Elements=elements!=null ? elements.ToList() : new List<ITutorialElement>();
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Returning null leaves Elements as an empty list.
    /// </summary>
    protected virtual IEnumerable<ITutorialElement> UpdateProgress() {
        return null;
    }

    protected void SetCondition(TutorialStepCondition condition) {
        Condition=condition;
    }

    protected bool IsScene(params string[] sceneNames) {
        foreach (string sceneName in sceneNames)
            if (Application.loadedLevelName==sceneName)
                return true;
        return false;
    }

    /// <summary>
    /// Adds only actions not already present, creating the list on first use.
    /// </summary>
    protected void AddGameAction(params EGameAction[] gameActions) {
        if (EnabledGameActions==null) 
            EnabledGameActions=new List<EGameAction>();
        foreach (EGameAction gameAction in gameActions)
            if (!EnabledGameActions.Contains(gameAction))
                EnabledGameActions.Add(gameAction);
    }
    protected void RemoveGameAction(params EGameAction[] gameActions) {
        if (EnabledGameActions==null) 
            EnabledGameActions=new List<EGameAction>();
        foreach (EGameAction gameAction in gameActions)
            if (EnabledGameActions.Contains(gameAction))
                EnabledGameActions.Remove(gameAction);
    }

    /// <summary>
    /// Replaces the whole list, dropping any earlier actions.
    /// </summary>
    protected void ResetAndEnableGameAction(params EGameAction[] gameActions) {
        EnabledGameActions=gameActions.ToList();
    }
    
    protected void ResetGameActions() {
        EnabledGameActions=new List<EGameAction>();
    }
    
}
