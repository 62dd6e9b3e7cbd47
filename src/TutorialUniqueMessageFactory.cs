/*
 * Works like the message factory but for TutorialUniquePopup, with no default wait: it clones the
 * prefab at location under the manager's Parent and sets its keys, pin and delay.
 */
using UnityEngine;

public class TutorialUniqueMessageFactory
{
	public static ITutorialElement CreateInstance(Transform textbox, Vector2 location, string description, string buttonText, EPopupPin popupPin, float wait) {
		Transform textboxClone=(Transform) MonoBehaviour.Instantiate(textbox, location, Quaternion.identity);
		textboxClone.SetParent(TutorialManager.Instance.Parent, false);
		TutorialUniquePopup popup=textboxClone.GetComponent<TutorialUniquePopup>();
		popup.Title=description;
		popup.Text=buttonText;
		popup.PopupPin=popupPin;
		popup.Wait=wait;
		return popup;
	}
}
