/*
 * Forwards a back-button press to the game manager's GoBack call.
 */
using UnityEngine;

public class BackButton : MonoBehaviour {

	public void BackButtonPressed() {
		GameManager.Instance.GoBack();
	}
}
