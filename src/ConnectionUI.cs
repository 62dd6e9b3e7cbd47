/*
 * Fakes a transfer on a sliding panel. Once the slide-in finishes, Update advances progress, fills
 * the bar and rewrites the localized status with the percentage, then asks the PanelNavigator to
 * show panel 2. Hiding stops the transfer at once, and the end of the slide-out resets progress to
 * 0.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ConnectionUI : BasePanel
{
    public Text StatusText;
    public TransferProgressBar Bar;

    private bool transferStarted;
    private float progress;
    private LocalizedString transferText;

    protected override void OnShow()
    {
        base.OnShow();
        transferText = (LocalizedString)"Department03Transferring";
        refreshStatusText(0);
    }

    protected override void OnShowComplete()
    {
        base.OnShowComplete();

        // start transfer
        Bar.Init();
        this.transferStarted = true;
    }

    protected override void OnHide()
    {
        base.OnHide();

        this.transferStarted = false;
    }

    protected override void OnHideComplete()
    {
        base.OnHideComplete();

        this.progress = 0;
        this.Bar.SetProgress(progress);
    }

    public void Update()
    {
        if (this.transferStarted)
        {
            // Adding half the frame time each frame makes progress reach 1 after about two
            // seconds, whatever the frame rate.
            this.progress += Time.deltaTime / 2.0f;
            this.progress = Mathf.Clamp01(progress);

            this.Bar.SetProgress(progress);

            // The cast truncates, so progress 0.379 shows as 37, and 100 appears only once
            // progress is clamped to 1.
            refreshStatusText((int)(this.progress * 100));

            if (this.progress >= 1.0f)
            {
                this.transferStarted = false;

                FindObjectOfType<PanelNavigator>().UpdatePanel(2);
            }
        }
    }

    private void refreshStatusText(int value)
    {
        string text = transferText.Text;
        text = text.Replace("[VAR_TRANSFERRING]", value+"%");
        StatusText.text = text;
    }
}
