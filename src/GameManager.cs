/*
 * Holds the game's shared static state and its scene-level controls. Start publishes the instance
 * and fills the direction table. It also writes 100 to both currency values in PlayerPrefs when
 * they are missing, and deserializes the unlockable content database once. Update polls keyboard
 * keys for time scale, language, level unlock and reset, energy, unlock popups and game time, and
 * in debug builds it also reads two-finger swipes. GoBack and the GoTo methods pick the next scene
 * or pause window, and each scene change passes the tutorial gate before fading.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

public class GameManager : MonoBehaviour {
	public static GameManager Instance { get; set; }

	public static EInteractionState InteractionState { get; set; }

	public static bool ShowDeveloperInfos { get; set; }
	
	public static UnlockableContentDatabase UnlockableContentDatabase { get; private set; }
	
	public static Dictionary<EDirection, Vector2> Directions { get; private set; }

	public static bool ReceivedGesture { get; private set; }

	public static EDirection LastGesture { get; private set; }

	private void Start () {
		GameManager.Instance = this;
		GameManager.Directions = new Dictionary<EDirection, Vector2>();
		GameManager.Directions.Add(EDirection.Left, -Vector2.right);
		GameManager.Directions.Add(EDirection.Right, Vector2.right);
		GameManager.Directions.Add(EDirection.Up, Vector2.up);
		GameManager.Directions.Add(EDirection.Down, -Vector2.up);

		GameManager.LastGesture = EDirection.None;
		// Defaults are written only when a key is absent, so stored balances are not overwritten
		// here.
		if(!PlayerPrefs.HasKey("PlayerHardCurrencyValue")){
			PlayerPrefs.SetInt("PlayerHardCurrencyValue", 100);
		}
		if(!PlayerPrefs.HasKey("PlayerCreditsValue")){
			PlayerPrefs.SetInt("PlayerCreditsValue", 100);
		}

		// The database is static, so a later GameManager's Start keeps the one already loaded
		// instead of parsing the XML again.
		if (GameManager.UnlockableContentDatabase == null) {
			this.TryLoadUnlockableContent();
		}
	}
	
	void TryLoadUnlockableContent()
	{
		// Reads the XML text from a Resources asset; element and attribute names come from the
		// XmlSerializer attributes on UnlockableContentDatabase and its item classes.
		TextAsset xmlObject = Resources.Load<TextAsset>("Balancing/UnlockableContent");

		var serializer = new XmlSerializer(typeof(UnlockableContentDatabase));
		using (var reader = new StringReader(xmlObject.text)) {
			GameManager.UnlockableContentDatabase = (UnlockableContentDatabase)serializer.Deserialize(reader);
		}
	}

	void Update() {

		// Holding Space runs the game at 0.04 speed until the key is released, which restores 1.
		if(Input.GetKeyDown(KeyCode.Space)) {
		   Time.timeScale = 0.04f;
		}else if(Input.GetKeyUp(KeyCode.Space)){
		    Time.timeScale = 1.0f;
		}
		// Keypad keys 0 to 7 each select one language directly.
		if(Input.GetKeyDown(KeyCode.Keypad0))
			LocalizationManager.GlobalLanguage = ELanguage.Auto;
		if(Input.GetKeyDown(KeyCode.Keypad1))
			LocalizationManager.GlobalLanguage = ELanguage.ID;
		if(Input.GetKeyDown(KeyCode.Keypad2))
			LocalizationManager.GlobalLanguage = ELanguage.English;
		if(Input.GetKeyDown(KeyCode.Keypad3))
			LocalizationManager.GlobalLanguage = ELanguage.German;
		if(Input.GetKeyDown(KeyCode.Keypad4))
			LocalizationManager.GlobalLanguage = ELanguage.French;
		if(Input.GetKeyDown(KeyCode.Keypad5))
			LocalizationManager.GlobalLanguage = ELanguage.Polish;
		if(Input.GetKeyDown(KeyCode.Keypad6))
			LocalizationManager.GlobalLanguage = ELanguage.Russian;
		if(Input.GetKeyDown(KeyCode.Keypad7))
			LocalizationManager.GlobalLanguage = ELanguage.Spanish;

		if(Input.GetKeyDown(KeyCode.U) && !CameraHandler.Focus.Level.IsUnlocked)
			Level.Unlock(CameraHandler.Focus.LevelIndex);

		if(Input.GetKeyDown(KeyCode.R))
			Level.Reset(CameraHandler.Focus.Level);

		if(Input.GetKeyDown(KeyCode.E))
			EnergyManager.Instance.Charge(10);

		// Sets TimesPlayed to zero and runs the unlock pass for the focused level. It then spawns
		// one popup per queued reward and empties the queue, so the same rewards are not shown
		// again.
		if(Input.GetKeyDown(KeyCode.I)) {
			CameraHandler.Focus.Level.TimesPlayed = 0;
			GameManager.UnlockableContentDatabase.UpdateUnlocks(CameraHandler.Focus.Level, CameraHandler.Focus.LevelIndex);
			foreach(UnlockReward unlockedObject in GameManager.UnlockableContentDatabase.UnlocksToShow){
				UnlockRewardSpawner.SpawnUnlockRewardPopup(unlockedObject);
			}
			GameManager.UnlockableContentDatabase.UnlocksToShow.Clear();
		}

		// F1 adds 30 to the focused asteroid's game time unless its game is still in the Init
		// state.
		if(Input.GetKeyDown(KeyCode.F1) && AsteroidManager.Focus != null) {
			AsteroidBase currentAsteroid = AsteroidManager.Focus.GetComponent<AsteroidBase>();

			if(currentAsteroid.GameState != EGameState.Init) {
				currentAsteroid.IncreaseGameTime(30);
			}
		}

		if(Input.GetKeyDown(KeyCode.Escape) && !WindowManager.Instance.HasActiveWindow)
			this.GoBack();

		// Two-finger swipes are read only in debug builds and only while no gesture is marked as
		// received.
		if(Input.touchCount == 2 && !GameManager.ReceivedGesture && Debug.isDebugBuild) {
			Dictionary<EDirection, Vector2> dirs = new Dictionary<EDirection, Vector2>();
			dirs.Add(EDirection.Left, -Vector2.right);
			dirs.Add(EDirection.Right, Vector2.right);
			dirs.Add(EDirection.Up, Vector2.up);
			dirs.Add(EDirection.Down, -Vector2.up);

			Vector2 totalDrag = Vector2.zero;
			// The swipe vector is the sum of every touch's movement this frame.
			foreach(Touch touch in Input.touches) {
				totalDrag += touch.deltaPosition;
			}

			// Picks the direction with the largest dot product; maxDot starts at -1 so a direction
			// is chosen whenever a dot exceeds it. Example: totalDrag (30, -120) gives Left -30,
			// Right 30, Up -120 and Down 120, so Down wins, and its length of about 124 passes the
			// 100 threshold.
			float maxDot = -1;
			EDirection dir = EDirection.None;

			foreach(var kvp in dirs) {
				float dot = Vector2.Dot(totalDrag, kvp.Value);
				if(dot > maxDot) {
					maxDot = dot;
					dir = kvp.Key;
				}
			}

			if(totalDrag.magnitude >= 100) {
				switch(dir) {
				case EDirection.Right:
					// Steps to the next language and wraps to the first enum value after the last;
					// only this case sets ReceivedGesture.
					LocalizationManager.GlobalLanguage = (ELanguage)(((int)LocalizationManager.GlobalLanguage + 1) % System.Enum.GetNames(typeof(ELanguage)).Length);
					GameManager.ReceivedGesture = true;
					break;
				case EDirection.Down:
					// On the galaxy map every galaxy is unlocked; in other scenes each loaded
					// asteroid's level is unlocked.
					if(Application.loadedLevelName == "galaxy_map") {
						GalaxyHandler.UnlockAll();
					} else if(AsteroidManager.Instance.Asteroids != null && AsteroidManager.Instance.Asteroids.Count > 0) {
						foreach(AsteroidBase asteroid in AsteroidManager.Instance.Asteroids.Values) {
							Level.Unlock(asteroid.LevelIndex);
						}
					}
					break;
				}
				GameManager.LastGesture = dir;
			}
		} else {
			// ReceivedGesture is cleared on any frame this branch runs while InputHandler reports
			// a state other than None.
			if(InputHandler.InputState != EInputState.None) {
				GameManager.ReceivedGesture = false;
			}
		}
	}

	public void GoBack() {
		// galaxy_map asks before quitting and SpaceStation returns to the galaxy map. Any other
		// scene returns to the map in galaxy camera mode, or else opens a pause window unless the
		// asteroid is leaving or landing.
		switch(Application.loadedLevelName) {
		case "galaxy_map":
			this.ExitGame();
			break;
		case "SpaceStation":
			this.GoToGalaxyMap();
			break;
		default:
            if(Camera.main.GetComponent<CameraHandler>().CameraMode == ECameraMode.Galaxy) {
                this.GoToGalaxyMap();
            } else if(CameraHandler.Focus.GameState != EGameState.Leaving && CameraHandler.Focus.GameState != EGameState.Landing) {
                // Comets get their own pause window; either window is given the focused asteroid.
                if(LevelManager.LastLoadedAsteroidType == EAsteroidType.Comet) {
                    CometPauseWindow comet = WindowManager.Instance.ShowWindow<CometPauseWindow>();
                    comet.InitValues(CameraHandler.Focus);
                }else{
                    PauseWindow pause = WindowManager.Instance.ShowWindow<PauseWindow>();
                    pause.InitValues(CameraHandler.Focus);
                }
            }
			break;
		}
	}

	private void ExitGame() {
		// Application.Quit runs only from the callback handed to the leave message.
		WindowFactory.ShowLeaveMessage(() => Application.Quit());
	}

	private void LeaveAsteroid() {
		CameraHandler.Focus.GameState = EGameState.Leaving;
	}

	public static void GoToSpaceStation() {
		// The scene fade starts only when the tutorial allows the action.
		if(TutorialManager.Instance.TryExecuteGameAction(EGameAction.GoToSpaceStation)) {
			SceneTransition.Instance.StartFade("SpaceStation");
		}
	}
    
    public static void GoToComet(){
        if(TutorialManager.Instance.TryExecuteGameAction(EGameAction.GoToComet)){
                SceneTransition.Instance.StartFade("GalaxyComet");
        }
    }

	public void GoToGalaxyMap() {
		if(TutorialManager.Instance.TryExecuteGameAction(EGameAction.GoToGalaxyMap)) {
			SceneTransition.Instance.StartFade("galaxy_map");
		}
	}

	public void TogglePauseGame() {
		// Any time scale other than 1, including the 0.04 of a held Space, becomes 1, and exactly
		// 1 becomes 0.
		Time.timeScale = Time.timeScale != 1 ? 1 : 0;
		CanvasGroup canvasGroup = GameObject.Find("PausePanel").GetComponent<CanvasGroup>();
		// At scale 0 the panel is fully visible and blocks clicks; at scale 1 it is hidden and
		// lets clicks through.
		canvasGroup.alpha = 1 - Time.timeScale;
		canvasGroup.blocksRaycasts = Time.timeScale < 0.5f;
	}

	private void OnGUI() {
		if(GameManager.ShowDeveloperInfos) {
			GUI.contentColor = Color.red;
			// Shows the screen orientation near the bottom-left while developer infos are on.
			GUI.Label(new Rect(10, Screen.height - 85, 200, 20), "ScreenOrientation: " + Screen.orientation);
            GUI.contentColor = Color.white;
        }
	}
}
