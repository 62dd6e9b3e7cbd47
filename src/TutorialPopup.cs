/*
 * A tutorial text popup. Once enabled and past its Wait delay, it pins itself to the screen and
 * fades in. Its button reports TutorialButtonPressed to the tutorial manager. Hide fades it out,
 * after which it unregisters and destroys itself.
 */
using UnityEngine;

public class TutorialPopup : MonoBehaviour, ITutorialElement {

    public bool IsEnabled {
        get {
            return isEnabled;
        }
        set {
            isEnabled=value;
        }
    }

    public EPopupPin PopupPin {
        get;
        set;
    }

	public float Wait {
		get;
		set;
	}

    public bool IsRunning {
	    get;
	    private set;
	}

    /// <summary>
    /// The setter stores a localization identifier while the getter returns the displayed text, so
    /// the two are not a plain round trip; with no Description, get returns an empty string and set
    /// does nothing.
    /// </summary>
    public string Title {
        get {
            return Description!=null ? Description.text : string.Empty;
        }
        set {
            if (Description!=null)
                Description.Identifier=value;
        }
    }

    public string Text {
        get {
            return ButtonText!=null ? ButtonText.text : string.Empty;
        }
        set {
            if (ButtonText!=null)
                ButtonText.Identifier=value;
        }
    }

	private bool isHiding;
	private bool isEnabled;
    public LocalizedText Description;
    public LocalizedText ButtonText;

	private CanvasGroup Group;

    void Start() {
        Group=transform.GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// Shows only once: IsRunning stays true after Show, and no Show starts during a scene
    /// transition.
    /// </summary>
    void Update() {
        if (IsEnabled) {
            if (Wait>0)
                Wait-=Time.deltaTime;
            else if (!IsRunning && !SceneTransition.Instance.InProgress) {
                Show();
            }
        }
    }

	/// <summary>
	/// The popup does not hide itself here; it only reports the press.
	/// </summary>
	public void OnButtonPressed() {
        TutorialManager.Instance.TryExecuteGameAction(EGameAction.TutorialButtonPressed);
	}

    public void Show() {
        IsRunning=true;
        switch (PopupPin) {
            case EPopupPin.Centered:
                break;
            case EPopupPin.Top:
                // Top and Bottom move the pivot to that edge and place the popup at the screen's
                // horizontal center, so it hugs the edge; Centered keeps its prefab position.
                GetComponent<RectTransform>().pivot=new Vector2(0.5f, 1f);
                transform.position=new Vector3(Screen.width/2, Screen.height, 0);                
                break;
            case EPopupPin.Bottom:
                GetComponent<RectTransform>().pivot=new Vector2(0.5f, 0f);
                transform.position=new Vector3(Screen.width/2, 0, 0);
                break;
        }
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.2f, "easeType", iTween.EaseType.linear, "onupdate", "UpdateOpacity"));
    }

	public bool Hide() {
        // A second Hide during the fade returns false and starts no new tween.
        if (isHiding)
			return false;
		isHiding=true;
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.2f, "easeType", iTween.EaseType.linear, "onupdate", "UpdateOpacity", "oncomplete", "OnHidden"));
        return true;
	}
	
	private void UpdateOpacity(float value) {
		if (Group==null) {
            Group=transform.GetComponent<CanvasGroup>();
		}
		Group.alpha=value;
	}

    private void OnHidden() {
        TutorialManager.Instance.RemoveElement(this);
        Destroy(gameObject);
    }
}
