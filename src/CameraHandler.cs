/*
 * Moves the camera around the asteroid belt and zooms it onto one focused asteroid. The
 * RotationHandler base supplies the rotation and raises OnSendRotation and OnIndexChanged.
 * HandleRotation turns the rotation into an idle orbit pose and a zoomed pose, and
 * HandleIndexChanged picks the focused asteroid from AsteroidManager.Asteroids. Update blends
 * between the two poses by Zoom, which eases toward 1 in Focus mode and toward 0 otherwise. It
 * also feeds the preview alpha and position and refreshes the lock icons after each rotation. The
 * static Focus and the public Zoom are read by AsteroidManager to drive its HUD.
 */
using UnityEngine;

public class CameraHandler : RotationHandler
{
    /// <summary>
    /// Set in Start, so it is null until the camera's Start has run.
    /// </summary>
    public static CameraHandler Instance { get; private set; }

    #region PROPERTIES

    public Transform LockSymbols { get; private set; }
    public Transform ScannerEffect { get; private set; }

    /// <summary>
    /// Assigned by HandleTap and HandleIndexChanged, and read by AsteroidManager to decide whether
    /// the HUD has a target.
    /// </summary>
    public static AsteroidBase Focus { get; protected set; }

    public Vector3 CameraStartPosition { get; private set; }
    public Quaternion CameraStartRotation { get; private set; }

    public Vector3 IdlePosition { get; private set; }
    public Quaternion IdleRotation { get; private set; }

    public Vector3 ZoomedPosition { get; private set; }
    public Quaternion ZoomedRotation { get; private set; }

    public float CameraXZDistance { get; private set; }
    public float CameraYDistance { get; private set; }

    /// <summary>
    /// Runs from 0, the idle orbit, to 1, fully zoomed on Focus. Update snaps it to exactly 0 or 1
    /// near the ends.
    /// </summary>
    public float Zoom { get; private set; }

    public ECameraMode CameraMode { get; private set; }
    public bool IsRotated { get; private set; }

    /// <summary>
    /// While true, Zoom is frozen. The flag clears itself after five frames.
    /// </summary>
    public bool SkipNextZoomUpdate { get; set; }

    public bool UpdateAsteroidPreview = true;
    #endregion
    private float CanvasScaleFactor;
    private int framesSkipped;

    #region PUBLIC_METHODS

    /// <summary>
    /// The mode chosen here sets the direction Zoom eases toward in Update.
    /// </summary>
    public void UpdateCameraMode(ECameraMode cameraMode)
    {
        CameraMode = cameraMode;

        ToggleScannerEffect(CameraMode == ECameraMode.Focus);
    }

    public override void Start()
    {
        Instance = this;
        SkipNextZoomUpdate = false;

        CameraMode = ECameraMode.Default;
        Vector3 position = this.transform.position;
        IdlePosition = position;
        CameraStartPosition = position;
        CameraStartRotation = this.transform.rotation;
        position = CameraStartPosition;

        // This is the horizontal distance of the start position from the vertical axis. A start
        // position of (30, 20, 40) gives 50.
        CameraXZDistance = Vector3.Magnitude(new Vector3(position.x, 0, CameraStartPosition.z));
        CameraYDistance = CameraStartPosition.y;

        // The integer count of asteroid slots around a full circle. A spacing of 30 gives 12.
        Parts = (int)(360 / AsteroidFactory.DegreeBetweenAsteroids);

        SwipeStrength = 12;
        Inertia = 0.92f;
        LowerClamp = 0.01f;
        if (AsteroidManager.Instance)
        {
            // Uses the same formula as AsteroidManager.SpawnAsteroids, so the limit matches until
            // the levels are spawned.
            UpperClamp = AsteroidManager.Instance.MaxAsteroids * AsteroidFactory.DegreeBetweenAsteroids - 0.01f;
        }
        else
        {
            // for Level Editor
            UpperClamp = LowerClamp;
        }

        LockSymbols = GameObject.Find("LockIcons").transform;
        ScannerEffect = GameObject.Find("3D_asteroid_scanner_effect").transform;

        CanvasScaleFactor = GameObject.Find("Canvas").GetComponent<Canvas>().scaleFactor;

        // These subscriptions are removed again in OnDestroy.
        OnSendRotation += HandleRotation;
        OnIndexChanged += HandleIndexChanged;

        ToggleScannerEffect(false);
        UpdateLockIcons();
    }

    public void OnDestroy()
    {
        OnSendRotation -= HandleRotation;
        OnIndexChanged -= HandleIndexChanged;
    }

    public override void Update()
    {
        // Rotation input and inertia from the base class run only outside Focus mode, so the belt
        // stays still while zoomed.
        if (CameraMode != ECameraMode.Focus)
        {
            base.Update();
        }

        this.transform.position = Focus == null ? IdlePosition : Vector3.Lerp(IdlePosition, ZoomedPosition, Zoom);
        this.transform.rotation = Focus == null ? IdleRotation : Quaternion.Lerp(IdleRotation, ZoomedRotation, Zoom);

        if (SkipNextZoomUpdate)
        {
            framesSkipped++;
            if (framesSkipped >= 5)
            {
                SkipNextZoomUpdate = false;
                framesSkipped = 0;
            }
        }

        var deltaTime = SkipNextZoomUpdate ? 0 : Time.deltaTime;
        // Each frame closes 4 * deltaTime of the remaining gap. At 60 fps, the first frame from 0
        // reaches about 0.067. The snaps below stop the curve from only ever approaching its ends.
        Zoom += CameraMode == ECameraMode.Focus ? (1 - Zoom) * deltaTime * 4 : -(Zoom * deltaTime * 4);

        if (Zoom > 0.999f)
        {
            Zoom = 1.0f;
        }
        else if (Zoom < 0.005f)
        {
            Zoom = 0.0f;
        }

        switch (CameraMode)
        {
            case ECameraMode.Default:
                if (InputHandler.Tapped)
                {
                    HandleTap();
                }
                if (UpdateAsteroidPreview)
                {
                    // Focus must be set here, or this line throws. With Parts = 12 the divisor is
                    // 15, so distance 0 gives 2, 15 gives 1 and 30 gives 0. The alpha is 0 outside
                    // the clamps or when the level is locked.
                    var previewAlpha = Focus.Level.IsUnlocked ? (Rotation > LowerClamp && Rotation < UpperClamp ? (2f - (Mathf.Abs(distance) / (360f / (Parts * 2)))) : 0) : 0;
                    AsteroidPreviewHandler.Instance.UpdateAlpha(previewAlpha);
                }
                break;

            case ECameraMode.Focus:
                if (UpdateAsteroidPreview)
                {
                    // In Focus mode, the preview fades out as the camera zooms in.
                    var previewAlpha = Focus.Level.IsUnlocked ? 1f - Zoom : 0;
                    AsteroidPreviewHandler.Instance.UpdateAlpha(previewAlpha);
                }
                break;
        }

        // IsRotated is raised by HandleRotation, so the icons and preview are refreshed at most
        // once per frame, after a rotation.
        if (IsRotated)
        {
            IsRotated = false;
            UpdateLockIcons();
            if (UpdateAsteroidPreview)
            {
                UpdatePreviewPosition();
            }
        }
    }
    #endregion

    #region PRIVATE_METHODS

    /// <summary>
    /// A tap on an asteroid focuses it and rotates the belt to it, unless the tutorial rejects the
    /// action. LevelIndex - 1 converts the 1-based key to the rotation index.
    /// </summary>
    void HandleTap()
    {
        Ray ray = Camera.main.ScreenPointToRay(InputHandler.LastTouchPosition);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit))
        {
            if (hit.collider.GetComponentInParent<AsteroidBase>() != null)
            {
                if (!TutorialManager.Instance.TryExecuteGameAction(EGameAction.RotateAsteroidBelt))
                    return;

                Focus = hit.collider.GetComponentInParent<AsteroidBase>();
                var newIndex = Focus.LevelIndex - 1;
                RotateTo(newIndex);
            }
        }
    }

    /// <summary>
    /// Children are read from the end, so the last child belongs to the first asteroid. Each
    /// visible icon is placed 25 units from its asteroid toward the camera and shares the camera's
    /// rotation. Child 1 shows while the level is locked. Child 0 shows on every fourth asteroid (i
    /// = 3, 7, ...) or when the content unlocks a galaxy.
    /// </summary>
    private void UpdateLockIcons()
    {
        for (int i = 0; i < LockSymbols.transform.childCount; i++)
        {
            var child = LockSymbols.GetChild(LockSymbols.transform.childCount - (i + 1));
            if (Mathf.Abs(i * AsteroidFactory.DegreeBetweenAsteroids - (Instance.Rotation + 45)) < 100)
            {
                var asteroid = AsteroidManager.Instance.Asteroids[i + 1];
                var level = GameManager.UnlockableContentDatabase[LevelManager.LastLoadedAsteroidType][i];

                child.gameObject.SetActive(true);
                child.GetChild(1).gameObject.SetActive(!asteroid.Level.IsUnlocked);
                child.GetChild(0).gameObject.SetActive((i > 0 && (i + 1) % 4 == 0) || level.UnlockType == EUnlockType.Galaxy);

                var asteroidPosition = asteroid.transform.position;
                var iconPosition = asteroidPosition + (Vector3.Normalize(Camera.main.transform.position - asteroidPosition) * 25);
                child.position = iconPosition;
                child.rotation = Camera.main.transform.rotation;
            }
            else child.gameObject.SetActive(false);
        }
    }

    private void UpdatePreviewPosition()
    {
        if (Focus != null && Focus.Level.IsUnlocked)
        {
            // With a divisor of 15, distance 0 gives pos 1, and a 1080-wide screen gives 540 - 360
            // = 180. Distance 15 gives pos 0, and the preview sits at 540, the screen centre.
            var pos = (distance / (360f / (Parts * 2)));
            pos += pos < 1 ? 1 : -1;

            float cameraPosition = (Screen.width / 2) - (Screen.width / 3 * pos);
            AsteroidPreviewHandler.Instance.UpdatePosition(cameraPosition);
        }     
    }

    /// <summary>
    /// Nothing happens for a locked level. Energy is spent, and the play count stored and tracked,
    /// only after TryStartGameLoop succeeds. Too little energy opens the buy window instead.
    /// </summary>
    public void TryStartGame()
    {
        if (Focus.Level.IsUnlocked)
        {
            if (EnergyManager.Instance.Energy >= EnergyManager.GetCost(Focus.Level.AsteroidType, Focus.LevelIndex))
            {
                if (Focus.TryStartGameLoop())
                {
                    EnergyManager.Instance.TryUse(EnergyManager.GetCost(Focus.Level.AsteroidType, Focus.LevelIndex));
                    Focus.Level.TimesPlayed += 1;
                    Level.UpdateStoredData(Focus.Level, true);
                    TrackingFlurry.Instance.incrementPlayedLevels(Focus.Level.TimesPlayed, Focus.Level.LevelName);
                }
            }
            else
            {
                WindowManager.Instance.ShowWindow<BuyEnergyWindow>();
            }
        }
    }

    /// <summary>
    /// The idle pose orbits at CameraXZDistance and CameraYDistance, yawed by -(rotation - 15). The
    /// zoomed pose sits 38 units beyond Focus along its direction from the world origin, looking
    /// back toward the origin.
    /// </summary>
    void HandleRotation(float rotation, float rotationSpeed)
    {
        IsRotated = true;
        IdlePosition = Quaternion.Euler(0, -(rotation - 15), 0) * (Vector3.forward * CameraXZDistance) + Vector3.up * CameraYDistance;
        IdleRotation = Quaternion.Euler(0, -(rotation - 15), 0) * CameraStartRotation;

        if (Focus != null)
        {
            ZoomedPosition = Focus.transform.position + Focus.transform.position.normalized * 38;
            ZoomedRotation = Quaternion.LookRotation(-Focus.transform.position.normalized);
        }
    }

    void HandleIndexChanged(int newIndex)
    {
        // The index is clamped to the asteroid count before the 1-based lookup. With 60 asteroids,
        // index 75 becomes 59, which reads key 60. A missing key throws.
        Index = Mathf.Clamp(newIndex, 0, AsteroidManager.Instance.MaxAsteroids - 1);
        Focus = AsteroidManager.Instance.Asteroids[Index + 1];
        if (UpdateAsteroidPreview && AsteroidPreviewHandler.Instance)
        {
            AsteroidPreviewHandler.Instance.UpdateContent(Index, Focus.Level);
        }

        if (TutorialManager.Instance != null)
        {
            TutorialManager.Instance.TryExecuteGameAction(EGameAction.RotateAsteroidBelt, Focus.LevelIndex, Focus.Level.IsUnlocked);
        }
    }

    void ToggleScannerEffect(bool enabled)
    {
        if (ScannerEffect == null)
            return;

        enabled = false;
        ScannerEffect.GetComponent<Renderer>().enabled = enabled;
        foreach (Transform a in ScannerEffect)
        {
            a.GetComponent<Renderer>().enabled = enabled;
        }
    }

    /// <summary>
    /// Rotation is blocked while the camera is even slightly zoomed or any window is open.
    /// </summary>
    public override bool BlockRotation
    {
        get { return (Zoom > 0.005f || WindowManager.Instance.HasActiveWindow); }
    }

    /// <summary>
    /// Input is blocked whenever the tutorial refuses the rotate action. Unlike HandleIndexChanged,
    /// this does not check for a missing TutorialManager.
    /// </summary>
    public override bool BlockInput
    {
        get { return !TutorialManager.Instance.TryExecuteGameAction(EGameAction.RotateAsteroidBelt); }
    }

    #endregion
}
