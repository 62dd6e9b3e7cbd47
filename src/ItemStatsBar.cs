/*
 * Draws a stat as two horizontally scaled bars and a bonus label. The stat bar spans (value - min)
 * / (max - min), and the bonus bar spans the same plus the bonus.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemStatsBar : MonoBehaviour
{
    public Text propertyLabel;
    public RectTransform statsBar;
    public RectTransform bonusBar;

    public void ShowValue(float value, float bonus, float min, float max, bool bonusTextAsPercentage)
    {
        propertyLabel.supportRichText = true;

        // The label shows the bonus, and stays empty without one.
        string bonusText = "";
        if (bonus != 0)
        {
            bonusText += bonus < 0 ? "-" : "+";

            if (bonusTextAsPercentage == false)
                bonusText += Mathf.Abs(bonus);
            else
                bonusText += Mathf.Abs(Mathf.Round(bonus / (max - min) * 100)) + "%";
        }
        propertyLabel.text = bonusText;
        float statsScale = (value - min) / (max - min);
        statsBar.localScale = new Vector3(Mathf.Abs(statsScale), 1, 1);

        float bonusScale = bonus != 0 ? (value - min + bonus) / (max - min) : 0;
        bonusBar.localScale = new Vector3(Mathf.Abs(bonusScale), 1, 1);
    }
}
