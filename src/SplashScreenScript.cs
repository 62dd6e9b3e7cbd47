/*
 * Runs the start screen: it loads the next scene in the background with activation held back,
 * plays the intro movie and fades the artwork in over 1.5 seconds. It then offers the legal terms
 * window and a blinking tap prompt. A tap above the bottom 5% of the screen, once the load is
 * ready, hands the held load to SceneTransition, which activates it at the end of its fade.
 */
using UnityEngine;
using System.Collections;

public class SplashScreenScript : MonoBehaviour {

	const float fadeInTime = 1.5f;
	public UnityEngine.UI.Image AsteroidMinerKayArt;
	public Transform TapTopStartPanel;
	public LocalizedText TapToStartText;
	public LocalizedString privacyURL;
	private float blinkTimer = 0;
	private float time;
	private AsyncOperation async;
	void Start () {
		PlayerStats.Instance.IncreaseGameLaunchCount();
		LocalizationManager.Initialize();
		StartCoroutine(LoadSceneAsync());
		privacyURL = (LocalizedString)"TutorialText01Link";
		Handheld.PlayFullScreenMovie("IntroVideo.mp4", Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFill);
    }

	void Update() {
		if (time < fadeInTime) {
			// Sine easing: at half the time the alpha is sin 45° ≈ 0.71.
			float progressAlpha = Mathf.Clamp01(Mathf.Sin(time / fadeInTime * Mathf.PI / 2));
			AsteroidMinerKayArt.color = new Color(progressAlpha, progressAlpha, progressAlpha, progressAlpha);
			time += Time.deltaTime;
			if (time >= fadeInTime) {
				TapTopStartPanel.gameObject.SetActive(true);
				if (!PlayerStats.Instance.HasAcceptedLegalTerms)
					WindowManager.Instance.ShowWindow<LegalTerms>();
			}
		} else if (async.progress >= 0.9f) {
			if (WindowManager.Instance.HasActiveWindow) {
				TapToStartText.color = new Color(1, 1, 1, 0);
			} else {
				blinkTimer += Time.deltaTime;
				// The prompt's alpha repeats every π / 1.5 ≈ 2.1 seconds.
				TapToStartText.color = new Color(1, 1, 1, Mathf.Abs(Mathf.Sin(blinkTimer * fadeInTime)));
				if (InputHandler.InputState == EInputState.BeginTouch) {
					if (InputHandler.LastTouchPosition.y > Screen.height * 0.05f )
						LoadScene();
				}
			}
		}
	}

	IEnumerator LoadSceneAsync() {
		async = Application.LoadLevelAsync("galaxy_map");
		async.allowSceneActivation = false;
		yield return async;
    }

	void LoadScene() {
		if (SceneTransition.Instance != null) {
			SceneTransition.Instance.StartFade(async);
			ItemConfigIO.LoadData();
			ResearchConfigIO.LoadData();
		} else {
			async.allowSceneActivation = true;
		}
	}
	
	public void OpenPrivacyURL() {
		Application.OpenURL(privacyURL.Text);
	}
}
