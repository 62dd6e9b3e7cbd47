/*
 * Pause menu for a running level. BaseGrid.Instance.IsPaused stays set while the menu is shown. It
 * shows up to three objectives with their remaining amounts, the asteroid's health and the energy
 * cost of a restart, all found by path under this window's own transform. Continue and back only
 * hide the menu. Close and restart also report a lost or aborted game to the tutorial manager,
 * restart then spends energy or opens the energy shop, and end level tracks the level end and sets
 * the asteroid to Leaving.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class PauseWindow : Window
{
    #region Local Vars

    private AsteroidBase Asteroid;

    #endregion

    #region Methods and Functions
    /// <summary>
    /// Has to run before any restart or end-level press, because those handlers use Asteroid. Paths
    /// are relative to this window, so only its own children are searched.
    /// </summary>
    public void InitValues(AsteroidBase asteroid)
    {
        Asteroid = asteroid;

        // Set Objectives
        Level currentLevel = asteroid.Level;

        Transform[] objectiveBaseTransforms = new Transform[]{
            transform.Find("ResultScreen_ObjectiveBase_1"),
            transform.Find("ResultScreen_ObjectiveBase_2"),
            transform.Find("ResultScreen_ObjectiveBase_3")
        };

        Transform[] objectiveItemTransforms = new Transform[]{
            transform.Find("ResultScreen_ObjectiveBase_1/ResultScreen_ObjectiveItem_1"),
            transform.Find("ResultScreen_ObjectiveBase_2/ResultScreen_ObjectiveItem_2"),
            transform.Find("ResultScreen_ObjectiveBase_3/ResultScreen_ObjectiveItem_3")
        };

        Transform[] objectiveTextTransforms = new Transform[]{
            transform.Find("ResultScreen_ObjectiveBase_1/ResultScreen_ObjectiveText_1"),
            transform.Find("ResultScreen_ObjectiveBase_2/ResultScreen_ObjectiveText_2"),
            transform.Find("ResultScreen_ObjectiveBase_3/ResultScreen_ObjectiveText_3")
        };

        Transform[] objectiveHookTransforms = new Transform[]{
            transform.Find("ResultScreen_ObjectiveBase_1/ResultScreen_ObjectiveHook_1"),
            transform.Find("ResultScreen_ObjectiveBase_2/ResultScreen_ObjectiveHook_2"),
            transform.Find("ResultScreen_ObjectiveBase_3/ResultScreen_ObjectiveHook_3")
        };

        for (int i = 0; i < 3; ++i)
        {
            // A slot without a non-null level objective at that index is hidden.
            if (currentLevel.Objectives != null && currentLevel.Objectives.Length > i && currentLevel.Objectives[i] != null)
            {
                string objectiveAmount = string.Empty;
                switch (currentLevel.Objectives[i].ObjectiveType)
                {
                    case EObjectiveType.DestroyAsteroid:
                        objectiveAmount = "1";
                        break;
                    case EObjectiveType.OpenContainer:
                        // Remaining containers are the amount minus those opened so far, clamped
                        // at 0. Amount 5 with 2 opened shows 3.
                        objectiveAmount = string.Format("{0}", Mathf.Max(0, currentLevel.Objectives[i].Amount - (!BaseBlock.DestroyedBlockCount.ContainsKey(EBlockType.Container) ? 0 : BaseBlock.DestroyedBlockCount[EBlockType.Container])));
                        break;
                    case EObjectiveType.CollectOrDestroy:
                        // Same rule, counting the objective's own block type.
                        objectiveAmount = string.Format("{0}", Mathf.Max(0, currentLevel.Objectives[i].Amount - (!BaseBlock.DestroyedBlockCount.ContainsKey(currentLevel.Objectives[i].BlockType) ? 0 : BaseBlock.DestroyedBlockCount[currentLevel.Objectives[i].BlockType])));
                        break;
                    default:
                        // An unknown type logs an error and leaves the text empty, but the slot is
                        // still shown.
                        Debug.LogError("Unknown level objective: " + currentLevel.Objectives[i].ObjectiveType);
                        break;
                }

                objectiveBaseTransforms[i].gameObject.SetActive(true);
                objectiveItemTransforms[i].GetComponent<Image>().sprite = BaseObjective.GetObjectiveIcon(currentLevel.Objectives[i]);
                objectiveTextTransforms[i].GetComponent<Text>().text = objectiveAmount;

                // The tick mark appears when the objective's condition is already met.
                bool active = currentLevel.Objectives[i].CheckObjectiveCondition();

                objectiveHookTransforms[i].gameObject.SetActive(active);
            }
            else
            {
                objectiveBaseTransforms[i].gameObject.SetActive(false);
            }
        }

        // The float cast keeps the fraction. Health 45 of MaxHealth 60 gives 0.75 as the bar's x
        // scale.
        float healthPerc = asteroid.Health / (float)asteroid.MaxHealth;

        transform.Find("ResultScreen_AsteroidHealthBar/ResultScreen_AsteroidHealthBar_Health").localScale = new Vector3(healthPerc, 1, 0);

        // Shows the same energy cost that OnRestartButtonPressed later tries to spend.
        transform.Find("PauseRestartButton/ResultScreenButton_Text_Cost").GetComponent<Text>().text = EnergyManager.GetCost(Asteroid.Level.AsteroidType, Asteroid.LevelIndex).ToString();
    }
    #endregion

    #region Window Stuff

    protected override void OnShow()
    {
        base.OnShow();

        // The pause is set when the menu shows and cleared in OnHide, so any path that hides this
        // window resumes the grid.
        BaseGrid.Instance.IsPaused = true;
    }

    protected override void OnHide()
    {
        base.OnHide();

        BaseGrid.Instance.IsPaused = false;
    }

    public override void OnBackButtonPressed()
    {
        base.OnBackButtonPressed();

        // Back resumes without calling the tutorial manager, while the close button calls
        // LoseOrAbortGame first.
        OnContinuePressed();
    }

    public void OnCloseButtonPressed()
    {
        TutorialManager.Instance.LoseOrAbortGame();
        OnContinuePressed();
    }

    public void OnContinuePressed()
    {
        WindowManager.Instance.HideActiveWindow();
    }

    public void OnRestartButtonPressed()
    {
        // The tutorial is told the game was lost or aborted before the energy check, so this
        // happens even when the energy shop opens instead.
        TutorialManager.Instance.LoseOrAbortGame();

        if (EnergyManager.Instance.TryUse(EnergyManager.GetCost(Asteroid.Level.AsteroidType, Asteroid.LevelIndex)))
        {
            // The window is hidden before the loop restarts, and its OnHide clears IsPaused.
            // GameState is reset to None before TryStartGameLoop is called.
            WindowManager.Instance.HideActiveWindow();

            Asteroid.GameState = EGameState.None;
            Asteroid.TryStartGameLoop();
        }
        else
        {
            WindowManager.Instance.ShowWindow<BuyEnergyWindow>();
        }
    }

    public void OnEndLevelButtonPressed()
    {
        Asteroid.GameState = EGameState.Leaving;
        TutorialManager.Instance.LoseOrAbortGame();
        WindowManager.Instance.HideActiveWindow();

        // Tracks BaseGrid.CurrentLevel as ended without success; this call passes true as the last
        // argument, where ResultWindow passes false.
        TrackingDNA.Instance.LevelEnded(BaseGrid.CurrentLevel, false, true);
    }
    #endregion
}
