/*
 * Shows cur out of max by sliding the bar image left by the unfilled share of its width. With
 * width 200, cur 30 and max 120, the ratio is 0.25 and x is -150. A max of 0 empties the bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResourceProgressBar : MonoBehaviour 
{
    public Image ProgressBar;
    public Text Stats;

    public void RefreshBar(int cur, int max)
    {
        float ratio = Mathf.Clamp01(cur / (float)max);

        if(max == 0)
            ratio = 0;
            
        RectTransform rect = ProgressBar.GetComponent<RectTransform>();
        Vector3 targetPos = ProgressBar.transform.localPosition;
        targetPos.x = rect.rect.width * (1 - ratio) * -1;    

        ProgressBar.transform.localPosition = targetPos;
        Stats.text = string.Format("{0}/{1}",cur,max);
    }
}
