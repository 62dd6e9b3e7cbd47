/*
 * Plays one of four UI sound effects through SFXManager when the Button on this object is clicked,
 * choosing the clip by the Sound value set in the inspector. Start needs a Button component on the
 * same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSoundHandler : MonoBehaviour
{
    public enum ButtonSound
    {
        Selection,
        Cancel,
        AccessDenied,
        EnterSession
    };

    public ButtonSound Sound;

    public void Start()
    {
        GetComponent<Button>().onClick.AddListener(() => PlaySound());
    }

    /// <summary>
    /// Any Sound value other than the four listed plays nothing.
    /// </summary>
    public void PlaySound()
    {
        if (Sound == ButtonSound.Selection)
        {
            SFXManager.Instance.PlaySound(SFXManager.Instance.SelectionSFX);
        }

        if (Sound == ButtonSound.Cancel)
        {
            SFXManager.Instance.PlaySound(SFXManager.Instance.CancelSFX);
        }

        if (Sound == ButtonSound.EnterSession)
        {
            SFXManager.Instance.PlaySound(SFXManager.Instance.EnterSessionSFX);
        }

        if (Sound == ButtonSound.AccessDenied)
        {
            SFXManager.Instance.PlaySound(SFXManager.Instance.AccessDeniedSFX);
        }
    }
}
