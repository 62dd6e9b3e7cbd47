/*
 * Fades a full-screen vignette texture in and out by drawing it in OnGUI with an alpha that
 * coroutines set. Flash runs one sine pulse over a given duration, while FlashSin pulses between
 * half and full strength until StopFlashSin is called. Both share the time and visibility fields
 * and the most recently awakened Instance.
 */
using System;
using System.Collections;
using UnityEngine;

public class FlashPostEffect : MonoBehaviour
{
	public Texture2D screenFlashVignette;

	float visibility;

	bool stopFlashSin;

	float time;

	Coroutine flash;

	[Range(0, 1)]
	public float Intensity = 0.35f;

	public static FlashPostEffect Instance { get; private set; }

	public bool IsFlashing { get; private set; }

	void Awake()
	{
		Instance = this;
	}

	public void Flash(float duration)
	{
		IsFlashing = true;
		time = 0;
		// A flash still running is stopped, so only one coroutine advances the shared timer.
		if (flash != null) StopCoroutine(flash);
		flash = StartCoroutine(ExecuteFlash(duration));
	}

	public void FlashSin()
	{
		IsFlashing = true;
		time = 0;
		stopFlashSin = false;
		StartCoroutine(ExecuteFlashSin());
	}

	IEnumerator ExecuteFlash(float duration)
	{
		while(time < duration)
		{
			time += Time.deltaTime;

			// sin(t / d · π) rises from 0 to 1 at half the duration and returns to 0; with
			// duration 1, t = 0.25 gives about 0.71.
			visibility = Mathf.Sin(time / duration * Mathf.PI);

			yield return new WaitForSeconds(Time.deltaTime);
		}

		visibility = 0;
		IsFlashing = false;
	}

	IEnumerator ExecuteFlashSin()
	{
		while(!stopFlashSin)
		{
			time += Time.deltaTime;

			// sin(3πt) has a period of 2/3 s, and the Lerp maps its -1 to 1 swing onto 0.5 to 1.
			visibility = Mathf.Lerp(0.5f, 1, (Mathf.Sin(time * Mathf.PI * 3) + 1) / 2);

			yield return new WaitForSeconds(Time.deltaTime);
		}

		stopFlashSin = false;
		visibility = 0;
		IsFlashing = false;
	}

	public void StopFlashSin()
	{
		stopFlashSin = true;
	}

	void OnGUI()
	{
		GUI.color = new Color(1, 1, 1, visibility);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), screenFlashVignette);
	}
}
