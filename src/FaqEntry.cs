/*
 * Expandable FAQ row. Init sets the question and answer text IDs, sizes the row to the question
 * plus borders and collapses the answer. The plus button toggles it: one iTween drives
 * answerScaling between 0 and 1 through UpdateScale, which grows the answer's layout height, and
 * another scales the answer vertically a moment later. Height gives the row's current combined
 * height.
 */
using UnityEngine;
using UnityEngine.UI;

public class FaqEntry : MonoBehaviour
{
    const float TWEEN_TIME = 0.3f;
    const float SCALE_DELAY = 0.06f;
    const int BORDER = 6;

    public LocalizedText Body;
    public Image HeadlineGlow;
    public Image ButtonImage;
    public Sprite ButtonImageExpand;
    public Sprite ButtonImageClose;

    private GameObject answer;
    private bool isExpanded;
    /// <summary>
    /// Question height plus a border above and below.
    /// </summary>
    private float stdHeight;
    private LayoutElement layout;
    private LocalizedText answerText;
    /// <summary>
    /// Current expansion from 0 to 1, kept so a reversed toggle continues from where the last tween
    /// stopped.
    /// </summary>
    private float answerScaling;

    public void Init(string questionID, string answerID, GameObject answer)
    {
        this.answer = answer;
        answerText = answer.GetComponentInChildren<LocalizedText>();
        layout = answer.GetComponent<LayoutElement>();

        Body.Identifier = questionID;
        answerText.Identifier = answerID;

        stdHeight = Body.preferredHeight + 2 * BORDER;
        GetComponent<LayoutElement>().preferredHeight = stdHeight;
        var pos = HeadlineGlow.transform.localPosition;
        // Puts the glow at half the row height.
        pos.y = stdHeight / 2;
        HeadlineGlow.transform.localPosition = pos;
        // Collapsed means zero y scale and zero layout height, matching answerScaling 0.
        answer.transform.localScale = new Vector3(1, 0, 1);
        layout.preferredHeight = 0;
    }

    public void OnPlusButtonPressed()
    {
        isExpanded = !isExpanded;

        if (isExpanded)
        {
            ButtonImage.sprite = ButtonImageClose;
            iTween.Stop(gameObject);
            // Stopping first cancels a running tween, and starting from answerScaling makes a
            // toggle during an animation continue smoothly.
            iTween.ValueTo(gameObject, iTween.Hash("from", answerScaling, "to", 1f, "time", TWEEN_TIME, "easeType", iTween.EaseType.easeOutSine, "onupdate", "UpdateScale"));
            iTween.Stop(answer);
            iTween.ScaleTo(answer, iTween.Hash("scale", Vector3.one, "delay", SCALE_DELAY, "time", TWEEN_TIME * 0.8f, "easeType", iTween.EaseType.easeOutSine));
        }
        else
        {
            ButtonImage.sprite = ButtonImageExpand;
            iTween.Stop(gameObject);
            iTween.ValueTo(gameObject, iTween.Hash("from", answerScaling, "to", 0f, "time", TWEEN_TIME, "easeType", iTween.EaseType.easeOutSine, "onupdate", "UpdateScale"));
            iTween.Stop(answer);
            iTween.ScaleTo(answer, iTween.Hash("scale", new Vector3(1, 0, 1), "time", TWEEN_TIME * 0.8f, "easeType", iTween.EaseType.easeOutSine));
        }
    }

    private void UpdateScale(float value)
    {
        answerScaling = value;
        // An answer 100 high with border 6 gives (100 + 24) * value, so 62 at half way.
        layout.preferredHeight = (answerText.preferredHeight + 4 * BORDER) * value;
    }

    public float Height
    {
        // With stdHeight 52 and a fully expanded answer of 124 this returns 176.
        get { return stdHeight + layout.preferredHeight; }
    }
}
