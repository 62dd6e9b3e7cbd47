/*
 * Specializes the rotation handler as a five-compartment station. It spreads the compartment
 * anchors evenly on a circle and turns its own transform with each rotation change. Each frame it
 * places and highlights a screen icon over each anchor. Drag input and the compartment switches
 * both depend on the tutorial check in BlockInput.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpaceStation : RotationHandler {
	Transform SpaceStationTransform;
	List<string> CompartmentNames = new List<string>() {
		"Laboratories",
		"ResearchCenter",
		"CommunicationHub",
		"HallOfFame",
		"ControlCenter"
	};
	public float Height = 4;
	public float Spread = 40;

	public override void Start () {
		RotationMode = ERotationMode.Manual;
		SpaceStationTransform = GameObject.Find("spacestation_01").transform;
		
		for (int i = 0; i < CompartmentNames.Count; i++) {
			string Name = CompartmentNames[i];
			// Anchor i sits at angle i * 72°; with the default Spread and Height, i = 1 gives (cos
			// 72° * 40, 4, sin 72° * 40) ≈ (12.4, 4, 38.0).
			SpaceStationTransform.FindChild(Name + "Anchor").transform.localPosition = new Vector3(
				Mathf.Cos(2 * Mathf.PI * (float) i / CompartmentNames.Count) * Spread,
				Height,
				Mathf.Sin(2 * Mathf.PI * (float) i / CompartmentNames.Count) * Spread
				);
		}
		Parts = CompartmentNames.Count;
		Loop = true;
		SwipeStrength = 8;
		Inertia = 0.93f;
		OnSendRotation += RotateSelf;
	}

	public override void Update () {
		base.Update();
		UpdateIcons();
    }

	private void UpdateIcons() {
		for (int i = 0; i < CompartmentNames.Count; i++) {
			string Name = CompartmentNames[i];
			Vector3 anchorOnScreen = Camera.main.WorldToScreenPoint(SpaceStationTransform.FindChild(Name + "Anchor").position);
			GameObject icon = GameObject.Find(Name + "Icon");
			icon.GetComponent<RectTransform>().position = anchorOnScreen;
			float scale = 0;
			// The constant converts degrees to radians; times 2.5 the sine peaks at segment
			// centers (36° gives sin 90° = 1, scale 2) and falls to 0 at segment edges (72° gives
			// sin 180°).
			scale = Mathf.Abs(Mathf.Sin(0.0174532924F * (Mathf.Repeat(Rotation, 360f) * 2.5f)));
			float sc = i != Index ? 1.0f : 1.0f + scale;
			icon.GetComponent<RectTransform>().localScale = new Vector3(sc, sc);
			icon.GetComponent<UnityEngine.UI.Image>().color = i != Index ? Color.white : Color.yellow;
		}
	}

	public void SwitchToLaboratories() {
		if (!BlockInput)
			RotateTo(CompartmentNames.IndexOf("Laboratories"));
	}

	public void SwitchToControlCenter() {
		if (!BlockInput)
			RotateTo(CompartmentNames.IndexOf("ControlCenter"));
    }
	
	public void SwitchToResearchCenter() {
		if (!BlockInput)
			RotateTo(CompartmentNames.IndexOf("ResearchCenter"));
    }

	public void SwitchToCommunicationHub() {
		if (!BlockInput)
			RotateTo(CompartmentNames.IndexOf("CommunicationHub"));
    }

	public void SwitchToHallOfFame() {
		if (!BlockInput)
			RotateTo(CompartmentNames.IndexOf("HallOfFame"));
    }

	public override bool BlockInput {
		get { return !TutorialManager.Instance.TryExecuteGameAction(EGameAction.RotateSpaceStation); }
	}
}
