/*
 * Drives one asteroid or comet level, from idle drifting in the asteroid field through playing it
 * to leaving it. The factory calls InitializeLevel right after spawning, before Unity runs Start,
 * which randomizes spin, scale and orbit values. TryStartGameLoop focuses this asteroid, hides the
 * others and the debris, and enters Landing. Update then runs the countdown, detects a triggered
 * win and plays the end sequence. Leaving counts down into GameOver, and TryExitGameLoop restores
 * the field. The static tuning values and default rotations are shared by every instance, and
 * every GameState assignment goes through a setter that can stop the flash effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AsteroidBase : MonoBehaviour
{
    [ExposeToEditor]
    public static float MaxMovementSpeed = 1.0f;                    // Maximum amount of movement speed of asteroids
    [ExposeToEditor]
    public static float MaxRotationSpeed = 4.0f;                  // Maximum amount of rotation speed of asteroids
    [ExposeToEditor]
    public static float RotationSlowdown = 35.0f;                  // Amount of slowdown when the player is not rotating the asteroid

    [ExposeToEditor]
    public static float MinMovementSpeed = 0.0f;                  // Minimum amount of movement speed of asteroids

    [ExposeToEditor]
    public static float MinDistance = 95.0f;                  // Minimum amount of distance from Maximum distance between asteroids
    [ExposeToEditor]
    public static float MaxDistance = 135.0f;                  // Maximum amount of distance from Minimum distance between asteroids

    [ExposeToEditor]
    public static float MaxYSpread = 5.0f;                   // Maximum amount of height asteroids may spawn randomly

    /// <summary>
    /// Start adds a random whole offset from -5 to 0 to this editor value before it is used for
    /// scale and sphere radii.
    /// </summary>
    public float Size = 0;
    public float SphereMinRadius { get; protected set; }
    public float SphereMaxRadius { get; protected set; }
    public bool RotateAsteroid = true;
    public bool TransformAsteroid = true;
    public int LevelIndex { get; private set; }
    public Level Level { get; private set; }
    public bool WinConditionTriggered { get; protected set; }
    public EAsteroidState AsteroidState { get; set; }
    /// <summary>
    /// Set in Start from the number of direct children, as 4 minus the count; three children give
    /// the value 1.
    /// </summary>
    public EAsteroidLayerState AsteroidLayerState { get; protected set; }
    public float AsteroidRevealValueOuter { get; set; }
    public float AsteroidRevealValueInner { get; set; }
    public float AsteroidRevealValueCore { get; set; }

    public bool SectorsVisible { get; protected set; }

    public System.Collections.Generic.Dictionary<EAsteroidLayerState, System.Collections.Generic.List<IResource>> AvailableResources { get; protected set; }

    public float Angle { get { return angle; } }
    /// <summary>
    /// distance is a 0..1 fraction chosen in Start; with the defaults, 0.5 gives 95 + 40 * 0.5 =
    /// 115.
    /// </summary>
    public float Distance { get { return (MinDistance + (MaxDistance - MinDistance) * distance); } }
    /// <summary>
    /// yOffset lies in -1..1, so with MaxYSpread 5 this ranges from -5 to 5.
    /// </summary>
    public float YOffset { get { return (MaxYSpread * yOffset); } }

    public int AmountOfEnergy { get; protected set; }
    public TimeSpan GameTime { get; protected set; }

    /// <summary>
    /// Every assignment runs the setter, so entering GameOver, Leaving or ResultScreen stops the
    /// flash effect, even when the value does not change.
    /// </summary>
    public EGameState GameState
    {
        get { return gameState; }
        set
        {
            gameState = value;

            if (gameState == EGameState.GameOver || gameState == EGameState.Leaving || gameState == EGameState.ResultScreen)
                FlashPostEffect.Instance.StopFlashSin();
        }
    }
    public float Health
    {
        get; protected set;
    }
    public float MaxHealth
    {
        get; protected set;
    }
    public float Score
    {
        get; protected set;
    }

    public System.Collections.Generic.List<ResourceTuple<Type, int, float>> Probs { get; set; }
    
    /// <summary>
    /// Static and shared by all asteroids; it must be assigned before any asteroid rotates in the
    /// None state, because the pitch axis is computed from it.
    /// </summary>
    public static Transform RotationCenterTransform;
     
    /// <summary>
    /// Each instance's Start overwrites these shared statics, so every asteroid uses the values
    /// rolled by whichever Start ran last.
    /// </summary>
    public static float DefaultPitchRotation;    
    public static float DefaultYawRotation;
    /// <summary>
    /// The landing countdown applies only to comets; other asteroids start with a zero timer.
    /// </summary>
    public TimeSpan MaxLandingTimer = new TimeSpan(0, 0, 4);
    public TimeSpan MaxLeavingTimer = new TimeSpan(0, 0, 1);

    /// <summary>
    /// Fixed at 0.5 in Start; with the defaults, the speed term Min + (Max - Min) * 0.5 is 0.5 per
    /// second.
    /// </summary>
    private float movementSpeed;
    private float yawRotationSpeed;
    private float pitchRotationSpeed;

    private float distance;
    private float yOffset;
    private float angle;

    private EGameState gameState;
    private TimeSpan landingTimer;
    private TimeSpan leavingTimer;
    private TimeSpan slowMotionTimer;

    /// <summary>
    /// Advances both this asteroid's own play time and the shared grid timer by the same amount.
    /// </summary>
    public void IncreaseGameTime(float seconds)
    {
        GameTime += TimeSpan.FromSeconds(seconds);
        BaseGrid.Instance.Timer += TimeSpan.FromSeconds(seconds);
    }

    /// <summary>
    /// Must run before Start or TryStartGameLoop, since both of them read Level. It takes the
    /// health from the level and clears the score.
    /// </summary>
    public void InitializeLevel(int levelIndex, Level level)
    {
        LevelIndex = levelIndex;
        Level = level;
        float maxHealth = Level.Health;
        Health = maxHealth;
        MaxHealth = maxHealth;

        Score = 0;
    }

    void Start()
    {
        yawRotationSpeed = UnityEngine.Random.Range(-0.4f, 0.4f);
        pitchRotationSpeed = UnityEngine.Random.Range(-0.4f, 0.4f);

        DefaultYawRotation = UnityEngine.Random.Range(-0.1f, 0.1f);
        DefaultPitchRotation = UnityEngine.Random.Range(-0.1f, 0.1f);
        
        // The integer overload excludes the upper bound, so the offset is one of -5 to 0.
        Size += UnityEngine.Random.Range(-5, 1);


        if (TransformAsteroid)
            transform.localScale = new Vector3(Size, Size, Size);

        distance = UnityEngine.Random.Range(0.0f, 1.0f);
        movementSpeed = 0.5f;
        yOffset = UnityEngine.Random.Range(-1.0f, 1.0f);

        GameState = EGameState.None;
        ToggleChildren();

        // The state comes from the child count, so it depends on how many layer children the
        // prefab carries.
        AsteroidLayerState = (EAsteroidLayerState)(4 - transform.childCount);
        SphereMinRadius = Size * 1.5f;
        SphereMaxRadius = Size * 1.5f;
        if (RotateAsteroid)
            transform.rotation = UnityEngine.Random.rotation;
    }

    /// <summary>
    /// Score grows by the full damage, even past zero health. Health is clamped at 0, and the
    /// explosion sound plays only on the hit that reaches 0, never for comets. Example: with Health
    /// 10, damage 15 gives Score +15 and Health 0 and plays the sound; later hits only add score.
    /// </summary>
    public void ReceiveDamage(float damage)
    {
        Score += damage;
        if (Health > 0)
        {
            Health = Mathf.Max(0.0f, Health - damage);
            if (Health == 0 && Level.AsteroidType != EAsteroidType.Comet) SFXManager.Instance.PlaySound(SFXManager.Instance.AsteroidExplosionSFX);
        }
    }

    /// <summary>
    /// If all requirements are fulfilled, game is won.
    /// </summary>
    public void TriggerWinCondition()
    {
        WinConditionTriggered = true;

        AddFinishLevelResources();

        PlayerStats.Instance.PlayerFinishedLevel(Level, true);

        GameManager.UnlockableContentDatabase.UpdateUnlocks(Level, LevelIndex);
    }

    /// <summary>
    /// Credits come from the destroyed block count. Comets turn the truncated score into a rare
    /// amount; other levels get a fixed amount. LevelStorage.Credits is overwritten while
    /// RareMaterials accumulates. A comet adds the same rare amount to four block types, and any
    /// other asteroid adds it to the single block type mapped from its asteroid type.
    /// </summary>
    public void AddFinishLevelResources()
    {
        int creditEnergy = ResourceManager.Instance.ConvertResourcesToCredits(Level, BaseGrid.Instance.BlocksDestroyed); //get credit reward
        int addRareEnergy = 0;

        if (Level.AsteroidType == EAsteroidType.Comet) //if comet
            addRareEnergy = CometConfig.Instance.Score2ResConversion.CalculateConversion(((int)Score)); //rareResourcesAmount for store in storage
        else //otherwise rareResourcesAmount is constant
            addRareEnergy = ResourceManager.GetEarnedRareResources(Level, Level.AsteroidType);

        BaseGrid.Instance.LevelStorage.Score = (int)Score;

        //Update credits
        ResourceManager.Instance.IncreaseCredits(creditEnergy);
        BaseGrid.Instance.LevelStorage.Credits = creditEnergy;

        //Update Resources
        EBlockType blockType = ResourceManager.GetBlockTypeByAsteroidType(Level.AsteroidType);

        BaseGrid.Instance.LevelStorage.RareMaterials += addRareEnergy;

        if (Level.AsteroidType == EAsteroidType.Comet) //if comet
        {
            ResourceManager.Instance.IncreaseResources(EBlockType.Iridium, addRareEnergy);
            Storage.Instance.IncreaseResource(EBlockType.Iridium, addRareEnergy);

            ResourceManager.Instance.IncreaseResources(EBlockType.OrganicNanotubes, addRareEnergy);
            Storage.Instance.IncreaseResource(EBlockType.OrganicNanotubes, addRareEnergy);

            ResourceManager.Instance.IncreaseResources(EBlockType.Petrochemicals, addRareEnergy);
            Storage.Instance.IncreaseResource(EBlockType.Petrochemicals, addRareEnergy);

            ResourceManager.Instance.IncreaseResources(EBlockType.Magnetite, addRareEnergy);
            Storage.Instance.IncreaseResource(EBlockType.Magnetite, addRareEnergy);
        }
        else
        {
            ResourceManager.Instance.IncreaseResources(blockType, addRareEnergy);

            Storage.Instance.IncreaseResource(blockType, addRareEnergy);
        }
    }

    public void ResetWinCondition()
    {
        WinConditionTriggered = false;
    }

    /// <summary>
    /// Only activates direct children; it never deactivates them.
    /// </summary>
    void ToggleChildren()
    {
        foreach (Transform child in transform)
            child.gameObject.SetActive(true);
    }

    /// <summary>
    /// Delegate method to be called when this asteroid should be clicked on.
    /// </summary>
    /// <returns>The success of the start game loop.</returns>
    public bool TryStartGameLoop()
    {
        if (TutorialManager.Instance.TryExecuteGameAction(EGameAction.StartGame, LevelIndex))
        {
            ResetWinCondition();

            Health = MaxHealth;
            Score = 0;

            // deactivate children of other asteroids
            GameObject asteroidsObject = GameObject.Find("AsteroidManagerGO");
            // Every asteroid under the manager except this one is hidden, so only the focused
            // asteroid stays visible.
            foreach (Transform asteroidTransform in asteroidsObject.transform)
                if (!asteroidTransform.Equals(transform)) asteroidTransform.gameObject.SetActive(false);

            //deactivate children of other debris
            GameObject debrisObject = GameObject.Find("DebrisManagerGO");
            foreach (Transform debrisTransform in debrisObject.transform)
                debrisTransform.gameObject.SetActive(false);

            // activate own children
            foreach (Transform child in transform)
                child.gameObject.SetActive(true);

            // switch state
            GameState = EGameState.Landing;
            AsteroidManager.Focus = transform;
            // A zero timer makes the first Landing update switch straight to Moving.
            landingTimer = (Level.AsteroidType == EAsteroidType.Comet) ? MaxLandingTimer : new TimeSpan();
            leavingTimer = MaxLeavingTimer;

            //toggle music
            if (Level.AsteroidType == EAsteroidType.Comet)
                BGMManager.Instance.CrossFade(BGMManager.Instance.CometClipBGM);
            else
                BGMManager.Instance.CrossFade(BGMManager.Instance.AsteroidBGM);

            // Opens the grid panel to input; TryExitGameLoop closes it again.
            GameObject.Find("GridPanel").GetComponent<CanvasGroup>().blocksRaycasts = true;
            GameObject.Find("GridPanel").GetComponent<CanvasGroup>().interactable = true;

            ToggleChildren();
            CameraHandler.Instance.UpdateCameraMode(ECameraMode.Focus);
            BaseGrid.Instance.Asteroid = this;
            // The grid is pointed at this asteroid before it is rebuilt from the level.
            BaseGrid.Instance.Rebuild(this.Level);

            return true;
        }
        return false;
    }
    /// <summary>
    /// Delegate method to be called when leaving an asteroid level.
    /// </summary>
    /// <returns>The success of exitting the game loop.</returns>
    public bool TryExitGameLoop()
    {
        if (GameState == EGameState.GameOver) {
            GameManager.InteractionState = EInteractionState.None;

            GameState = EGameState.None;

            // Should empty the storage and store the results to the player stats
            Player.StoreResources();

            // Show unlocks
            foreach (UnlockReward unlock in GameManager.UnlockableContentDatabase.UnlocksToShow)
            {
                UnlockRewardSpawner.SpawnUnlockRewardPopup(unlock);
            }
            GameManager.UnlockableContentDatabase.UnlocksToShow.Clear();

            //If is able to review, display review
            if (ReviewManager.Instance.ShouldShowReviewPopup() && !WindowManager.Instance.HasActiveWindow)
            {
                ReviewManager.Instance.ShowReviewPopup();
            }

            GameObject asteroidsObject = GameObject.Find("AsteroidManagerGO");
            foreach (Transform asteroidTransform in asteroidsObject.transform)
                asteroidTransform.gameObject.SetActive(true);
            foreach (Transform debrisTransform in GameObject.Find("DebrisManagerGO").transform)
                debrisTransform.gameObject.SetActive(true);

            ToggleChildren();

            GameObject.Find("GridPanel").GetComponent<CanvasGroup>().blocksRaycasts = false;
            GameObject.Find("GridPanel").GetComponent<CanvasGroup>().interactable = false;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Rotation runs at the physics step; inside FixedUpdate, Time.deltaTime yields the fixed step.
    /// </summary>
    public void FixedUpdate()
    {
        if (RotateAsteroid)
            UpdateAsteroidRotation();
    }

    public void Update()
    {
        // No per-frame game logic runs while idle, on the result screen or during the end
        // sequence.
        if (GameState != EGameState.None &&
            GameState != EGameState.ResultScreen &&
            GameState != EGameState.EndSequence)
        {
            // test for win condition
            if (GameState != EGameState.Leaving &&
                WinConditionTriggered &&
                BaseGrid.Instance.GridInteractionState == EGridInteractionState.None)
            {
                Level.TimesPlayedSuccessful++;
                Level.UpdateStoredData(Level, true);

                // For example, level 2 with five asteroids unlocks level 3.
                if (LevelIndex + 1 <= AsteroidManager.Instance.Asteroids.Count)
                    Level.Unlock(LevelIndex + 1);

                GameState = EGameState.EndSequence;

                // show the result window, if it hasn't been shown yet
                // or immediately (e.g. any other repeated win)
                if (Level.TimesPlayedSuccessful == 1)
                {
                    EndSequence endSequence = gameObject.AddComponent<EndSequence>();
                    endSequence.OnSequenceFinished += ShowResultWithDelay;
                    endSequence.StartSequence(0.4f);
                }
                else ShowResultWithDelay();

                BaseGrid.Instance.IsPaused = true;

            }

            // Runs in the win frame as well; EndSequence matches no case in the switch, so nothing
            // more happens.
            UpdateGameLoop();
        }
    }

    public void ShowResultWithDelay()
    {
        StartCoroutine(ShowResultWin(1f));
    }

    System.Collections.IEnumerator ShowResultWin(float delay)
    {
        yield return new WaitForSeconds(delay);
        ResultWindow result = WindowManager.Instance.ShowWindow<ResultWindow>();
        // The true flag is passed along with this asteroid to fill the result window.
        result.InitValues(this, true);
    }

    /// <summary>
    /// Places the asteroid on a circle around RotationCenterTransform at radius Distance and height
    /// YOffset, advancing angle in degrees about the Y axis.
    /// </summary>
    private void UpdateAsteroidPosition()
    {
        angle += Time.deltaTime * (MinMovementSpeed + (MaxMovementSpeed - MinMovementSpeed) * movementSpeed);

        Vector3 baseVector = (Vector3.forward * (MinDistance + (MaxDistance - MinDistance) * distance));
        Vector3 rotationVector = (Quaternion.Euler(0, angle, 0) * baseVector);
        Vector3 endVector = RotationCenterTransform.position + rotationVector + new Vector3(0, MaxYSpread * yOffset, 0);

        transform.position = endVector;
    }

    /// <summary>
    /// While idle, it adds a drift around world up and a tilt about the axis perpendicular to up
    /// and the direction to the centre. Player spin relative to the camera is always applied.
    /// Without input, each step removes 1/35 of the speed; for example, 0.4 becomes 0.4 - 0.4/35 ≈
    /// 0.3886.
    /// </summary>
    private void UpdateAsteroidRotation()
    {
        if (GameState == EGameState.None)
        {
            transform.Rotate(Vector3.up, DefaultYawRotation + (Time.deltaTime * (MinMovementSpeed + (MaxMovementSpeed - MinMovementSpeed) * movementSpeed)), Space.World);
            transform.Rotate(Vector3.Cross(Vector3.up, (RotationCenterTransform.position - transform.position)), DefaultPitchRotation, Space.World);
        }
        transform.Rotate(Camera.main.transform.up, yawRotationSpeed + (Time.deltaTime * (MinMovementSpeed + (MaxMovementSpeed - MinMovementSpeed) * movementSpeed)), Space.World);
        transform.Rotate(-Camera.main.transform.right, pitchRotationSpeed, Space.World);
        
        if (InputHandler.InputState == EInputState.None)
        {
            yawRotationSpeed -= (yawRotationSpeed / RotationSlowdown);
            pitchRotationSpeed -= (pitchRotationSpeed / RotationSlowdown);
        }
    }

    /// <summary>
    /// Moving has no per-frame work; the other states are ignored here.
    /// </summary>
    private void UpdateGameLoop()
    {
        switch (GameState)
        {
            case EGameState.Landing: UpdateGameStateLanding(); break;
            case EGameState.Moving: UpdateGameStateMoving(); break;
            case EGameState.Leaving: UpdateGameStateLeaving(); break;
        }
    }

    /// <summary>
    /// The countdown runs only once camera zoom reaches 0.99. The StartSequence text pulses: scale
    /// is 1 + frac² / 2 and alpha is frac, where frac is the fractional seconds left. At 2.5 s
    /// left, frac 0.5 gives scale 1.125, alpha 0.5 and the text "2"; at 1 s or less the text reads
    /// "GO!". At zero it enters Moving with a fresh leaving timer.
    /// </summary>
    private void UpdateGameStateLanding()
    {

        // update landing sequence popup
        if (CameraHandler.Instance.Zoom >= 0.99f)
            landingTimer -= TimeSpan.FromSeconds(UnityEngine.Time.deltaTime);

        float value = 1 + Mathf.Pow(((float)landingTimer.TotalSeconds) % 1, 2) / 2;
        (GameObject.Find("StartSequence").GetComponent<RectTransform>()).localScale = new Vector3(value, value, 1);

        GameObject.Find("StartSequence").GetComponent<CanvasGroup>().alpha = ((float)landingTimer.TotalSeconds) % 1;

        if (landingTimer.TotalSeconds > 1)
            GameObject.Find("StartSequence").GetComponent<Text>().text = ((int)landingTimer.TotalSeconds).ToString();
        else
            GameObject.Find("StartSequence").GetComponent<Text>().text = "GO!";

        if (landingTimer.TotalMilliseconds <= 0)
        {
            leavingTimer = MaxLeavingTimer;
            GameState = EGameState.Moving;
        }
    }

    private void UpdateGameStateMoving()
    {
    }

    /// <summary>
    /// After the leaving timer runs out, it sets GameOver so that TryExitGameLoop succeeds. That
    /// call resets the state to None, and then the camera and focus are reset; comets also return
    /// to the galaxy map.
    /// </summary>
    private void UpdateGameStateLeaving() {
        if (leavingTimer.TotalMilliseconds > 0) {
            leavingTimer -= TimeSpan.FromSeconds(UnityEngine.Time.deltaTime);
        } else {
            GameState = EGameState.GameOver;
            if (TryExitGameLoop()) {
                CameraHandler.Instance.UpdateCameraMode(ECameraMode.Default);
                AsteroidManager.Focus = null;
                if (Level.AsteroidType == EAsteroidType.Comet)
                {
                    GameManager.Instance.GoToGalaxyMap();
                }
            }
        }
    }

    /// <summary>
    /// Spawns an effect close to where the player would see that transform.
    /// </summary>
    public void SpawnEffectAtRandomLocation()
    {
        // return if there's no mesh filter
        if (transform.GetComponent<MeshFilter>() == null) return;

        Mesh mesh = transform.GetComponent<MeshFilter>().mesh;

        // prepare a list to track all possible spawn locations,
        // only the outermost asteroids have to be considered
        List<int> randomPoints = new List<int>();
        for (int i=0; i<mesh.colors.Length; i++)
            if (mesh.colors[i].a <= 0)
            randomPoints.Add(i);

        // With no candidates, Range(0, 0) returns 0, so vertex 0 is used.
        int randomIndex = UnityEngine.Random.Range(0, randomPoints.Count);
        int vertexIndex = randomPoints.Count > 0 ? randomPoints[randomIndex] : randomIndex;

        var particle = (Instantiate(AsteroidManager.Instance.ExplosionPrefab, transform.TransformPoint(mesh.vertices[vertexIndex]), Quaternion.LookRotation(mesh.normals[vertexIndex])) as Transform);
        // The effect is parented so it follows the asteroid's spin, and it is destroyed after 3
        // seconds.
        particle.SetParent(transform, true);

        Destroy(particle.gameObject, 3);
    }

    /// <summary>
    /// Each call moves a speed a third of the way toward the target, clamped to ±MaxRotationSpeed;
    /// from 0 toward 3 it goes 1, then 1.667.
    /// </summary>
    public void SetRotationSpeed(float newYawRotationSpeed, float newPitchRotationSpeed)
    {
        yawRotationSpeed = Mathf.Clamp(yawRotationSpeed + (newYawRotationSpeed - yawRotationSpeed) / 3, -MaxRotationSpeed, MaxRotationSpeed);
        pitchRotationSpeed = Mathf.Clamp(pitchRotationSpeed + (newPitchRotationSpeed - pitchRotationSpeed) / 3, -MaxRotationSpeed, MaxRotationSpeed);
    }

    /// <summary>
    /// Only sets the state; the cleanup lives in TryExitGameLoop, which requires GameOver.
    /// </summary>
    public void GiveUp()
    {
        GameState = EGameState.GameOver;
    }
}
