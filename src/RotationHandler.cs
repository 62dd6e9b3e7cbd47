/*
 * Turns drag input into an angle divided into Parts equal segments, with coasting after release,
 * easing onto segment centers, optional clamping and tweened turns to a chosen segment. Update
 * runs HandleGesture only in Manual mode, then starts any turn that RotateTo scheduled. The tween
 * runs in Auto mode and feeds UpdateAutoRotation each step until EndAutoRotation returns to
 * Manual. Each change goes out through OnSendRotation, and Index raises OnIndexChanged only when
 * the segment changes.
 */
using UnityEngine;
using System;
using System.Linq;

public class RotationHandler : MonoBehaviour {

    public event SendRotation OnSendRotation = delegate {};
    public event IndexChanged OnIndexChanged = delegate {};

    public ERotationMode RotationMode { get; set; }
    public float StoredRotationSpeed { get; private set; }
    public int nearestLeftSegment { get; private set; }
    public int nearestRightSegment { get; private set; }
    public int nearestSegmentRotation { get; private set; }
    public float distance { get; private set; }
    public float AdjustTimer { get; private set; }
    public float Rotation { get; private set; }
    public float RotationSpeed { get; private set; }
    public int Parts { get; protected set; }
    public float Inertia { get; protected set; }
    public float SwipeStrength { get; protected set; }
    public float LowerClamp { get; set; }
    public float UpperClamp { get; set; }
    public bool Loop { get; protected set; }
	public bool InputActive { get; set; }

	private int index;
	private int scheduledRotateToIndex = -1;

	public void Awake() {
		InputActive = true;
		// -1 matches no segment, so the first segment assigned to Index raises OnIndexChanged,
		// segment 0 included.
		index = -1;
	}

	public virtual void Start() {
		if (Inertia == 0.0f)
			Inertia = 0.95f;

		if (SwipeStrength == 0.0f)
			SwipeStrength = 5;
	}
	
	public virtual void Update() {
		if (BlockRotation)
			return;

		switch (RotationMode) {
			case ERotationMode.Manual:
				HandleGesture();
				break;
		}

		if (scheduledRotateToIndex != -1)
			ExecuteRotateTo(scheduledRotateToIndex);
	}

	private void HandleGesture() { 
		// gewünschte Rotation
		nearestLeftSegment = (int)(Loop ? 
			Mathf.Repeat(Mathf.FloorToInt(Rotation / (360f / Parts)) * (int)(360f / Parts), 360f) : 
			Mathf.FloorToInt(Rotation / (360f / Parts)) * (int)(360f / Parts));
		nearestRightSegment = (int)(Loop ? 
			Mathf.Repeat(Mathf.CeilToInt(Rotation / (360f / Parts)) * (int)(360f / Parts), 360f) : 
			Mathf.CeilToInt(Rotation / (360f / Parts)) * (int)(360f / Parts));
		// For a Rotation inside a segment this picks the edge farther away, and the easing target
		// below is zero half a segment from it, so the angle settles on centers: Parts 5 and
		// Rotation 100 give edges 72 and 144, pick 144, distance -44 and target (1 - 44/36) * -5 ≈
		// +1.1, which moves toward 108.
		nearestSegmentRotation = Mathf.DeltaAngle(nearestLeftSegment, Rotation) > Mathf.DeltaAngle(Rotation, nearestRightSegment) ? nearestLeftSegment : nearestRightSegment;
		distance = Mathf.DeltaAngle(nearestSegmentRotation, Rotation);

		// Rotation setzen
		if (!BlockInput && InputHandler.InputState != EInputState.None && InputHandler.InputState != EInputState.EndTouch && InputActive && !WindowManager.Instance.HasActiveWindow) {
			AdjustTimer = 0.0f;
			// A drag of 10 with SwipeStrength 5 at 0.02 s per frame gives -10 / 5 * 0.02 * 50 = -2
			// degrees per frame.
			float setRotationSpeed = -(InputHandler.DeltaDrag.x + InputHandler.DeltaDrag.y) / SwipeStrength * Time.deltaTime * 50.0f;
			RotationSpeed = setRotationSpeed;
			StoredRotationSpeed = setRotationSpeed;
		} else if (Mathf.Abs(RotationSpeed) <= 1.0f || AdjustTimer > 0.0f) {
			AdjustTimer = Mathf.Clamp01(AdjustTimer + Time.deltaTime);
			float direction = (distance != 0 ? distance / Mathf.Abs(distance) : 1) * 5.0f;
			// Over about a second, as AdjustTimer climbs to 1, the speed fades from the one stored
			// at release to a value moved 60% toward the target each frame.
			RotationSpeed = Mathf.Lerp(
                                       StoredRotationSpeed,
			                           Mathf.Lerp(RotationSpeed, (1.0f - Mathf.Abs(distance) / (360.0f / (Parts * 2))) * direction, 0.6f),
			                           AdjustTimer
                                       );
		} else {
			// With Inertia 0.95 a speed of 10 drops below 1 after about 45 frames, and then the
			// easing branch takes over.
			RotationSpeed *= Inertia;
            StoredRotationSpeed = RotationSpeed;
        }

		// Clamp
		if (LowerClamp != UpperClamp) {
			if (Rotation <= LowerClamp) {
				Rotation = LowerClamp;
				if (RotationSpeed < 0)
					RotationSpeed = 0;
				AdjustTimer = 1.0f;
			}
			
			if (Rotation >= UpperClamp) {
				Rotation = UpperClamp;
				if (RotationSpeed > 0)
					RotationSpeed = 0;
				AdjustTimer = 1.0f;
			}
		}

		Rotation += RotationSpeed;
		OnSendRotation(Rotation, RotationSpeed);
		Index = (int)(Mathf.FloorToInt(Loop ? (Mathf.Repeat(Rotation, 360.0f) / (360f / Parts)) : Rotation / (360f / Parts)));
	}

	private void UpdateAutoRotation(float rotation) {
		// The difference from the last step becomes the speed, so RotateSelf can apply it as an
		// increment.
		RotationSpeed = rotation - Rotation;
		Rotation = rotation;
		Index = (int)(Mathf.FloorToInt(Loop ? (Mathf.Repeat(Rotation, 360.0f) / (360f / Parts)) : Rotation / (360f / Parts)));
		OnSendRotation(Rotation, RotationSpeed);
	}

	private void EndAutoRotation() {
		AdjustTimer = 1.0f;
		RotationMode = ERotationMode.Manual;

		if (Loop)
			Rotation = Mathf.Repeat(Rotation, 360);
	}

	private void ExecuteRotateTo(int index) {
		scheduledRotateToIndex = -1;
		RotationMode = ERotationMode.Auto;

		if (Loop) {
			// Here index is the parameter and Index is the current segment; with Parts 5, Rotation
			// 10 and target 4, 298 - 10 = 288 folds to -72, a backward turn lasting 0.36 s.
			float destinationRotation = Mathf.Repeat(Rotation + (index - Index) * (360f / Parts), 360f);
			float rotationOffset = destinationRotation - Rotation;
			if (rotationOffset < -180f)
				rotationOffset = 360f + rotationOffset;
			else if (rotationOffset > 180f)
				rotationOffset = -(360f - rotationOffset);

			iTween.Stop(gameObject);
			iTween.ValueTo(gameObject, iTween.Hash(
				"from", Rotation,
				"to", Rotation + rotationOffset,
				"time", Mathf.Abs(rotationOffset / 200),
				"easeType", iTween.EaseType.easeInOutCubic,
				"onupdate", "UpdateAutoRotation",
				"oncomplete", "EndAutoRotation"
				));
		} else {
			iTween.Stop(gameObject);
			iTween.ValueTo(gameObject, iTween.Hash(
				"from", Rotation,
				"to", Rotation + (index - Index) * (360f / Parts),
				"time", 0.3f * Mathf.Abs(index - Index),
				"easeType", iTween.EaseType.easeInOutCubic,
				"onupdate", "UpdateAutoRotation",
				"oncomplete", "EndAutoRotation"
				));
		}
	}

	protected void RotateSelf(float rotation, float rotationSpeed) {
		transform.Rotate(Vector3.up, rotationSpeed, Space.Self);
	}

	public void RotateTo(int index) {
		scheduledRotateToIndex = index;
	}

	public void JumpTo(int index) {
		// Parts 5 and index 2 give 2.5 * 72 = 180, the segment center; listeners get speed 0.
		Rotation = (index + 0.5f) * (int)(360f / Parts);
		Index = index;
		OnSendRotation(Rotation, 0.0f);
    }

	public int Index {
		get { return index; }
		protected set {
			float oldIndex = index;
			index = value;
			if (index != oldIndex)
				OnIndexChanged(index);
		}
	}

	public virtual bool BlockRotation {
		get { return false; }
	}

	public virtual bool BlockInput {
		get { return false; }
	}
}
