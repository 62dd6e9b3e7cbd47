using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;

public class GalaxyMap : RotationHandler {

    public List<RectTransform> Indicators;

    private List<GalaxyHandler> Galaxies;
    private Transform GalaxyNameTransform;
    private Transform RareResourceNameTransform;
    private Transform RareResourceImageTransform;

    /// <summary>
    /// Static so it survives scene changes; it starts at 0 and is set by GalaxyHandler.GoToGalaxy.
    /// </summary>
    private static int LastVisitedGalaxy;

    public float distScale = 260;

    public override void Start () {
        //overwrite default RotationHandler values
        SwipeStrength = 10;
        Inertia = 0.92f;
        Loop = true;

        // Sorted by Index so that list positions match the rotation index used by RotateTo and
        // OnIndexChanged.
        Galaxies = GetComponentsInChildren<GalaxyHandler>().ToList();
        Galaxies.Sort(delegate(GalaxyHandler x, GalaxyHandler y) { return x.Index.CompareTo(y.Index); });
		// One rotation step per galaxy.
		Parts = Galaxies.Count;

        GalaxyNameTransform = GameObject.Find("Galaxy Name").transform;
        RareResourceNameTransform = GameObject.Find("Rare resources name").transform;
        RareResourceImageTransform = GameObject.Find("RareResourceImage").transform;

        OnSendRotation += RotateSelf;
        OnIndexChanged += SelectedGalaxyChanged;

        // Early Rock planets are always unlocked
        foreach (GalaxyHandler galaxy in Galaxies) {
            if (galaxy.DestinationAsteroidType == EAsteroidType.Rock) {
                galaxy.Unlock();
            }
        }

        // RotateTo may not raise OnIndexChanged at once, so the labels are set directly below for
        // index 0.
        RotateTo(LastVisitedGalaxy);

        // This shows galaxy 0's data even when LastVisitedGalaxy is another index.
        SelectedGalaxyChanged(0);
    }

    private void SelectedGalaxyChanged(int newIndex) {
        GalaxyNameTransform.GetComponent<LocalizedText>().Identifier = Galaxies[newIndex].GalaxyNameID;
        RareResourceNameTransform.GetComponent<LocalizedText>().Identifier = Galaxies[newIndex].RareResourceID;

        Image image = RareResourceImageTransform.GetComponent<Image>();

        image.sprite = Galaxies[newIndex].RareResourceImage;
        // A transparent colour hides the image when a galaxy has no rare resource sprite.
        if (image.sprite != null) {
            image.color = Color.white;
        } else {
            image.color = new Color(0,0,0,0);
        }
    }

    public void Unlock(EAsteroidType asteroidType) {
        foreach (GalaxyHandler galaxy in Galaxies) {
            if (galaxy.DestinationAsteroidType == asteroidType) {
                galaxy.Unlock();
            }
        }
    }

    public static void SetLastVisitedGalaxy(int index) {
        LastVisitedGalaxy = index;
    }

    public override void Update () {
        base.Update();

        UpdateInputTap();
        UpdateIcons();

	}

    private void UpdateInputTap() {
        // Check not action is blocked by UI
        if (!WindowManager.Instance.BlocksRaycast) {
            // If the player was pressing the screen
            if (InputHandler.Tapped) {
                Ray ray = Camera.main.ScreenPointToRay(InputHandler.LastTouchPosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit)) {
                    // Station and comet are matched by collider name before the galaxy lookup,
                    // since they carry no GalaxyHandler.
                    if(hit.collider.name == "spacestation_01"){
                        GameManager.GoToSpaceStation();
                        return;
                    }
                    else if(hit.collider.name == "Comet"){
                        GameManager.GoToComet();
                        return;
                    }
                    // Any other hit collider must carry a GalaxyHandler, or this throws.
                    int indexTouched = hit.collider.GetComponent<GalaxyHandler>().Index;
                    // Tapping the galaxy already in front travels; tapping another rotates to it
                    // first.
                    if (Index == indexTouched) {
                        hit.collider.GetComponent<GalaxyHandler>().GoToGalaxy();
                    } else {
                        if (TutorialManager.Instance.TryExecuteGameAction(EGameAction.RotateGalaxyMap)) {
                            RotateTo(indexTouched);
                        }
                    }
                        
                }
            }
        }
    }

    private void UpdateIcons() {
        // lower bound of loop is 0 because currently there doesn't exist a comet icon. Otherwise it should be 1
        for (int i = 0, iEnd = Mathf.Min(Galaxies.Count, Indicators.Count); i < iEnd; i++) {
            // Get planets screen position
            Vector3 screenPos = Camera.main.WorldToScreenPoint(Galaxies[i].transform.position);

            // Get the camera's position ignoring vertical movements
            Vector3 camPos = Camera.main.transform.position;
            // Zeroing y ignores the camera's vertical offset in the distances below.
            camPos.y = 0;

			float distPivotToImage = Galaxies [i].transform.localPosition.magnitude;

            // Calculate the distance between the camera and the pivot of itself
            float distCamPivot = Vector3.Distance(transform.position, camPos);

            // Calculate the distance between the camera and the planet
            float distCamPlanet = Vector3.Distance(Galaxies[i].transform.position, camPos);

            // Calculate the distance between the camera and the surface of the whole galaxy
            float distance = distCamPivot - distPivotToImage;

            // Finally calculate the scale of the icon, based on how deep the planet is behind the surface of the galaxy.
            // This can be a positive or negative value.
            float scale = 1 - ((distCamPlanet - distance) / distScale);

            Indicators[i].localScale = new Vector2(scale, scale);

            // set the Icons position to the planets
            Indicators[i].position = screenPos;
        }
    }

    public override bool BlockInput {
        // Rotation input is blocked whenever the tutorial refuses the rotate action.
        get { return !TutorialManager.Instance.TryExecuteGameAction(EGameAction.RotateGalaxyMap); }
    }
}
