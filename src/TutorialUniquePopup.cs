/*
 * A self-contained popup: it shows after Wait like TutorialPopup, but its button hides it
 * directly. When the fade-out ends, it is destroyed without being removed from the tutorial
 * manager.
 */
using UnityEngine;

public class TutorialUniquePopup : MonoBehaviour, ITutorialElement {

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
    /// The setter writes the localization identifier; the getter reads the displayed text, or an
    /// empty string when Description is unassigned.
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
    /// Waits, then shows once; a scene transition postpones the first Show.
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
	/// Closes the popup itself and reports no game action.
	/// </summary>
	public void OnButtonPressed() {
        Hide();
	}

    public void Show() {
        IsRunning=true;
        // Top and Bottom pin the popup to that screen edge at its horizontal center through the
        // pivot; Centered keeps the prefab position.
        switch (PopupPin) {
            case EPopupPin.Centered:
                break;
            case EPopupPin.Top:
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
        // Repeated presses during the fade return false.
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
        Destroy(gameObject);
    }
}
