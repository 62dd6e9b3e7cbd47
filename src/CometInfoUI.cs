/*
 * Places a screen-space label on the comet showing the time to the next comet and the stored top
 * score. It also swaps the comet between its enabled and disabled objects, depending on whether
 * the current comet ID was already played. Text and state refresh once a second, while the
 * position follows the comet every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class CometInfoUI : MonoBehaviour
{
    public float yOffset;
    public GameObject cometEnabledTransform;
    public GameObject cometDisabledTransform;

    Text text;
    /// <summary>
    /// Read once in Start, so a new top score shows only after this component is created again.
    /// </summary>
    int highscore;
    float timer;
    Collider cometCollider;

    public void Start()
    {
        text = GetComponent<Text>();
        highscore = PlayerStats.Instance.CometTopScore;
        // Start has already drawn once, so the first timed refresh comes one second later.
        timer = 1;
        cometCollider = cometEnabledTransform.GetComponent<Collider>();
        UpdateComet();
    }

    public void Update()
    {
        timer -= Time.deltaTime;
        if (timer < 0)
        {
            // Adding one instead of resetting keeps the overshoot, so refreshes stay one second
            // apart.
            timer++;
            UpdateComet();
        }

        Vector3 pos = Camera.main.WorldToScreenPoint(cometCollider.transform.position);
        transform.position = pos;

        // The offset is applied in local space after the screen placement, which moves the label
        // yOffset below the comet.
        Vector3 localPos = transform.localPosition;
        localPos.y -= yOffset;
        transform.localPosition = localPos;
    }

    void UpdateComet()
    {
        var diff = CometCalculator.TimeToNextComet();
        text.text = string.Format("{0}:{1}:{2}", diff.Hours.ToString("D2"), diff.Minutes.ToString("D2"), diff.Seconds.ToString("D2"))
                    + "\n" + LocalizationManager.GetLocalizedText("GalaxyCometScore", ELanguage.Auto) + ": " + highscore;

        // The comet was already played, so its collider is turned off and raycasts can no longer
        // hit it.
        if (PlayerStats.Instance.LastPlayedCometID == CometCalculator.GetCurrentCometID())
        {
            cometCollider.enabled = false;
            cometEnabledTransform.SetActive(false);
            cometDisabledTransform.SetActive(true);
        }
        else
        {
            cometCollider.enabled = true;
            cometEnabledTransform.SetActive(true);
            cometDisabledTransform.SetActive(false);
        }
    }
}
