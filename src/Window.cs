/*
 * Base class for stacked UI windows, animated with iTween. Showing fades and scales the window in
 * while it slides up to centre from a seventh of the canvas height below. Hiding runs the same
 * motion in reverse. Show and Hide run the full path: the OnShow/OnHide flags, the completion
 * callbacks, and CanvasGroup input switched on or off. Maximize and Minimize do the same motion
 * for a window being covered or uncovered by another. Once the hide ends, OnHideComplete raises
 * OnHideEvent, which WindowManager uses to destroy the window.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class Window : MonoBehaviour
{
	public delegate void HideComplete(Window window);
	
	const float startScale = 0.94f;
	const float tweenTime = 0.25f;

	CanvasGroup group;
	/// <summary>
	/// Set in AnimateShow from the canvas height and reused by AnimateHide as the slide-out target.
	/// Example: a 700 px tall canvas gives -100.
	/// </summary>
	float startY;

	HideComplete dm;

	public event HideComplete OnHideEvent
	{
		add
		{
			dm += value;
		}
		remove
		{
			dm -= value;
		}
	}

	/// <summary>
	/// True from OnShow until OnShowComplete; WindowManager ignores Escape while this or IsClosing
	/// is set.
	/// </summary>
	public bool IsShowing { get; private set; }

	public bool IsClosing { get; private set; }

	protected virtual void OnShow()
	{
		IsShowing = true;
	}

	protected virtual void OnShowComplete()
	{
		IsShowing = false;
	}
	
	protected virtual void OnHide()
	{
		IsClosing = true;
	}

	protected virtual void OnHideComplete()
	{
		IsClosing = false;

		if(dm != null)
			dm(this);
	}

	/// <summary>
	/// callOnComplete is false when a covered window is restored after its show had finished, so
	/// OnShowComplete fires once per Show.
	/// </summary>
	void AnimateShow(bool callOnComplete)
	{
		// Cached here for Show and Maximize, which touch group right after this call; Minimize
		// fetches it itself because it may run before any show.
		group = GetComponent<CanvasGroup>();

		Canvas canvas = GameObject.Find("Canvas").GetComponent<Canvas>();

		startY = -(canvas.pixelRect.height / 7f);

		transform.localPosition = new Vector3(0f, startY, 0f);
		UpdateAlpha(0f);		
		transform.localScale = new Vector3(startScale, startScale, startScale);		

		// Stops every tween on this object first, so a show that cuts into a running hide, or the
		// reverse, does not run against it.
		iTween.Stop(gameObject);

		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", tweenTime, "easeType", iTween.EaseType.linear, "onupdate", "UpdateAlpha"));

		iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", tweenTime, "easeType", iTween.EaseType.linear));

		Hashtable hash = iTween.Hash("y", 0, "islocal", true,  "time", tweenTime, "easeType", iTween.EaseType.easeOutQuad);

		// Only the move tween carries the callback, so completion fires once, after tweenTime.
		if(callOnComplete)
			hash.Add("oncomplete", "OnShowComplete");

		iTween.MoveTo(gameObject, hash);
	}

	void AnimateHide(bool callOnComplete)
	{
		iTween.Stop(gameObject);

		iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", tweenTime, "easeType", iTween.EaseType.linear, "onupdate", "UpdateAlpha"));

		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(startScale, startScale, startScale), "time", tweenTime, "easeType", iTween.EaseType.linear));

		Hashtable hash = iTween.Hash("y", startY, "islocal", true, "time", tweenTime, "easeType", iTween.EaseType.easeInQuad);

		if(callOnComplete)
			hash.Add("oncomplete", "OnHideComplete");

		iTween.MoveTo(gameObject, hash);
	}

	public virtual void Show()
	{
		AnimateShow(true);

		OnShow();

		group.blocksRaycasts = true;
		group.interactable = true;
	}

	public virtual void Hide()
	{
		AnimateHide(true);

		OnHide();
		
		group.blocksRaycasts = false;
		group.interactable = false;
	}

	/// <summary>
	/// Restores a window that another one covered; the show callbacks run only if it was covered
	/// before its show had finished.
	/// </summary>
	public void Maximize()
	{
		AnimateShow(IsShowing);

		group.blocksRaycasts = true;
		group.interactable = true;
	}

	/// <summary>
	/// Skips OnHide and OnHideComplete, so IsClosing stays false and OnHideEvent never fires. The
	/// window is only faded out, not destroyed.
	/// </summary>
	public void Minimize()
	{
		group = GetComponent<CanvasGroup>();
		AnimateHide(false);

		group.blocksRaycasts = false;
		group.interactable = false;
	}

	void UpdateAlpha(float value)
	{
		group.alpha = value;
	}

	public virtual void OnBackButtonPressed()
	{
	}

	public void OnDestroy()
	{
		if(dm != null)	
			dm = null;
	}
}
