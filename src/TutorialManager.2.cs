using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tutorial manager.
/// Manages the entire flow of the tutorials, and provides interfaces for game components
/// </summary>
public class TutorialManager : MonoBehaviour
{
	public static TutorialManager Instance { get; private set; }

	//tutorial popup parent transform
	public Transform Parent;

	//tutorial message box objects
	public Transform MessageBoxLowerFill;
	public Transform MessageBoxLowerFillNoButton;
	public Transform MessageBoxUniqueLowerFill;
	public Transform MessageBoxUniqueLowerFillNoButton;
	public Transform MessageBoxSmall;

	//pointer object
	public Transform Pointer;

	//the current step instance
	public TutorialStep StepInstance;

	//the is enabled flag
	public Boolean IsEnabled { get; private set; }

	//the current tutorial 
	public static ETutorialStep CurrentStep = ETutorialStep.Welcome;

	//the current tutorial elements (message boxes, pointer, ...) 
	private List<ITutorialElement> Elements;
	//the current enabled game actions 
	private Dictionary<EGameAction, Boolean> EnabledGameActions;

	//at starting
	private void Start()
	{
		Instance = this;

		//load data from player prefs
		this.IsEnabled = TutorialData.Instance.IsEnabled;
		//set parent
		this.Parent = GameObject.Find("TutorialMessages").transform;

		//create disabled game action list
		this.EnabledGameActions = new Dictionary<EGameAction, Boolean>();
		// Every enum value gets a key, so the indexer lookups in TryExecuteGameAction and
		// TryExecuteBoardMove never miss.
		foreach (EGameAction action in Enum.GetValues(typeof(EGameAction)))
			this.EnabledGameActions.Add(action, false);

		//only when the current tutorial is welcome
		if (CurrentStep == ETutorialStep.Welcome)
		{
			// A static CurrentStep other than Welcome means a step is already running from an
			// earlier scene, so saved progress is not reapplied.
			this.GoToStep(TutorialData.Instance.CurrentStep, TutorialData.Instance.CurrentProgress);
		}
	}

	//reload current step
	public void ReloadCurrentStep() {
		this.GoToStep(TutorialData.Instance.CurrentStep, TutorialData.Instance.CurrentProgress);
	}

	/// <summary>
	/// goto next step
	/// </summary>
	private void Next()
	{
		if (!IsEnabled || StepInstance == null)
			return;

		if (CurrentStep != ETutorialStep.EndOfTutorial)
		{
			//go next
			++CurrentStep;
			StepInstance = TutorialStepFactory.CreateInstance(CurrentStep);
			// EndOfTutorial yields no update or action reset, so the enabled-action flags stay as
			// they were.
			if (CurrentStep == ETutorialStep.EndOfTutorial)
				return;

			//update at the first time and hide all elements and set actions if returns true 
			if (StepInstance.Update(0))
				this.HideAllElements();
			this.ResetAndEnableGameActions(StepInstance.EnabledGameActions);
		}
	}

	//goto specific step
	private void GoToStep(ETutorialStep step, Int32 progress = -1)
	{
		if (!IsEnabled)
			return;

		//go
		TutorialManager.CurrentStep = step;
		StepInstance = TutorialStepFactory.CreateInstance(TutorialManager.CurrentStep);

		if (StepInstance != null)
		{
			// The default -1 means start from the beginning with the step's normal first update.
			if (progress != -1)
			{
				//update once with given progress and hide elements
				StepInstance.Update(progress);
				this.HideAllElements();
			}
			else if (StepInstance.Update(0))
				//update at the first time and hide all elements and set actions if returns true 
				this.HideAllElements();

			if (StepInstance != null)
				this.ResetAndEnableGameActions(StepInstance.EnabledGameActions);
		}
	}

	//when failed to achieve tutorial
	public void LoseOrAbortGame()
	{
		if (!IsEnabled)
			return;

		//go back to last saved step
		this.GoToStep(TutorialData.Instance.CurrentStep, TutorialData.Instance.CurrentProgress);
	}

	//try to spawn unique event
	public Boolean TrySpawnUniqueEvent(EGameAction gameAction)
	{
		//check if already triggered
		TutorialUniqueEventData uniqueEvent = new TutorialUniqueEventData(gameAction, typeof(TutorialUniqueEvent));
		if (TutorialData.Instance.UniqueEventProgress.Exists(e => e.GameAction == gameAction && e.HasTriggered))
			return false;

		//create event
		TutorialUniqueEvent eventInstance = TutorialEventFactory.CreateInstance(uniqueEvent);
		//store it as triggered
		uniqueEvent.HasTriggered = true;
		TutorialData.Instance.UniqueEventProgress.Add(uniqueEvent);
		TutorialData.Save(TutorialData.Instance);
		return true;
	}

	//try to execute game action
	public Boolean TryExecuteGameAction(EGameAction gameAction, params object[] args)
	{
		// With the tutorial off or finished every action is allowed.
		if (!IsEnabled || TutorialData.Instance.CurrentStep == ETutorialStep.EndOfTutorial)
			return true;

		Boolean wasEnabled = EnabledGameActions[gameAction];
		if (StepInstance != null)
		{
			//not to hide elements but really update
			if (StepInstance.Update(new TutorialStepCondition(gameAction, args)))
			{
				//hide elements and goto next if returns true
				this.HideAllElements();
				if (StepInstance.HasReachedEndOfStep)
					this.Next();
			}

			if (StepInstance != null) 
				this.ResetAndEnableGameActions(StepInstance.EnabledGameActions);
		}

		// Reports whether the action was allowed before this update, so the action that completes
		// a step is judged by the step that was active.
		return wasEnabled;
	}

	//try to execute board move
	public Boolean TryExecuteBoardMove(Int32 chainLength, EBlockType chainType, Point2? startBlock = null)
	{
		if (!IsEnabled || TutorialData.Instance.CurrentStep == ETutorialStep.EndOfTutorial)
			return chainLength > 2;

		Boolean actionChanged = false;
		if (StepInstance != null)
		{
			//not to hide elements but really update
			if (StepInstance.Update(new TutorialStepCondition(chainLength, chainType, startBlock)))
			{
				//set flag that game action is changed
				actionChanged = true;
				//hide elements and goto next if returns true
				this.HideAllElements();
				if (StepInstance.HasReachedEndOfStep)
					this.Next();
			}
			this.ResetAndEnableGameActions(StepInstance.EnabledGameActions);
		}

		// A chain that advanced the tutorial is accepted even while BoardMove is disabled, which
		// is how guided moves get through.
		return actionChanged || (EnabledGameActions[EGameAction.BoardMove] && chainLength > 2);
	}

	//set and reset enabled game actions
	private void ResetAndEnableGameActions(List<EGameAction> gameActions)
	{
		//disable all first
		List<EGameAction> gameActionKeys = EnabledGameActions.Keys.ToList();
		foreach (EGameAction action in gameActionKeys)
			EnabledGameActions[action] = (gameActions == null) ? false : gameActions.Contains(action);
	}

	//show all tutorial elements
	private void ShowAllElements()
	{
		if (StepInstance != null)
		{
			this.Elements = StepInstance.Elements;
			if (Elements != null && Elements.Count > 0)
				foreach (ITutorialElement e in Elements)
					e.IsEnabled = true;
		}
	}

	//hide all tutorial elements
	private void HideAllElements()
	{
		// With no live elements this shows the step's new elements instead, so one call switches
		// between hiding and showing.
		if (Elements != null && Elements.Count > 0)
			foreach (ITutorialElement e in Elements)
				this.Hide(e);
		else
			this.ShowAllElements();
	}

	//hide tutorial element
	private void Hide(ITutorialElement element)
	{
		element.Hide();
	}

	//remove tutorial element
	public void RemoveElement(ITutorialElement element)
	{
		if (Elements.Contains(element))
		{
			Elements.Remove(element);
			// When the last element has gone, the step's next element list is shown.
			if(Elements.Count == 0)
				this.ShowAllElements();
		}
	}
}

/// <summary>
/// Describes a transform in a child in a parent
/// </summary>
public struct Child
{
	//Make Scaler static to reduce the number of 'Find' and 'GetComponent'
	private static Single Scaler;

	//Set the Parent and Index(-1 to get parent itself)
	public Child(Transform parent, Int32 index) : this()
	{
		this.Parent = parent;
		this.Index = index;
		// The canvas scale is fetched once and shared; a canvas scale factor of 0 would make this
		// lookup run again.
		if (Scaler == 0f)
			Scaler = GameObject.Find("Canvas").GetComponent<Canvas>().scaleFactor;
	}

	//get parent transform in this struct
	public Transform Parent { get; set; }
	//get index of child in parent transform
	public Int32 Index { get; set; }

	//try to get child transform
	public Transform TryGet()
	{
		if (this.Parent != null && Index >= 0 && Index < Parent.childCount)
			return Parent.GetChild(Index);

		// An index out of range or -1 falls back to the parent itself.
		return Parent;
	}

	/// <returns>Center point of a target element in this markup</returns>
	public Vector3 CenterPointOnScreen()
	{
		Transform target = this.TryGet();

		if (target != null)
			if (target.GetComponent<CanvasRenderer>() != null)
			{
				RectTransform rect = target.GetComponent<RectTransform>();
				// UI elements are already in screen space, so only the rect centre offset needs
				// scaling by the canvas factor.
				return rect.position + (Vector3)rect.rect.center * Scaler;
			}
			else
				return Camera.main.WorldToScreenPoint(target.position);
		else
			throw new NullReferenceException("[Tutorial] Source element is null!");
	}
}
