/*
 * Shown when the player runs out of moves. It lists up to three level objectives with their
 * remaining amounts, the asteroid's health and the price of extra moves. Buying takes hard
 * currency, adds MovesToBuy moves and resumes play; if the player can't pay, the diamond shop
 * opens instead. Ending the level, whether directly or through back or close, marks the game as
 * lost, adds the level's resources and opens ResultWindow in its failed state.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class OutOfMovesWindow : Window
{
    #region Constants
    /// <summary>
    /// Moves granted per purchase and their price in hard currency. The price is also shown on the
    /// button and added to tracking.
    /// </summary>
    public static readonly int MovesToBuy = 5;
    public static readonly int CostsForMoves = 145;
    #endregion

    #region Local Vars
    private AsteroidBase Asteroid;
    #endregion

    #region Methods and Functions
    /// <summary>
    /// Fills three objective slots from the asteroid's level. The slot objects, health bar and cost
    /// text are looked up by name across the whole scene.
    /// </summary>
    public void InitValues(AsteroidBase asteroid)
    {
        Asteroid = asteroid;

        // Set Objectives
        Level currentLevel = asteroid.Level;

        Transform[] objectiveBaseTransforms = new Transform[]{
            GameObject.Find("ResultScreen_ObjectiveBase_1").transform,
            GameObject.Find("ResultScreen_ObjectiveBase_2").transform,
            GameObject.Find("ResultScreen_ObjectiveBase_3").transform
        };

        Transform[] objectiveItemTransforms = new Transform[]{
            GameObject.Find("ResultScreen_ObjectiveItem_1").transform,
            GameObject.Find("ResultScreen_ObjectiveItem_2").transform,
            GameObject.Find("ResultScreen_ObjectiveItem_3").transform
        };

        Transform[] objectiveTextTransforms = new Transform[]{
            GameObject.Find("ResultScreen_ObjectiveText_1").transform,
            GameObject.Find("ResultScreen_ObjectiveText_2").transform,
            GameObject.Find("ResultScreen_ObjectiveText_3").transform
        };

        Transform[] objectiveHookTransforms = new Transform[]{
            GameObject.Find("ResultScreen_ObjectiveHook_1").transform,
            GameObject.Find("ResultScreen_ObjectiveHook_2").transform,
            GameObject.Find("ResultScreen_ObjectiveHook_3").transform
        };

        for (int i = 0; i < 3; ++i)
        {
            // A slot is shown only if the level has a non-null objective at that index. Otherwise
            // the slot's base object is deactivated.
            if (currentLevel.Objectives != null && currentLevel.Objectives.Length > i && currentLevel.Objectives[i] != null)
            {
                string objectiveAmount = string.Empty;
                switch (currentLevel.Objectives[i].ObjectiveType)
                {
                    case EObjectiveType.DestroyAsteroid:
                        objectiveAmount = "1";
                        break;
                    case EObjectiveType.OpenContainer:
                        // Remaining count is the objective amount minus the containers destroyed
                        // so far, where no record counts as 0, clamped at 0. Amount 20 with 8
                        // destroyed shows 12; with 25 destroyed it shows 0.
                        objectiveAmount = string.Format("{0}", Mathf.Max(0, currentLevel.Objectives[i].Amount - (!BaseBlock.DestroyedBlockCount.ContainsKey(EBlockType.Container) ? 0 : BaseBlock.DestroyedBlockCount[EBlockType.Container])));
                        break;
                    case EObjectiveType.CollectOrDestroy:
                        // Same rule, but it counts the objective's own block type instead of
                        // containers.
                        objectiveAmount = string.Format("{0}", Mathf.Max(0, currentLevel.Objectives[i].Amount - (!BaseBlock.DestroyedBlockCount.ContainsKey(currentLevel.Objectives[i].BlockType) ? 0 : BaseBlock.DestroyedBlockCount[currentLevel.Objectives[i].BlockType])));
                        break;
                    default:
                        // An unknown type leaves the amount text empty, while the slot and its
                        // icon are still shown.
                        Debug.LogError("Unknown level objective: " + currentLevel.Objectives[i].ObjectiveType);
                        break;
                }

                objectiveBaseTransforms[i].gameObject.SetActive(true);
                objectiveItemTransforms[i].GetComponent<Image>().sprite = BaseObjective.GetObjectiveIcon(currentLevel.Objectives[i]);
                objectiveTextTransforms[i].GetComponent<Text>().text = objectiveAmount;

                // The tick mark is shown when the objective's condition is already met.
                bool active = currentLevel.Objectives[i].CheckObjectiveCondition();

                objectiveHookTransforms[i].gameObject.SetActive(active);
            }
            else
            {
                objectiveBaseTransforms[i].gameObject.SetActive(false);
            }
        }

        // The float cast avoids integer division, which would give 0 for any health below the
        // maximum. Health 30 of 120 gives 0.25 as the bar's x scale.
        float healthPerc = asteroid.Health / (float)asteroid.MaxHealth;

        GameObject.Find("ResultScreen_AsteroidHealthBar_Health").transform.localScale = new Vector3(healthPerc, 1, 0);

        GameObject.Find("ResultScreenButton_Text_Cost").GetComponent<Text>().text = CostsForMoves.ToString();
    }
    #endregion

    #region Window Stuff
    public override void OnBackButtonPressed()
    {
        base.OnBackButtonPressed();

        OnEndLevelButtonPressed();
    }

    public void OnCloseButtonPressed()
    {
        OnEndLevelButtonPressed();
    }

    public void OnMoreMovesButtonPressed()
    {
        // The balance is checked before anything is taken. On failure this window is not hidden,
        // and the diamond shop is opened.
        if (ResourceManager.Instance.HasSufficientHardCurrency(CostsForMoves))
        {
            ResourceManager.Instance.DecreaseHardCurrency(CostsForMoves);

            // Add Moves
            BaseGrid.Instance.IncreaseMaxMoves(MovesToBuy);

            // Continue Game
            Asteroid.GameState = EGameState.Moving;
            WindowManager.Instance.HideActiveWindow();

            // Tracking is updated only after a successful purchase.
            TrackingDNA.Instance.HardCurrencyForExtraMoves += OutOfMovesWindow.CostsForMoves;
        }
        else
        {
            WindowManager.Instance.ShowWindow<DiamondShop>();
        }
    }

    /// <summary>
    /// Records the loss and adds the level's resources before the result window is shown.
    /// InitValues is passed false, so that window shows the replay and end-level buttons.
    /// </summary>
    public void OnEndLevelButtonPressed()
    {
        BaseGrid.Instance.LastGameSuccess = false;
        Asteroid.AddFinishLevelResources();

        WindowManager.Instance.HideActiveWindow();

        var resultWindow = WindowManager.Instance.ShowWindow<ResultWindow>();
        resultWindow.InitValues(Asteroid, false);
    }
    #endregion
}
