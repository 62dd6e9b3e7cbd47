/*
 * Clones a TutorialPopup prefab at a location, parents it under the tutorial manager's Parent, and
 * sets its localization keys, pin and delay before returning it.
 */
using UnityEngine;

public class TutorialMessageFactory
{
	public static ITutorialElement CreateInstance(Transform textbox, Vector2 location, string description, string buttonText, EPopupPin popupPin, float wait=0f) {
		Transform textboxClone=(Transform) MonoBehaviour.Instantiate(textbox, location, Quaternion.identity);
		// Passing false keeps local values, so location ends up relative to the new parent.
		textboxClone.SetParent(TutorialManager.Instance.Parent, false);
		TutorialPopup popup=textboxClone.GetComponent<TutorialPopup>();
		popup.Title=description;
		popup.Text=buttonText;
		popup.PopupPin=popupPin;
		popup.Wait=wait;
		return popup;
	}
}
