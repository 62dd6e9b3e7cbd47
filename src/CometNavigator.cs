/*
 * Waits two seconds after Start, then asks the scene's CameraHandler to try starting the game.
 */
using System.Collections;
using UnityEngine;

public class CometNavigator : MonoBehaviour
{
	void Start()
	{
		StartCoroutine(StartLevel(2.0f));
	}

	IEnumerator StartLevel(float duration)
	{
		yield return new WaitForSeconds(duration);

		GameObject.FindObjectOfType<CameraHandler>().TryStartGame();

		yield break;
	}
}
