using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Progress bar of the resource transfer: fills its Image from 0 to 1.
/// </summary>
public class TransferProgressBar : MonoBehaviour
{
    public Image Fill;

    public void Init()
    {
        SetProgress(0f);
    }

    public void SetProgress(float progress)
    {
        Fill.fillAmount = Mathf.Clamp01(progress);
    }
}
