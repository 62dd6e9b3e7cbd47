/*
 * Spawns Popup prefabs at a given position under the Canvas object and passes on the sprite, the
 * text and an optional color. Instance is set in Start, so a caller that runs before that Start
 * finds it null.
 */
using UnityEngine;

public class PopupManager : MonoBehaviour 
{
    public Transform PopupPrefab;

    public static PopupManager Instance { get; set; }

	void Start () 
	{
        Instance = this;
	}
	
    public void ShowPopup(Sprite sprite, Vector2 position, string text)
    {
        var popup = Instantiate(PopupPrefab, position, Quaternion.identity) as Transform;
        popup.SetParentUI(GameObject.Find("Canvas").transform);

        popup.GetComponent<Popup>().Initialize(sprite, text);
    }

    public void ShowPopup(Sprite sprite, Vector2 position, string text, Color textColor)
    {
        var popup = Instantiate(PopupPrefab, position, Quaternion.identity) as Transform;
        popup.SetParentUI(GameObject.Find("Canvas").transform);

        popup.GetComponent<Popup>().Initialize(sprite, text, textColor);
    }
}
