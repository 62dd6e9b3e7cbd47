using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pause window of a comet game: shows the score so far; a comet is played once, so it has no
/// restart.
/// </summary>
public class CometPauseWindow : Window
{
    public Text ScoreText;

    #region Local Vars

    private AsteroidBase Asteroid;

    #endregion

    #region Methods and Functions
    public void InitValues(AsteroidBase asteroid)
    {
        Asteroid = asteroid;

        // The running score: LevelStorage.Score is only filled in when the comet ends.
        if (ScoreText != null)
            ScoreText.text = ((int)asteroid.Score).ToString();
    }
    #endregion

    #region Window Stuff

    protected override void OnShow()
    {
        base.OnShow();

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

        OnContinuePressed();
    }

    public void OnContinuePressed()
    {
        WindowManager.Instance.HideActiveWindow();
    }

    /// <summary>
    /// Leaves the comet and reports the level as ended without success, like PauseWindow.
    /// </summary>
    public void OnEndLevelButtonPressed()
    {
        Asteroid.GameState = EGameState.Leaving;
        TutorialManager.Instance.LoseOrAbortGame();
        WindowManager.Instance.HideActiveWindow();

        TrackingDNA.Instance.LevelEnded(BaseGrid.CurrentLevel, false, true);
    }
    #endregion
}
