/*
 * A floating UI message that rises and fades over about one second, then destroys itself;
 * Initialize sets its text, an optional color and an optional icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup : MonoBehaviour 
{

	void Start () 
	{
        transform.parent = GameObject.Find("Canvas").transform;
	}

    public void Initialize(Sprite sprite, string text)
    {
        // The text sits under the first child and the icon directly under this object; a null
        // sprite keeps the prefab's icon.
        transform.GetChild(0).FindChild("PopupText").GetComponent<Text>().text = text;

        if (sprite != null)
        {
            transform.FindChild("PopupIcon").GetComponent<Image>().sprite = sprite;
        }
    }

    public void Initialize(Sprite sprite, string text, Color textColor)
    {
        transform.GetChild(0).FindChild("PopupText").GetComponent<Text>().text = text;
        transform.GetChild(0).FindChild("PopupText").GetComponent<Text>().color = textColor;

        if (sprite != null)
        {
            transform.FindChild("PopupIcon").GetComponent<Image>().sprite = sprite;
        }
    }

    void Update()
    {
        // Popup nach oben verschieben und langsam ausblenden.
        GetComponent<CanvasGroup>().alpha -= Time.deltaTime;
        // Each frame it moves up by 15 × alpha, so it slows as it fades: 15 at full alpha, 7.5 at
        // half.
        GetComponent<RectTransform>().Translate(Vector2.up * GetComponent<CanvasGroup>().alpha * 15.0f);

        if (GetComponent<CanvasGroup>().alpha <= 0)
        {
            Destroy(transform.gameObject);
        }
    }
}
