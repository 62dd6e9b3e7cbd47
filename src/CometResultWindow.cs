/*
 * Runs a comet result screen that counts score, credits and resources up from zero, one after
 * another. OnShow runs Init, which finds the scene's text fields and sets them to 0. InitValues
 * copies the totals from the grid's level storage and plays the win sound, and OnShowComplete
 * starts the count. Update then steps through the ECometResultScreenState stages each frame, with
 * one running counter shared by all stages, until the state is back at Idle. The back, close and
 * first buttons all set the stored asteroid to Leaving and hide the active window.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class CometResultWindow : Window
{
    #region Properties

    /// <summary>
    /// Selects what Update is counting. Idle does nothing. From ShowScore the order is Score,
    /// Credits, Diamonds, Iridium, Nanotubes, Petrochemicals, Magnetites, and then Idle again.
    /// </summary>
    public ECometResultScreenState State { get; private set; }
    public int Score { get; private set; }
    public int Credits { get; private set; }
    public int Diamonds { get; private set; }
    public int Iridium { get; private set; }
    public int Nanotubes { get; private set; }
    public int Petrochemicals { get; private set; }
    public int Magnetites { get; private set; }

    #endregion

    #region Local Vars

    /// <summary>
    /// Running value shared by every count-up stage. Each stage sets it back to 0 when it reaches
    /// its target, so the next stage starts from zero.
    /// </summary>
    private int CurShownValue;
    /// <summary>
    /// Set only by InitValues. Every button handler dereferences it, so InitValues has to run
    /// before any button is pressed.
    /// </summary>
    private AsteroidBase Asteroid;

    #region UI Stuff

    Text ResultScreenScore;
    Text ResultScreenCredits;
    Text ResultScreenDiamonds;
    Text ResultScreenIridium;
    Text ResultScreenNanotubes;
    Text ResultScreenPetrochemicals;
    Text ResultScreenMagnetites;

    GameObject ResultScreenButton_1;
    #endregion
    #endregion

    #region Methods and Functions
    /// <summary>
    /// Looks up the text fields and the first button by name across the whole scene. If an object
    /// is missing, Find returns null and the GetComponent call after it throws. Every field shows 0
    /// until Update counts it up.
    /// </summary>
    void Init()
    {
        State = ECometResultScreenState.Idle;

        ResultScreenScore = GameObject.Find("HighscoreText").GetComponent<Text>();
        ResultScreenCredits = GameObject.Find("ResultScreenCreditsText").GetComponent<Text>();
        ResultScreenDiamonds = GameObject.Find("ResultScreenDiamondText").GetComponent<Text>();
        ResultScreenIridium = GameObject.Find("ResultScreenIridiumText").GetComponent<Text>();
        ResultScreenNanotubes = GameObject.Find("ResultScreenGrapheneText").GetComponent<Text>();
        ResultScreenPetrochemicals = GameObject.Find("ResultScreenPetrochemicalsText").GetComponent<Text>();
        ResultScreenMagnetites = GameObject.Find("ResultScreenMagnetitesText").GetComponent<Text>();

        ResultScreenButton_1 = GameObject.Find("ResultScreenButton_1");

        ResultScreenScore.text = "0";
        ResultScreenCredits.text = "0";
        ResultScreenDiamonds.text = "0";
        ResultScreenIridium.text = "0";
        ResultScreenNanotubes.text = "0";
        ResultScreenPetrochemicals.text = "0";
        ResultScreenMagnetites.text = "0";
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

        // Counting starts only once the show transition has finished, not in OnShow.
        State = ECometResultScreenState.ShowScore;
    }

    protected override void OnHide()
    {
        base.OnHide();

        // Hiding returns to Idle, so Update stops any count that is still running.
        State = ECometResultScreenState.Idle;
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
    /// Each frame moves the current stage one step. A step is 5% of the remaining distance, rounded
    /// up, so while the value is below its target every step is at least 1. The value therefore
    /// lands exactly on the target, and the equality check ends the stage.
    /// </summary>
    private void Update()
    {
        switch (State)
        {
            case ECometResultScreenState.ShowScore:
                {
                    // Example with Score 100 starting from 0: the steps are ceil(5)=5,
                    // ceil(4.75)=5, ceil(4.5)=5 and so on. Once about 20 or fewer remain, each
                    // step is 1.
                    CurShownValue += Mathf.CeilToInt((Score - CurShownValue) * 0.05f);

                    // Values above 999 get a dot before the last three digits, and D3 pads those
                    // digits. So 12345 shows as 12.345 and 1005 as 1.005, while 999 and below are
                    // shown as plain numbers.
                    ResultScreenScore.text = ((CurShownValue > 999) ? string.Format("{0}.{1:D3}", (CurShownValue / 1000), (CurShownValue % 1000)) : CurShownValue.ToString());

                    if (CurShownValue == Score)
                    {
                        State = ECometResultScreenState.ShowCredits;
                        CurShownValue = 0;
                    }
                }
                break;

            case ECometResultScreenState.ShowCredits:
                {
                    CurShownValue += Mathf.CeilToInt((Credits - CurShownValue) * 0.05f);

                    ResultScreenCredits.text = ((CurShownValue > 999) ? string.Format("{0}.{1:D3}", (CurShownValue / 1000), (CurShownValue % 1000)) : CurShownValue.ToString());

                    if (CurShownValue == Credits)
                    {
                        State = ECometResultScreenState.ShowDiamonds;
                        CurShownValue = 0;
                    }
                }
                break;

            case ECometResultScreenState.ShowDiamonds:
                {
                    CurShownValue += Mathf.CeilToInt((Diamonds - CurShownValue) * 0.05f);

                    // Diamonds and every later resource are shown as plain integers, without the
                    // dot grouping that score and credits use.
                    ResultScreenDiamonds.text = CurShownValue.ToString();

                    if (CurShownValue == Diamonds)
                    {
                        State = ECometResultScreenState.ShowIridium;
                        CurShownValue = 0;
                    }
                }
                break;

            case ECometResultScreenState.ShowIridium:
                {
                    CurShownValue += Mathf.CeilToInt((Iridium - CurShownValue) * 0.05f);

                    ResultScreenIridium.text = CurShownValue.ToString();

                    if (CurShownValue == Iridium)
                    {
                        State = ECometResultScreenState.ShowNanotubes;
                        CurShownValue = 0;
                    }
                }
                break;

            case ECometResultScreenState.ShowNanotubes:
                {
                    CurShownValue += Mathf.CeilToInt((Nanotubes - CurShownValue) * 0.05f);

                    ResultScreenNanotubes.text = CurShownValue.ToString();

                    if (CurShownValue == Nanotubes)
                    {
                        State = ECometResultScreenState.ShowPetrochemicals;
                        CurShownValue = 0;
                    }
                }
                break;

            case ECometResultScreenState.ShowPetrochemicals:
                {
                    CurShownValue += Mathf.CeilToInt((Petrochemicals - CurShownValue) * 0.05f);

                    ResultScreenPetrochemicals.text = CurShownValue.ToString();

                    if (CurShownValue == Petrochemicals)
                    {
                        State = ECometResultScreenState.ShowMagnetites;
                        CurShownValue = 0;
                    }
                }
                break;

            case ECometResultScreenState.ShowMagnetites:
                {
                    CurShownValue += Mathf.CeilToInt((Magnetites - CurShownValue) * 0.05f);

                    ResultScreenMagnetites.text = CurShownValue.ToString();

                    if (CurShownValue == Magnetites)
                    {
                        // The last stage goes back to Idle, which ends all text updates until the
                        // state is set again.
                        State = ECometResultScreenState.Idle;
                        CurShownValue = 0;
                    }
                }
                break;
        }
    }
    #endregion

    /// <summary>
    /// Marks the asteroid as being in the result screen, keeps it for the buttons and copies the
    /// totals from BaseGrid's level storage. It writes to ResultScreenButton_1, which is assigned
    /// only in Init during OnShow, so the window has to be shown before this is called.
    /// </summary>
    public void InitValues(AsteroidBase asteroid)
    {
        asteroid.GameState = EGameState.ResultScreen;
        Asteroid = asteroid;

        // Log Values
        this.Score = BaseGrid.Instance.LevelStorage.Score;
        this.Credits = BaseGrid.Instance.LevelStorage.Credits;
        this.Diamonds = BaseGrid.Instance.LevelStorage.Diamonds;

        // The one RareMaterials total is assigned to all four rare resources, so their four fields
        // count up to the same number.
        int rareResources = BaseGrid.Instance.LevelStorage.RareMaterials;
        this.Magnetites = rareResources;
        this.Petrochemicals = rareResources;
        this.Nanotubes = rareResources;
        this.Iridium = rareResources;

        // Set Texts
        ResultScreenButton_1.GetComponentInChildren<LocalizedText>().Identifier = "ResultscreenNext";

        // Sound
        SFXManager.Instance.PlaySound(SFXManager.Instance.GameWonSFX);
    }

    /// <summary>
    /// Same exit as the back and close buttons: the asteroid is set to Leaving and the active
    /// window is hidden.
    /// </summary>
    public void OnFirstButtonPressed()
    {
        Asteroid.GameState = EGameState.Leaving;
        WindowManager.Instance.HideActiveWindow();
    }
}
