/*
 * Base for reward popups. It replaces Window's slide animation with a fade plus a scale-up from
 * 0.3, and plays the feature-unlocked sound once the show finishes. Closing by tap or back button
 * hides the top window and reports ExecuteUnlock to the tutorial.
 */
using UnityEngine;

public class RewardBaseWindow : Window 
{
	const float startScale = 0.3f;
	const float tweenTime = 0.4f;

	CanvasGroup Group;

	public RewardBaseWindow()
	{

	}

	/// <summary>
	/// Sets the small starting scale and zero alpha, and caches the CanvasGroup that UpdateAlpha
	/// writes, so the alpha tweens need this to have run.
	/// </summary>
	public virtual void Initialize()
	{
		transform.localScale = new Vector3(startScale, startScale, startScale);		
		Group = GetComponent<CanvasGroup>();
		Group.alpha = 0f;
	}

	/// <summary>
	/// Does not call base.Show, so Window's CanvasGroup raycast and interactable toggles are
	/// skipped; only OnShow's flag is set.
	/// </summary>
	public override void Show()
	{		
		transform.localPosition = new Vector3(0f, 100f, 0f);

		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.2f, "easeType", iTween.EaseType.linear, "onupdate", "UpdateAlpha"));

		// The callback sits on the 0.4 s scale tween, not the 0.2 s fade, so OnShowComplete fires
		// after the longer one.
		iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", tweenTime, "easeType", iTween.EaseType.easeOutCirc, "onComplete", "OnShowComplete"));

		OnShow();
	}

	public override void Hide()
	{
		iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", 0.2f, "easeType", iTween.EaseType.linear, "onupdate", "UpdateAlpha"));

		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(startScale, startScale, startScale), "time", tweenTime, "easeType", iTween.EaseType.easeInSine, "onComplete", "OnHideComplete"));

		OnHide();
	}

	protected override void OnShowComplete()
	{
		base.OnShowComplete();

		SFXManager.Instance.PlaySound(SFXManager.Instance.FeatureUnlockedSFX, 1f);
	}

	public override void OnBackButtonPressed()
	{
		base.OnBackButtonPressed();

		WindowManager.Instance.HideActiveWindow();

	    TutorialManager.Instance.TryExecuteGameAction(EGameAction.ExecuteUnlock);
	}

	public void OnTapped()
	{
		WindowManager.Instance.HideActiveWindow();
		TutorialManager.Instance.TryExecuteGameAction(EGameAction.ExecuteUnlock);
	}

	void UpdateAlpha(float value)
	{
		Group.alpha = value;
	}
}
