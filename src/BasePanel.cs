/*
 * Slides a UI panel vertically with iTween. Show activates it and eases it up to y 0 after a 0.6 s
 * delay. Hide eases it down by its scaled height and deactivates it once that tween completes.
 * OnShow and OnHide run as the slide starts, and the completion hooks run when it ends.
 */
using UnityEngine;

public class BasePanel : MonoBehaviour
{
    private float height;
    private float scaleFactor;

    public virtual void Awake()
    {
        height = GetComponent<RectTransform>().rect.height;
        scaleFactor = FindObjectOfType<Canvas>().scaleFactor;
    }

    public void Show()
    {
        gameObject.SetActive(true);

        iTween.Stop(gameObject);
        iTween.MoveTo(gameObject, iTween.Hash(
            "y",            0,
            "time",         0.8f,
            "easeType",     iTween.EaseType.easeOutCubic,
            "delay",        0.6,
            "oncomplete",   "OnShowComplete"
            ));

        OnShow();
    }

    public void Hide()
    {
        iTween.Stop(gameObject);
        iTween.MoveTo(gameObject, iTween.Hash(
            "y",            -height * scaleFactor,
            "time",         0.8f,
            "easeType",     iTween.EaseType.easeOutCubic,
            "oncomplete",   "OnHideComplete"
            ));

        OnHide();
    }

    protected virtual void OnShowComplete()
    {   }

    protected virtual void OnHideComplete()
    {
        gameObject.SetActive(false);
    }

    protected virtual void OnShow()
    {   }

    protected virtual void OnHide()
    {   }
}
