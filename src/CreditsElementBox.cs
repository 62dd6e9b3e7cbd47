/*
 * Builds the credits list and scrolls it upward in a loop. FillBox clones the matching template
 * for each element under this layout group. Update waits for a frame where the layout reports a
 * nonzero preferred height, sizes itself to it and parks below the parent. Once TweenStarted is
 * set it moves up SPEED units a second and wraps back below the parent after all the content has
 * passed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CreditsElementBox : VerticalLayoutGroup
{
    /// <summary>
    /// Scroll speed in local units per second.
    /// </summary>
    const int SPEED = 100;

    public Text Category;
    public Text Headline;
    public Text Body;
    public Image Logo;

    public bool TweenStarted { get; set; }

    bool sizeCalculated;
    float contentHeight;

    public void FillBox(List<CreditsElement> elements)
    {
        TweenStarted = false;
        foreach (var element in elements)
        {
            GameObject obj = null;
            if (element.Type == CreditsElement.ECreditsElementType.Category)
                obj = Instantiate(Category.gameObject);
            else if (element.Type == CreditsElement.ECreditsElementType.Headline)
                obj = Instantiate(Headline.gameObject);
            else if (element.Type == CreditsElement.ECreditsElementType.Body)
                obj = Instantiate(Body.gameObject);
            else if (element.Type == CreditsElement.ECreditsElementType.Image)
                obj = Instantiate(Logo.gameObject);
            obj.transform.SetParent(transform, false);
            // Image clones keep their template graphic, so an image element's content is not used.
            if (element.Type != CreditsElement.ECreditsElementType.Image)
                obj.GetComponent<Text>().text = element.Content;
        }
    }

    public void Update()
    {
        if (!sizeCalculated)
        {
            // Axis 1 is vertical. The height stays 0 until the layout has computed it, so this is
            // tried again each frame.
            contentHeight = GetTotalPreferredSize(1);
            if (contentHeight != 0)
            {
                sizeCalculated = true;
                var size = GetComponent<RectTransform>().sizeDelta;
                size.y = contentHeight;
                GetComponent<RectTransform>().sizeDelta = size;
                transform.localPosition = new Vector3(0, -transform.parent.GetComponent<RectTransform>().sizeDelta.y, 0);
            }
        }
        else if (TweenStarted)
        {
            var pos = transform.localPosition;
            pos.y += Time.deltaTime * SPEED;
            // With content 2000 high and a parent 800 high, the box starts at -800 and wraps back
            // to -800 once y passes 2000.
            if (pos.y > contentHeight)
                pos.y = -transform.parent.GetComponent<RectTransform>().sizeDelta.y;
            transform.localPosition = pos;
        }
    }
}
