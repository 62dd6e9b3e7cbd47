/*
 * Holds a button handler whose OnButtonPressed body is empty.
 */
using UnityEngine;

public class TutorialPopupButton : MonoBehaviour
{
	public void OnButtonPressed() {
	}
}
