/*
 * Turns the first touch into per-frame input state that other code reads through static
 * properties. Each Update sets InputState from the first touch's phase and accumulates total drag,
 * per-frame drag and touch time. It decides taps on release, and with two touches it derives a
 * pinch direction and center. Values persist between frames, so readers see the latest frame's
 * result.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class InputHandler : MonoBehaviour {
	public static bool Tapped { get; private set; }
	/// <summary>
	/// Both return the drag values unchanged, with no DPI scaling.
	/// </summary>
	public static Vector2 DPIIndependentFingerDrag { get { return FingerDrag; } }
	public static Vector2 DPIIndependentDeltaDrag { get { return DeltaDrag; } }
	private static Vector2 MousePosition { get; set; }
	private static Vector2 OldMousePosition { get; set; }
	public static Vector2 LastTouchPosition { get; private set; }
	public static Vector2 FingerDrag { get; private set; }
	public static Vector2 DeltaDrag { get; private set; }
	public static float TouchDuration { get; private set; }
	public static float PinchToZoomValue { get; private set; }
	public static Vector2 PinchToZoomCenter { get; private set; }
	private static float PinchToZoomDistance { get; set; }
	public static bool ZoomIn { get { return PinchToZoomValue > 0; } }
	public static bool ZoomOut { get { return PinchToZoomValue < 0; } }

	public static EInputState InputState { get; private set; }
	public static float StationaryDuration { get; private set; }
	private static bool IsPointerOverGameobject { get; set; }

	void Start() {
		MousePosition = Input.mousePosition;
		OldMousePosition = Input.mousePosition;

		FingerDrag = Vector2.zero;
	}

	void Update() {
		// Tapped stays true for one frame only.
		Tapped = false;

		if(Input.touchCount > 0) {
			LastTouchPosition = Input.GetTouch(0).position;

			switch(Input.GetTouch(0).phase) {
			case TouchPhase.Moved:
				InputState = EInputState.Dragging;
				TouchDuration += Time.deltaTime;
				StationaryDuration = 0;
				IsPointerOverGameobject = EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId);
				break;
			case TouchPhase.Began:
				InputState = EInputState.BeginTouch;
				FingerDrag = Vector2.zero;
				StationaryDuration = 0;
				break;
			case TouchPhase.Ended:
				InputState = EInputState.EndTouch;

				// A tap needs a touch of at most 0.2 seconds that moved at most 8 pixels in total
				// and did not end over a UI element.
				if(TouchDuration <= 0.2f) {
					if(FingerDrag.magnitude <= 8 && !EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId)) {
						Tapped = true;
					}
				}
				StationaryDuration = 0;
				TouchDuration = 0;
				IsPointerOverGameobject = false;
				break;
			case TouchPhase.Stationary:
				InputState = EInputState.Stationary;
				TouchDuration += Time.deltaTime;
				IsPointerOverGameobject = EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId);
				break;
			// Other phases, such as Canceled, reset the state and both timers.
			default:
				InputState = EInputState.None;
				TouchDuration = 0;
				StationaryDuration = 0;
				break;
			}

			// FingerDrag sums movement since the touch began, because Began resets it before this
			// add.
			FingerDrag += new Vector2(Input.GetTouch(0).deltaPosition.x, Input.GetTouch(0).deltaPosition.y);

			// The delta is zeroed on the first frame, so a new touch starts with no movement.
			DeltaDrag = InputState != EInputState.BeginTouch ? new Vector2(Input.GetTouch(0).deltaPosition.x, Input.GetTouch(0).deltaPosition.y) : Vector2.zero;

			Vector2 touch0PrevPos, touch1PrevPos;

			if(Input.touchCount == 2) {
				touch0PrevPos = Input.GetTouch(0).deltaPosition;
				touch1PrevPos = Input.GetTouch(1).deltaPosition;

				PinchToZoomCenter = (Input.GetTouch(0).position + Input.GetTouch(1).position) / 2;

				float currentTouchDistance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
				float direction = Vector2.Angle(touch0PrevPos, touch1PrevPos);

				// Pinch counts only when both fingers move in nearly opposite directions (angle
				// over 170 degrees) and neither has just started; fingers held still report none.
				PinchToZoomValue = 0;
				if(Input.GetTouch(0).phase != TouchPhase.Began && Input.GetTouch(1).phase != TouchPhase.Began && direction > 170) {
					// Compares against the distance from the last two-touch frame; for example,
					// 200 falling to 180 pixels gives -1, which is zoom out.
					if(currentTouchDistance < PinchToZoomDistance) {
						PinchToZoomValue = -1;
					} else if(currentTouchDistance > PinchToZoomDistance) {
						PinchToZoomValue = 1;
					}
				}
				// Stored for the next frame's comparison.
				PinchToZoomDistance = currentTouchDistance;
			} else {
				PinchToZoomValue = 0;
			}
		} else {
			InputState = EInputState.None;
			PinchToZoomValue = 0;
		}

		// Stationary time grows here only, once a frame.
		if(InputState == EInputState.Stationary) {
			StationaryDuration += Time.deltaTime;
		} else {
			StationaryDuration = 0;
		}
	}

	private void OnGUI() {
	}
}
