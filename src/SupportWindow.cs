/*
 * Support menu with close, FAQ and report buttons. The report button opens the URL from the
 * localized OptionsSupportLink string.
 */
using UnityEngine;
using UnityEngine.UI;

public class SupportWindow : Window
{
	private LocalizedString supportURL;

	public SupportWindow()
	{

	}

	protected override void OnShow ()
	{
		base.OnShow ();
		
		// Assigned on each show, so OnReportButtonPressed depends on OnShow having run before it.
		supportURL = (LocalizedString)"OptionsSupportLink";	
	}

	public override void OnBackButtonPressed()
	{
		base.OnBackButtonPressed();

		WindowManager.Instance.HideActiveWindow();
	}

	public void OnCloseButtonPressed ()
	{
		WindowManager.Instance.HideActiveWindow();
	}

	public void OnFaqButtonPressed ()
	{
		WindowManager.Instance.ShowWindow<FaqWindow>();
	}

	public void OnReportButtonPressed ()
	{
		Application.OpenURL(supportURL.Text);
	}
}
