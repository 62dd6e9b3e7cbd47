/*
 * Keeps the asteroid objects of the belt in a dictionary keyed by level number and drives the HUD
 * that sits over the focused one. SpawnAsteroids builds the dictionary from BaseGrid.Levels and
 * points the camera at the highest unlocked level. Each frame, Update shows only the asteroids
 * near the camera's current rotation and calls UpdateSummaryPanel. That method reads
 * CameraHandler.Focus and CameraHandler.Zoom to drive the timer text, HP bars, finger indicator,
 * panel fades and camera viewport. Awake must run before Start, because Start replaces the UI
 * references by looking up scene objects by name, and UpdateSummaryPanel relies on all of them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class AsteroidManager : MonoBehaviour
{
    #region SINGLETON
    private static AsteroidManager instance;

    
    /// <summary>
    /// Falls back to a scene search the first time it is read before Awake has run, and caches the
    /// result. Awake then overwrites it with this component.
    /// </summary>
    public static AsteroidManager Instance
    {
        get { return instance ?? (instance = FindObjectOfType<AsteroidManager>()); }
        set { instance = value; }
    }
    #endregion

    #region PUBLIC_MEMBERS

    /// <summary>
    /// SpawnAsteroids overwrites this with the number of levels, and CameraHandler.Start reads it
    /// to set the upper rotation limit.
    /// </summary>
    [ExposeToEditor("Number of asteroids", "")]
    public int MaxAsteroids = 60;

    public Transform[] AsteroidMeshes;
    public Transform[] SectorPrefabs;

    public RectTransform HPDamagePanel;
    public RectTransform HPPanel;
    public Text HPText;
    public GameObject StartButton;
    public GameObject FingerIndicator;
    public RectTransform GridBasePanel;
    public CanvasGroup HPBasePanel;
    public CanvasGroup SummaryPanel;
    public LocalizedText AsteroidTimer;

    /// <summary>
    /// When true, Awake registers every AsteroidBase already in the scene, with keys starting at 1
    /// in the order the scene search returns them.
    /// </summary>
    public bool CollectExistingAsteroids;
    public Transform ExplosionPrefab;
    #endregion

    
    #region PRIVATE_MEMBERS

    /// <summary>
    /// CameraHandler looks asteroids up as Index + 1, so the keys are 1-based level numbers.
    /// </summary>
    public Dictionary<int, AsteroidBase> Asteroids = new Dictionary<int, AsteroidBase>();

    /// <summary>
    /// HandleCameraPreviewAsteroid takes the AsteroidBase component from this transform, so it must
    /// be set and carry that component before input reaches that method.
    /// </summary>
    public static Transform Focus;

    public static Transform LockIcons;

    /// <summary>
    /// Assigned from string keys in Start, and read each frame by UpdateSummaryPanel to label the
    /// landing, leaving and moves states.
    /// </summary>
    private LocalizedString landingText;
    private LocalizedString leavingText;
    private LocalizedString movesText; 
    #endregion

    #region PRIVATE_METHODS

    private void Awake()
    {
        Instance = this;
        // GameObject.Find only returns active objects, so an object named LockIcons must be active
        // in the scene, or reading .transform throws.
        LockIcons = GameObject.Find("LockIcons").transform;
        AsteroidBase.RotationCenterTransform = transform;

        if (CollectExistingAsteroids)
        {
            var asteroids = FindObjectsOfType<AsteroidBase>();
            for (int i = 0; i < asteroids.Length; i++)
            {
                // The keys start at 1, matching the 1-based lookups done by CameraHandler.
                Asteroids.Add(i + 1, asteroids[i]);
            }
        }
    }

    private void Start()
    {
        // Every name below must match an active scene object, or GetComponent is called on null
        // and Start throws. These lookups replace any references set in the Inspector.
        HPDamagePanel = GameObject.Find("HPDamagePanel").GetComponent<RectTransform>();
        HPPanel = GameObject.Find("HPPanel").GetComponent<RectTransform>();
        HPText = GameObject.Find("HPText").GetComponent<Text>();
        
        StartButton = GameObject.Find("Start_button");
        FingerIndicator = GameObject.Find("FingerIndicator");

        GridBasePanel = GameObject.Find("GridBasePanel").GetComponent<RectTransform>();
        HPBasePanel = GameObject.Find("HPBasePanel").GetComponent<CanvasGroup>();
        SummaryPanel = GameObject.Find("SummaryPanel").GetComponent<CanvasGroup>();
        AsteroidTimer = GameObject.Find("AsteroidTimer").GetComponent<LocalizedText>();

        landingText = "AsteroidLoading";
        leavingText = "AsteroidLeaving";
        movesText = "AsteroidMoves";
    }

    private void Update()
    {
        RaycastHit hit = new RaycastHit();
        Ray ray = new Ray();

        if (InputHandler.InputState != EInputState.NoneState)
        {
            ray = Camera.main.ScreenPointToRay(InputHandler.LastTouchPosition);
        }

        var isHit = Physics.Raycast(ray, out hit);
        if (isHit)
        {
            isHit = hit.collider.transform.GetParentWithScript<AsteroidBase>(true) != null;
        }

        foreach (var aster in Asteroids)
        {
            // Only asteroids within 100 of the camera rotation plus 45 stay active. For example,
            // with a spacing of 10 and Rotation 100, key 5 gives |50 - 145| = 95 and is shown,
            // while key 30 gives |300 - 145| = 155 and is hidden.
            var shouldActivate = Mathf.Abs((aster.Key) * AsteroidFactory.DegreeBetweenAsteroids - (CameraHandler.Instance.Rotation + 45)) < 100;
            aster.Value.gameObject.SetActive(shouldActivate);
        }

        UpdateSummaryPanel();
    }

    void HandleCameraPreviewAsteroid(bool isHit, RaycastHit hitInfo)
    {
        if (InputHandler.InputState != EInputState.EndTouch)
        {
            float rotationSpeedToSet;
            float tilt;
            // A press counts as a drag only after 0.2 seconds or 10 units of finger movement, so
            // short taps leave the spin and tilt at zero. A drag delta of 50 becomes -5 and is
            // clamped to -3.
            if (InputHandler.TouchDuration >= 0.2f || InputHandler.FingerDrag.magnitude >= 10)
            {
                rotationSpeedToSet = Mathf.Clamp(InputHandler.DPIIndependentDeltaDrag.x * -0.1f, -3, 3);
                tilt = Mathf.Clamp(InputHandler.DPIIndependentDeltaDrag.y * -0.1f, -3, 3);
            }
            else
            {
                rotationSpeedToSet = 0;
                tilt = 0;
            }

            if (InputHandler.InputState != EInputState.NoneState)
            {
                Focus.GetComponent<AsteroidBase>().SetRotationSpeed(rotationSpeedToSet, tilt);
            }
        }
    }

    #endregion

    /// <summary>
    /// Only forgets the registrations; the asteroid GameObjects stay in the scene.
    /// </summary>
    public void ClearAsteroids()
    {
        Asteroids.Clear();
    }

    public void SpawnAsteroids(int maxAsteroids)
    {
        // The level count is used instead of the argument, and it must be set before the loop,
        // because SpawnAsteroid passes MaxAsteroids to the factory.
        MaxAsteroids = BaseGrid.Levels.Count;
        var activateIndex = 0;

        Asteroids.Clear();
        foreach (var level in BaseGrid.Levels)
        {
            Asteroids.Add(level.Key, SpawnAsteroid(level.Key, level.Value));
            // Tracks the highest unlocked level key. If that key is 4, the camera jumps to index
            // 3; if no level is unlocked, it jumps to 0.
            if (level.Value.IsUnlocked && level.Key > activateIndex)
            {
                activateIndex = level.Key;
            }
        }

        // Subtracting 0.01 keeps the rotation just inside the last asteroid's slot, mirroring the
        // LowerClamp of 0.01 set by CameraHandler.
        CameraHandler.Instance.UpperClamp = MaxAsteroids * AsteroidFactory.DegreeBetweenAsteroids - 0.01f;
        CameraHandler.Instance.JumpTo(System.Math.Max(activateIndex - 1, 0));
    }

    private AsteroidBase SpawnAsteroid(int index, Level level)
    {
        // Returns the existing asteroid for a key already registered, so a repeated key yields the
        // same object and nothing new is spawned.
        if (Asteroids.ContainsKey(index))
        {
            return Asteroids[index];
        }

        // Random.Range with int bounds excludes the maximum, so the index is valid for any
        // non-empty mesh array.
        var original = AsteroidMeshes[Random.Range(0, AsteroidMeshes.Length)];
        var go = AsteroidFactory.SpawnAsteroid(original, level, index, MaxAsteroids);
        // Parented to the manager, whose transform Awake set as the rotation centre.
        go.transform.parent = transform;
        return go;
    }

    /// <summary>
    /// Refreshes every HUD element once per frame from the focused asteroid, its game state and the
    /// camera zoom. Panels fade with Zoom, and the start button is enabled only while something is
    /// in focus.
    /// </summary>
    public void UpdateSummaryPanel()
    {
        if (CameraHandler.Focus != null)
        {
            var focus = CameraHandler.Focus;
            if (focus != null)
            {
                // The colour is reset to white every frame, so the red warning below lasts only
                // while its condition holds.
                AsteroidTimer.color = Color.white;
                switch (focus.GameState)
                {
                    case EGameState.Landing:
                        // Adds 0 to 3 trailing dots, cycling three steps a second. At Time.time
                        // 1.5, (int)4.5 is 4, and 4 % 4 gives 0 dots.
                        AsteroidTimer.text = landingText.Text + new string('.', ((int)(Time.time * 3) % 4));
                        AsteroidTimer.fontStyle = FontStyle.Italic;
                        break;
                    case EGameState.Leaving:
                        AsteroidTimer.text = leavingText.Text + new string('.', ((int)(Time.time * 3) % 4));
                        AsteroidTimer.fontStyle = FontStyle.Italic;
                        break;
                    case EGameState.Moving:
                    case EGameState.GameOver:
                        switch (BaseGrid.Instance.WinCondition)
                        {
                            case EWinCondition.Time:
                                AsteroidTimer.text = string.Format("<size=32>{0:D2}:{1:D2}</size>", BaseGrid.Instance.Timer.Minutes, BaseGrid.Instance.Timer.Seconds);
                                AsteroidTimer.fontStyle = FontStyle.Bold;
                                // In the last ten seconds, the red channel pulses between 0.8 and
                                // 1.0 as sin(15t) / 10 swings.
                                if (BaseGrid.Instance.Timer.TotalSeconds <= 10)
                                {
                                    AsteroidTimer.color = new Color(0.9f + Mathf.Sin(Time.time * 15) / 10, 0.1f, 0.1f); 
                                }
                                break;
                            case EWinCondition.Moves:
                                AsteroidTimer.text = string.Format("<size=50>{0}</size><size=22>\n{1}</size>", BaseGrid.Instance.MovesLeft, movesText.Text);
                                AsteroidTimer.fontStyle = FontStyle.Bold;
                                if (BaseGrid.Instance.MovesLeft <= 3)
                                {
                                    AsteroidTimer.color = new Color(0.9f + Mathf.Sin(Time.time * 15) / 10, 0.1f, 0.1f);
                                }
                                break;
                        }
                        break;
                    
                    // The end sequence shows the moves counter without the low-moves warning
                    // colour.
                    case EGameState.EndSequence:
                        AsteroidTimer.text = string.Format("<size=50>{0}</size><size=22>\n{1}</size>", BaseGrid.Instance.MovesLeft, movesText.Text);
                        AsteroidTimer.fontStyle = FontStyle.Bold;
                        break;
                }
            }

            // HP bars are driven only while zoomed in on a focus whose type is not the plain
            // Asteroid type, and their scales are clamped to the 0 to 1 range.
            if (CameraHandler.Instance.Zoom > 0f && focus.Level.AsteroidType != EAsteroidType.Asteroid)
            {
                HPDamagePanel.localScale = new Vector3(BaseGrid.Instance == null ? 1 : Mathf.Clamp01(BaseGrid.Instance.DamagePreviewLength), 1, 1);
                HPPanel.localScale = new Vector3(BaseGrid.Instance == null ? 1 : Mathf.Clamp01(BaseGrid.Instance.HealthBarLength), 1, 1);
                HPText.text = Mathf.CeilToInt(focus.Health) + " / " + (int)focus.MaxHealth;
            }
            StartButton.ButtonsEnabled(true);
        }
        else
        {
            StartButton.ButtonsEnabled(false);
        }

        // The finger indicator follows the touch only while zoomed in on a grid. Its local z is
        // zeroed and it is then clamped between the world positions of the first and last grid
        // cells.
        if (CameraHandler.Instance.Zoom > 0f && InputHandler.InputState != EInputState.NoneState && (bool)BaseGrid.Instance)
        {
            FingerIndicator.GetComponent<RectTransform>().position = new Vector3(InputHandler.LastTouchPosition.x, InputHandler.LastTouchPosition.y, 0);

            Vector3 localPos = FingerIndicator.transform.localPosition;
            localPos.z = 0;
            FingerIndicator.transform.localPosition = localPos;
            
            // Clamp FingerIndicator position to grid.
            Vector3 fingerPosition = FingerIndicator.transform.position;
            Vector3 firstCellPosition = BaseGrid.Instance.Cells[0, 0].transform.position;
            Vector3 lastCellPosition = BaseGrid.Instance.Cells[BaseGrid.Instance.Width - 1, BaseGrid.Instance.Height - 1].transform.position;
            fingerPosition.x = Mathf.Clamp(fingerPosition.x, firstCellPosition.x, lastCellPosition.x);
            // Cells[0, 0] is taken as the top-left and the last cell as the bottom-right, so the
            // last cell's y is the minimum and the first cell's y is the maximum.
            fingerPosition.y = Mathf.Clamp(fingerPosition.y, lastCellPosition.y, firstCellPosition.y);
            FingerIndicator.transform.position = fingerPosition;
        }

        // Slides the grid panel up with zoom. With a panel height of 400, y goes from -440 at Zoom
        // 0, fully hidden, to 0 at Zoom 1.
        GridBasePanel.anchoredPosition3D = new Vector3(0, Mathf.Lerp(-GridBasePanel.sizeDelta.y - 40, 0, CameraHandler.Instance.Zoom), 0);

        if (CameraHandler.Focus == null)
        {
            HPBasePanel.alpha = 0;
        }
        else
        {
            var hp = false;
            if (CameraHandler.Focus != null)
            {
                // The HP panel shows only when some objective of the focused level is of type
                // DestroyAsteroid; null objectives are skipped.
                for (var i = 0; i < CameraHandler.Focus.Level.Objectives.Length; i++)
                {
                    if (CameraHandler.Focus.Level.Objectives[i] != null && CameraHandler.Focus.Level.Objectives[i].ObjectiveType == EObjectiveType.DestroyAsteroid)
                    {
                        hp = true;
                    }
                }
            }

            HPBasePanel.alpha = hp ? CameraHandler.Instance.Zoom : 0;
        }

        if (CameraHandler.Focus != null)
        {
            if (CameraHandler.Focus.GameState == EGameState.Moving || CameraHandler.Focus.GameState == EGameState.Landing)
            {
                if (CameraHandler.Focus.Level.AsteroidType == EAsteroidType.Asteroid)
                {
                    // HighScoreText is looked up by name every frame while a plain asteroid is
                    // landing or moving.
                    GameObject.Find("HighScoreText").GetComponent<Text>().text = Mathf.CeilToInt(CameraHandler.Focus.Score).ToString();
                }
            }
        }    

        LockIcons.gameObject.SetActive(CameraHandler.Instance.CameraMode == ECameraMode.Default);

        // Shrinks the camera viewport to the top of the screen as zoom rises. For a 1080x1920
        // portrait screen, (1920 - 1080) / 1920 = 0.4375, raised to the floor of 0.46, so at Zoom
        // 1 the camera renders the top 46% of the screen.
        var biggerPanel = Mathf.Lerp(1f, Mathf.Max(0.46f, (Screen.height - (float)Screen.width) / Screen.height), CameraHandler.Instance.Zoom);
        Camera.main.rect = new Rect(0f, 1f - biggerPanel, 1f, biggerPanel);

        // The summary panel fades with zoom and takes input only while Zoom is above zero.
        SummaryPanel.alpha = CameraHandler.Instance.Zoom;
        SummaryPanel.interactable = CameraHandler.Instance.Zoom != 0;
        SummaryPanel.blocksRaycasts = CameraHandler.Instance.Zoom != 0;
    }
}
