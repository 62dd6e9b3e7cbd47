/*
 * Animates an arrow that points at one or more UI targets. Once IsEnabled is set and Wait has run
 * out, Update calls Show. Show turns each target into a screen position beside it, chosen by
 * Direction, then either bobs at a single target or walks through several via TweenToPoint. iTween
 * calls UpdateOpacity, TweenToPoint and OnHidden by their string names, so renaming them breaks
 * the animation. Hide fades the arrow out, then OnHidden unregisters and destroys it.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialPointer : MonoBehaviour, ITutorialElement {

    /// <summary>
    /// Turning the pointer off clears index and IsRunning, so enabling it again makes Update call
    /// Show afresh.
    /// </summary>
    public bool IsEnabled {
        get {
            return isEnabled;
        }
        set {
            isEnabled=value;
            if (!isEnabled)
                ResetPointer();
        }
    }

    /// <summary>
    /// Seconds left before the first Show; Update counts it down each frame outside scene
    /// transitions.
    /// </summary>
    public float Wait {
        get;
        set;
    }

    public bool Loop {
		get;
		set;
	}

	public float Speed {
		get;
		set;
	}

	public bool DisableOnTouch {
		get;
		set;
	}

    /// <summary>
    /// Targets to point at; Show reads each one's RectTransform size and screen center.
    /// </summary>
    public List<Child> Elements {
        get;
        set;
    }

    public List<Vector3> AbsolutePositions {
        get;
        set;
    }

    public ETutorialPointerDirection Direction {
        get;
        set;
    }

    public bool IsRunning {
	    get;
	    private set;
	}

	private bool isHiding;
	private bool isEnabled;
    private CanvasGroup Group;
	/// <summary>
	/// Guards the horizontal flip used by UpRight and Right, so repeated Show calls do not flip the
	/// arrow back.
	/// </summary>
	private bool isMirrored=false;
	/// <summary>
	/// Canvas scale factor; it multiplies pixel gaps and divides tween durations, so the motion
	/// looks the same at any canvas scale.
	/// </summary>
	private float ScaleFactor=1f;
	/// <summary>
	/// Current stop in AbsolutePositions for TweenToPoint; -1 means the next call starts a new pass
	/// with a fade-in at the first point.
	/// </summary>
	private int index=-1;

    void Start() {
        Group=transform.GetComponent<CanvasGroup>();
    }

    void Update() {
        if (IsEnabled) {
            // Returning here also pauses the Wait countdown until the transition ends.
            if (SceneTransition.Instance.InProgress)
                return;
            if (Wait>0)
                Wait-=Time.deltaTime;
            else {
                if (IsRunning) {
                    // A touch hides the pointer at once; releasing resets it, so the next frame's
                    // Show restarts the animation from the first target.
                    if (DisableOnTouch) {
                        if (InputHandler.InputState==EInputState.BeginTouch) {
                            iTween.Stop(gameObject);
                            UpdateOpacity(0);
                        } else if (InputHandler.InputState==EInputState.EndTouch) {
                            ResetPointer();
                        }
                    }
                } else if (!SceneTransition.Instance.InProgress) {
                    Show();
                }
            }
        }
    }

    private void ResetPointer() {    
        index=-1;
        IsRunning=false;
    }

    /// <summary>
    /// Each case puts one point per target on the side the arrow comes from, a gap plus half the
    /// target's size away. It also sets the rotation and picks OffSet, the extra distance a
    /// single-target ping-pong moves away from the target.
    /// </summary>
    public void Show() {
        IsRunning=true;
        ScaleFactor=GameObject.Find("Canvas").GetComponent<Canvas>().scaleFactor;
        Vector3 OffSet=Vector3.zero;
        AbsolutePositions=new List<Vector3>();
        switch (Direction) {
            case ETutorialPointerDirection.Up:
                for (int i=0; i<Elements.Count; i++) {
                    RectTransform rectTransform=Elements[i].TryGet().GetComponent<RectTransform>();
                    Rect rect=rectTransform!=null ? rectTransform.rect : new Rect(0, 0, 40, 40);
                    Vector3 point=Elements[i].CenterPointOnScreen();
                    // The point sits below the target: a target centered at y=300 with height 60
                    // at scale 1 gives y=300-(20+30)=250.
                    AbsolutePositions.Add(new Vector3(point.x, point.y-(20+rect.height/2)*ScaleFactor, point.z));
                }
                ;
                transform.rotation=Quaternion.Euler(0, 0, -135);
                OffSet=new Vector3(0, -40*ScaleFactor, 0);
                break;
            case ETutorialPointerDirection.Down:
                // Mirror of Up: the arrow sits above the target and points down at it.
                for (int i=0; i<Elements.Count; i++) {
                    RectTransform rectTransform=Elements[i].TryGet().GetComponent<RectTransform>();
                    Rect rect=rectTransform!=null ? rectTransform.rect : new Rect(0, 0, 40, 40);
                    Vector3 point=Elements[i].CenterPointOnScreen();
                    AbsolutePositions.Add(new Vector3(point.x, point.y+(20+rect.height/2)*ScaleFactor, point.z));
                }
                transform.rotation=Quaternion.Euler(0, 0, 45);
                OffSet=new Vector3(0, 40*ScaleFactor, 0);
                break;
            case ETutorialPointerDirection.UpLeft:
                for (int i=0; i<Elements.Count; i++) {
                    RectTransform rectTransform=Elements[i].TryGet().GetComponent<RectTransform>();
                    Rect rect=rectTransform!=null ? rectTransform.rect : new Rect(0, 0, 40, 40);
                    Vector3 point=Elements[i].CenterPointOnScreen();
                    // Diagonal placement: right of and below the target, by 10 plus half its width
                    // and half its height.
                    AbsolutePositions.Add(new Vector3(point.x+(10+rect.width/2)*ScaleFactor, point.y-(10+rect.height/2)*ScaleFactor, point.z));
                }
                ;
                transform.rotation=Quaternion.Euler(0, 0, -90);
                OffSet=new Vector3(30*ScaleFactor, -30*ScaleFactor, 0);
                break;
            case ETutorialPointerDirection.UpRight:
                for (int i=0; i<Elements.Count; i++) {
                    RectTransform rectTransform=Elements[i].TryGet().GetComponent<RectTransform>();
                    Rect rect=rectTransform!=null ? rectTransform.rect : new Rect(0, 0, 40, 40);
                    Vector3 point=Elements[i].CenterPointOnScreen();
                    // Mirror of UpLeft: left of and below the target.
                    AbsolutePositions.Add(new Vector3(point.x-(10+rect.width/2)*ScaleFactor, point.y-(10+rect.height/2)*ScaleFactor, point.z));
                }
                transform.rotation=Quaternion.Euler(0, 0, 90);
                if (!isMirrored) {
                    isMirrored=true;
                    transform.localScale=new Vector3(-transform.localScale.x, transform.localScale.y, 1);
                }
                OffSet=new Vector3(-30*ScaleFactor, -30*ScaleFactor, 0);
                break;
            case ETutorialPointerDirection.Left:
                for (int i=0; i<Elements.Count; i++) {
                    RectTransform rectTransform=Elements[i].TryGet().GetComponent<RectTransform>();
                    Rect rect=rectTransform!=null ? rectTransform.rect : new Rect(0, 0, 40, 40);
                    Vector3 point=Elements[i].CenterPointOnScreen();
                    AbsolutePositions.Add(new Vector3(point.x+(20+rect.width/2)*ScaleFactor, point.y, point.z));
                }
                ;
                transform.rotation=Quaternion.Euler(0, 0, -45);
                OffSet=new Vector3(40*ScaleFactor, 0, 0);
                break;
            case ETutorialPointerDirection.Right:
                for (int i=0; i<Elements.Count; i++) {
                    RectTransform rectTransform=Elements[i].TryGet().GetComponent<RectTransform>();
                    Rect rect=rectTransform!=null ? rectTransform.rect : new Rect(0, 0, 40, 40);
                    Vector3 point=Elements[i].CenterPointOnScreen();
                    AbsolutePositions.Add(new Vector3(point.x-(20+rect.width/2)*ScaleFactor, point.y, point.z));
                }
                transform.rotation=Quaternion.Euler(0, 0, 45);
                if (!isMirrored) {
                    isMirrored=true;
                    transform.localScale=new Vector3(-transform.localScale.x, transform.localScale.y, 1);
                }
                OffSet=new Vector3(-40*ScaleFactor, 0, 0);
                break;
        }
		transform.position=AbsolutePositions[0];
		// Several targets follow a path driven by TweenToPoint; one target instead ping-pongs
		// between its point and point plus OffSet every 0.8 seconds while fading in over 0.2
		// seconds.
		if (AbsolutePositions.Count>1) {
			TweenToPoint();
		} else {
			iTween.MoveTo(gameObject, iTween.Hash("position", AbsolutePositions[0]+OffSet, "time", 0.8f, "easeType", iTween.EaseType.easeInOutQuad, "looptype", iTween.LoopType.pingPong));
            iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.2f, "easeType", iTween.EaseType.linear, "onupdate", "UpdateOpacity"));
		}
	}

	/// <summary>
	/// Each call runs one stage and names itself as the oncomplete callback, so the chain fades in
	/// at point 0, moves to each later point in turn, then fades out. With Loop, the fade-out's
	/// callback starts the next pass; otherwise the chain ends at zero opacity.
	/// </summary>
	private void TweenToPoint() {
		if (index==-1) {
			transform.position=AbsolutePositions[0];
			index++;
			iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", Speed*0.1f, "easeType", iTween.EaseType.linear, "onupdate", "UpdateOpacity", "oncomplete", "TweenToPoint"));
			return;
		} else if (index<AbsolutePositions.Count-1) {
			index++;
			iTween.EaseType iTweenEasing=iTween.EaseType.linear;
			// Duration grows with distance: 300 screen units at Speed 1 and ScaleFactor 1 take
			// 300*0.006=1.8 seconds, or 3 seconds on a two-point path; a larger Speed means slower
			// motion.
			float time=Vector3.Distance(transform.position, AbsolutePositions[index])*Speed*0.006f/ScaleFactor;
			if (AbsolutePositions.Count==2) {
				iTweenEasing=iTween.EaseType.easeInOutCubic;
				time=Vector3.Distance(transform.position, AbsolutePositions[index])*Speed*0.01f/ScaleFactor;
			} else if (index==1) {
				iTweenEasing=iTween.EaseType.easeInCubic;
			} else if (index==AbsolutePositions.Count-1) {
				iTweenEasing=iTween.EaseType.easeOutCubic;
			}
			iTween.MoveTo(gameObject, iTween.Hash("position", AbsolutePositions[index], "time", time, "easeType", iTweenEasing, "oncomplete", "TweenToPoint"));
		} else {
			// Resetting here lets the looped callback begin a new pass at the first point.
			index=-1;
			if (Loop) {
				iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", Speed*0.2f, "easeType", iTween.EaseType.linear, "onupdate", "UpdateOpacity", "oncomplete", "TweenToPoint"));
			} else {
				iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", Speed*0.2f, "easeType", iTween.EaseType.linear, "onupdate", "UpdateOpacity"));
			}
			return;
		}
	}

	/// <summary>
	/// The fade lasts Speed*0.2 scaled by the current alpha, so a half-visible pointer at Speed 1
	/// fades in 0.1 seconds; the method always returns true.
	/// </summary>
	public bool Hide() {
        iTween.Stop(gameObject);
		iTween.ValueTo(gameObject, iTween.Hash("from", Group.alpha, "to", 0f, "time", Speed*0.2f*Group.alpha, "easeType", iTween.EaseType.linear, "onupdate", "UpdateOpacity", "oncomplete", "OnHidden"));
		return true;
	}
	
	/// <summary>
	/// The CanvasGroup is also fetched here in case a tween reports before Start has run.
	/// </summary>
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
