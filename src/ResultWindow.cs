/*
 * End-of-level result screen for both wins and losses. OnShow runs Init, which finds the child
 * texts and buttons by path and sets the counters to 0. InitValues copies the totals from the
 * level storage, chooses the buttons, title and bubble for win or loss, and notifies the tutorial
 * and tracking. OnShowComplete starts Update, which counts credits, the asteroid's resource,
 * diamonds and energy up one after another. The first button either leaves the level after a win
 * or pays energy to replay after a loss; the second, back and close buttons leave.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class ResultWindow : Window
{
    #region Constants
    #endregion

    #region Properties
    /// <summary>
    /// Idle does nothing. From ShowCredits the order is ShowResource, ShowDiamonds, ShowEnergy, and
    /// then Idle again.
    /// </summary>
    public EResultScreenState ResultScreenState { get; private set; }
    public bool PlayedSuccessful { get; private set; }

    /// <summary>
    /// Each total has a Show counterpart that Update moves toward it. These start at 0, and each
    /// resource has its own counter, so no counter is shared between stages.
    /// </summary>
    public int Credits { get; private set; }
    public int ShowCredits { get; private set; }
    public int Resources { get; private set; }
    public int ShowResources { get; private set; }
    public int Diamonds { get; private set; }
    public int ShowDiamonds { get; private set; }
    public int Energy { get; private set; }
    public int ShowEnergy { get; private set; }
    public AsteroidBase Asteroid { get; private set; }
    #endregion

    #region UI Stuff
    /// <summary>
    /// Public and not looked up in Init. InitValues sets its sprite to the icon for the asteroid's
    /// block type.
    /// </summary>
    public Image ResourceIcon;

    LocalizedText ResultScreenTitle;
    LocalizedText ResultScreenBubble;

    Text ResultScreenCredits;
    Text ResultScreenResource;
    Text ResultScreenDiamonds;
    Text ResultScreenEnergy;

    GameObject NextLevelButton;
    GameObject ReplayButton;
    GameObject EndLevelButton;
    #endregion

    #region Methods and Functions
    /// <summary>
    /// All paths are relative to this window's transform. A missing child makes Find return null,
    /// and the GetComponent call after it throws. InitValues uses these fields, so Init must run
    /// first.
    /// </summary>
    void Init()
    {
        ResultScreenState = EResultScreenState.Idle;

        ResultScreenTitle = transform.Find("ResultScreenTitleText").GetComponent<LocalizedText>();
        ResultScreenBubble = transform.Find("Dialogue/ResultScreenBubbleText").GetComponent<LocalizedText>();

        ResultScreenCredits = transform.Find("ResultScreenResources/ResultScreenCredits/ResultScreenCreditsText_1").GetComponent<Text>();
        ResultScreenResource = transform.Find("ResultScreenResources/ResultScreenResource/ResultScreenResourceText").GetComponent<Text>();
        ResultScreenDiamonds = transform.Find("ResultScreenResources/ResultScreenResourceDiamond/ResultScreenDiamondText").GetComponent<Text>();
        ResultScreenEnergy = transform.Find("ResultScreenResources/ResultScreenResourceEnergy/ResultScreenEnergyText").GetComponent<Text>();

        NextLevelButton = transform.Find("NextLevelButton").gameObject;
        ReplayButton = transform.Find("ReplayButton").gameObject;
        EndLevelButton = transform.Find("EndLevelButton").gameObject;

        ResultScreenCredits.text = "0";
        ResultScreenResource.text = "0";
        ResultScreenDiamonds.text = "0";
        ResultScreenEnergy.text = "0";
    }
    #endregion

    #region Window Stuff
    protected override void OnShow()
    {
        base.OnShow();

        Init();
    }

    protected override void OnShowComplete()
    {
        base.OnShowComplete();

        // Counting starts only once the show transition has finished.
        ResultScreenState = EResultScreenState.ShowCredits;
    }

    protected override void OnHide()
    {
        base.OnHide();

        ResultScreenState = EResultScreenState.Idle;
    }

    public override void OnBackButtonPressed()
    {
        base.OnBackButtonPressed();

        Asteroid.GameState = EGameState.Leaving;
        WindowManager.Instance.HideActiveWindow();
    }

    public void OnCloseButtonPressed()
    {
        Asteroid.GameState = EGameState.Leaving;
        WindowManager.Instance.HideActiveWindow();
    }

    /// <summary>
    /// Each frame moves the current stage one step. The step is 5% of the remaining distance,
    /// rounded up, so it is at least 1 while below the target and lands exactly on it.
    /// </summary>
    private void Update()
    {
        switch (ResultScreenState)
        {
            case EResultScreenState.ShowCredits:
                {
                    // Example with Credits 200 from 0: the steps are ceil(10)=10, then
                    // ceil(9.5)=10, and so on. Once about 20 or fewer remain, each step is 1.
                    ShowCredits += Mathf.CeilToInt((Credits - ShowCredits) * 0.05f);

                    // N0 groups the thousands with the dot set as separator. So 12345 shows as
                    // 12.345 and 1234567 as 1.234.567, with no decimals.
                    ResultScreenCredits.text = ShowCredits.ToString("N0", new System.Globalization.NumberFormatInfo { NumberGroupSeparator = "." });

                    if (ShowCredits == Credits)
                    {
                        ResultScreenState = EResultScreenState.ShowResource;
                    }
                }
                break;

            case EResultScreenState.ShowResource:
                {
                    ShowResources += Mathf.CeilToInt((Resources - ShowResources) * 0.05f);

                    ResultScreenResource.text = ShowResources.ToString();

                    if (ShowResources == Resources)
                    {
                        ResultScreenState = EResultScreenState.ShowDiamonds;
                    }
                }
                break;

            case EResultScreenState.ShowDiamonds:
                {
                    ShowDiamonds += Mathf.CeilToInt((Diamonds - ShowDiamonds) * 0.05f);

                    ResultScreenDiamonds.text = ShowDiamonds.ToString();

                    if (ShowDiamonds == Diamonds)
                    {
                        ResultScreenState = EResultScreenState.ShowEnergy;
                    }
                }
                break;
            case EResultScreenState.ShowEnergy:
                {
                    ShowEnergy += Mathf.CeilToInt((Energy - ShowEnergy) * 0.05f);

                    ResultScreenEnergy.text = ShowEnergy.ToString();

                    if (ShowEnergy == Energy)
                    {
                        // The energy stage is the last one and returns to Idle, which stops all
                        // updates.
                        ResultScreenState = EResultScreenState.Idle;
                    }
                }
                break;
        }
    }
    #endregion

    /// <summary>
    /// Marks the asteroid as being in the result screen and keeps it, along with the win flag, for
    /// the button handlers. Totals come from BaseGrid's level storage at call time. Because it uses
    /// the button and text fields, the window must already have run Init through OnShow.
    /// </summary>
    public void InitValues(AsteroidBase asteroid, bool success)
    {
        asteroid.GameState = EGameState.ResultScreen;
        PlayedSuccessful = success;
        Asteroid = asteroid;

        // Log Values
        Credits = BaseGrid.Instance.LevelStorage.Credits;
        Resources = BaseGrid.Instance.LevelStorage.RareMaterials;
        Diamonds = BaseGrid.Instance.LevelStorage.Diamonds;
        Energy = BaseGrid.Instance.LevelStorage.Energy;

        // A win shows only the next-level button and plays the win sound. A loss shows replay and
        // end-level, and sets the replay button's label to the energy cost of retrying.
        if (PlayedSuccessful)
        {
            NextLevelButton.SetActive(true);
            ReplayButton.SetActive(false);
            EndLevelButton.SetActive(false);

            // Sound
            SFXManager.Instance.PlaySound(SFXManager.Instance.GameWonSFX);
        }
        else
        {
            ReplayButton.transform.Find("ResultScreenButton_Text_Cost").GetComponent<Text>().text = EnergyManager.GetCost(Asteroid.Level.AsteroidType, Asteroid.LevelIndex).ToString();

            NextLevelButton.SetActive(false);
            ReplayButton.SetActive(true);
            EndLevelButton.SetActive(true);
        }

        // The resource icon is chosen by mapping the asteroid type to a block type, then looking
        // up BaseBlock.Icons for it.
        EBlockType blockType = ResourceManager.GetBlockTypeByAsteroidType(asteroid.Level.AsteroidType);
        ResourceIcon.sprite = BaseBlock.Icons[blockType];

        ResultScreenTitle.Identifier = !PlayedSuccessful ? "ResultscreenLostTitle" : "ResultscreenWonTitle";
        ResultScreenBubble.Identifier = !PlayedSuccessful ? "ResultscreenLostBubbletext" : "ResultscreenWonBubbletext";

        // A win is reported to the tutorial as a WinGame action for this level index. A loss is
        // reported to the tutorial and also tracked as a level end.
        if (success)
        {
            TutorialManager.Instance.TryExecuteGameAction(EGameAction.WinGame, asteroid.LevelIndex);
        }
        else
        {
            TutorialManager.Instance.LoseOrAbortGame();
            TrackingDNA.Instance.LevelEnded(Asteroid.Level, success, false);
        }
    }

    /// <summary>
    /// After a win this leaves the level. After a loss it retries: energy is spent and the game
    /// loop restarted, or the energy shop opens if the energy can't be used.
    /// </summary>
    public void OnFirstButtonPressed()
    {
        if (PlayedSuccessful)
        {
            Asteroid.GameState = EGameState.Leaving;
            WindowManager.Instance.HideActiveWindow();
        }
        else
        {
            if (EnergyManager.Instance.TryUse(EnergyManager.GetCost(Asteroid.Level.AsteroidType, Asteroid.LevelIndex)))
            {
                WindowManager.Instance.HideActiveWindow();
                // The window is hidden first, and GameState is reset to None before
                // TryStartGameLoop is called.
                Asteroid.GameState = EGameState.None;
                Asteroid.TryStartGameLoop();
            }
            else
            {
                WindowManager.Instance.ShowWindow<BuyEnergyWindow>();
            }
        }
    }

    /// <summary>
    /// Always leaves the level, whatever the result.
    /// </summary>
    public void OnSecondButtonPressed()
    {
        Asteroid.GameState = EGameState.Leaving;
        WindowManager.Instance.HideActiveWindow();
    }
}
