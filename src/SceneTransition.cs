/*
 * Draws a full-screen texture whose alpha rises to load a scene and falls again afterwards,
 * optionally turning and narrowing the main camera toward a point. StartFade records the target
 * scene or a held async load and sets fadeOut. OnGUI advances alpha on each GUI event and loads
 * once alpha reaches 1, and OnLevelWasLoaded resets alpha to 3 so the new scene fades in. With
 * IsEnabled false, StartFade loads at once.
 */
using UnityEngine;

public class SceneTransition : MonoBehaviour {
	public static bool IsEnabled = true;
	public static SceneTransition Instance { get; private set; }
	public Texture2D FadeTexture;
	public float FadeSpeed = 1.0f;
	public string levelName;
	
	private float alpha = 0.0f;
	private int drawDepth = -1000;
	private bool fadeOut = false;
	private bool loadLevel = true;
	private AsyncOperation level;

	public bool InProgress {
		get { return alpha > 0.0f; }
	}

	public void Start() {
		if (Instance == null)
			Instance = this;

		// alpha runs from 0 to 3, so starting at 3 makes the fade-in take 3 / FadeSpeed seconds.
		alpha = IsEnabled ? 3.0f : 0.0f;
	}

	private Quaternion DefaultRotation;
	private Quaternion ZoomRotation;

	public void StartFade(string levelName) {
		if (IsEnabled) {
			this.levelName = levelName;

			DefaultRotation = ZoomRotation = Camera.main.transform.rotation;
			fadeOut = true;
		} else {
			Application.LoadLevel(levelName);
		}
	}

	public void StartFade(string levelName, Vector3 zoomLocation) {
		if (IsEnabled) {
			this.levelName = levelName;
			
			DefaultRotation = Camera.main.transform.rotation;
			ZoomRotation = Quaternion.LookRotation(zoomLocation - Camera.main.transform.position);
			fadeOut = true;
		} else {
			Application.LoadLevel(levelName);
		}
	}
	
	public void StartFade(AsyncOperation level) {
		if (IsEnabled) {
			this.level = level;
			fadeOut = true;
		} else {
			level.allowSceneActivation = true;
		}
	}
	
	public void OnLevelWasLoaded() {
		alpha = 3.0f;
		fadeOut = false;
		loadLevel = true;
	}

	public void OnGUI() {		
		float oldAlpha = alpha;
		
		float fadeDirection = fadeOut ? 1.0f : -1.0f;
		float delta = FadeSpeed * Time.deltaTime * fadeDirection;
		
		alpha += delta;
		alpha = Mathf.Clamp(alpha, 0, 3.0f);

		if (alpha <= 0 && oldAlpha > 0) {
			if (TutorialManager.Instance != null)
				TutorialManager.Instance.ReloadCurrentStep();
		}

		if (!DefaultRotation.Equals(ZoomRotation)) {
			// Both Lerps clamp alpha to 1, so the camera reaches the zoom rotation and a 60° field
			// of view at alpha 1 and holds them above it.
			Camera.main.transform.rotation = Quaternion.Lerp(DefaultRotation, ZoomRotation, alpha);
			Camera.main.fieldOfView = Mathf.Lerp(77.0f, 60.0f, alpha);
        }
		// loadLevel lets the load fire only once per scene, until OnLevelWasLoaded sets it again.
		if (loadLevel) {
			if (fadeOut && alpha >= 1.0f) {
				if (level != null) {
					level.allowSceneActivation = true;
					level = null;
				} else {
					Application.LoadLevel(levelName);
				}
				loadLevel = false;
			}
		}

		if (alpha != 0) {
			GUI.depth = drawDepth;
            var color = GUI.color;
			GUI.color = new Color(color.r, GUI.color.g, GUI.color.b, alpha);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), FadeTexture);
		}
	}
	
	public bool IsFadingIn {
		get { return InProgress && !fadeOut; }
	}
	
	public bool IsFadingOut {
		get { return fadeOut; }
	}
}
