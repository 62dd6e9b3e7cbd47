/*
 * Opens the game's standard dialogs from localization keys. Each public method passes a fixed set
 * of title, body and button keys to one of two helpers. CreateMessage builds a dialog with OK and
 * cancel buttons, and CreateAccept builds one with only OK. Every button first hides the top
 * window and then runs the caller's optional action. No dialog opens while a scene fade-out is
 * running.
 */
using UnityEngine;
using UnityEngine.Events;

public class WindowFactory
{
	public WindowFactory()
	{
	}

	public static void ShowLeaveMessage(UnityAction onPressedOk = null, UnityAction onPressedCancel = null)
	{
		CreateMessage("AttentionPanelHeadline", "AttentionPanelDescription",
        "AttentionPanelAccept", "AttentionPanelDeny", onPressedOk, onPressedCancel);
	}

	/// <summary>
	/// The three rating dialogs differ only in their headline and description keys; all use
	/// RatingPanelConfirm and RatingPanelDeny for the buttons.
	/// </summary>
	public static void ShowLikeGameMessage(UnityAction onPressedOk = null, UnityAction onPressedCancel = null)
	{
		CreateMessage("RatingPanelLikeHeadline", "RatingPanelLikeDescription",
        "RatingPanelConfirm", "RatingPanelDeny", onPressedOk, onPressedCancel);
	}

	public static void ShowRateMessage(UnityAction onPressedOk = null, UnityAction onPressedCancel = null)
	{
		CreateMessage("RatingPanelReviewHeadline", "RatingPanelReviewDescription",
        "RatingPanelConfirm", "RatingPanelDeny", onPressedOk, onPressedCancel);
	}

	public static void ShowAskForFeedbackMessage(UnityAction onPressedOk = null, UnityAction onPressedCancel = null)
	{
		CreateMessage("RatingPanelDenyHeadline", "RatingPanelDenyDescription",
        "RatingPanelConfirm", "RatingPanelDeny", onPressedOk, onPressedCancel);
	}

	public static void ShowNoHDGame(UnityAction onPressedOk = null)
	{
		CreateAccept("NoAnnoPanelHeadline", "NoAnnoPanelDescription", "NoAnnoPanelContinue", onPressedOk);
	}

	public static void ShowNoConnection(UnityAction onPressedOk = null)
	{
		CreateAccept("NoConnectionPanelHeadline", "NoConnectionPanelDescription", "NoConnectionPanelContinue", onPressedOk);
	}

	private static void CreateMessage(string title, string content, string okText, string cancelText, UnityAction onPressedOk = null, UnityAction onPressedCancel = null)
	{
        // ShowWindow returns null during a fade-out, so returning here stops the setup below from
        // running on a null window.
        if (SceneTransition.Instance.IsFadingOut) return;

		DialogWindow window = WindowManager.Instance.ShowWindow<DialogWindow>();
		window.TitleText = title;
		window.ContentText = content;
		window.OkButtonText = okText;
		window.CancelButtonText = cancelText;

        // Hiding is registered ahead of any caller action, so if events run in the order added,
        // the dialog is already closing when onPressedOk runs.
        window.AddOkEvent(WindowManager.Instance.HideActiveWindow);
        window.AddCancelEvent(WindowManager.Instance.HideActiveWindow);
	
		if(onPressedOk != null)
			window.AddOkEvent(onPressedOk);

		if(onPressedCancel != null)
			window.AddCancelEvent(onPressedCancel);
	}

	private static void CreateAccept(string title, string content, string okText, UnityAction onPressedOk = null)
	{
        if (SceneTransition.Instance.IsFadingOut) return;

		AcceptWindow window = WindowManager.Instance.ShowWindow<AcceptWindow>();
		window.TitleText = title;
		window.ContentText = content;
		window.OkButtonText = okText;
		
		window.AddOkEvent(WindowManager.Instance.HideActiveWindow);
	
		if(onPressedOk != null)
			window.AddOkEvent(onPressedOk);
	}
}
