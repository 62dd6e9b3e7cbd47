/*
 * Keeps a single review-prompt state, stored as XML in PlayerPrefs, and decides when to ask the
 * player to rate the app. Instance loads it on first access, and ShouldShowReviewPopup checks the
 * conditions. On the first round, ShowReviewPopup asks whether the player likes the game, sending
 * yes to the rate popup and no to the feedback popup; later rounds go straight to the rate popup.
 * Declining postpones the next prompt by a fixed schedule, and accepting marks the app rated and
 * opens a page. Every state change is saved at once.
 */
using System;
using System.IO;
using System.Xml;
using UnityEngine;
using UnityEngine.Events;
using System.Xml.Serialization;
using System.Reflection;

public class ReviewManager
{
    private const string playerPrefsKey = "ReviewManager";

    private static ReviewManager instance;

    /// <summary>
    /// the amount of days which will be wait until the review popup will be shown again.
    /// </summary>
    private readonly int[] postponeRate = { 2, 5, 7, 16 };

    /// <summary>
    /// the amount of days which will be wait until the review popup will be shown again.
    /// </summary>
    private readonly int[] postponeTellWhy = { 7 };


    /// <summary>
    /// XmlSerializer writes only public members, so these fields form the saved state and the
    /// private schedules are not stored.
    /// </summary>
    public bool HasRatedApp;

    public string LastRatedVersion = string.Empty;

    public DateTime NextReviewPopup;

    public int CurrentRateIteration;

    public int CurrentTellWhyIteration;

    public bool NeverShowReviewAgain;

    /// <summary>
    /// Instance of the ReviewManger.
    /// </summary>
    public static ReviewManager Instance
    {
        get
        {
            if (instance == null)
            {
                // When the stored XML cannot be read, LoadData only logs the error, so instance
                // stays null and the next access tries again.
                LoadData();
            }

            return instance;
        }
    }


    /// <summary>
    /// check if the review popup should be shown at the moment
    /// </summary>
    public bool ShouldShowReviewPopup()
    {
        // A default NextReviewPopup is DateTime.MinValue, so the first check that passes the other
        // conditions allows the popup at once.
        if (NeverShowReviewAgain)
            return false;

        if (PlayerStats.Instance.GameLaunchCount < 2)
            return false;

        if (PlayerStats.Instance.UnlockedLevels.Count < 3)
            return false;

        if (LevelManager.LastLoadedAsteroidType == EAsteroidType.Custom)
            return false;

        if (HasRatedApp)
            return false;

        return NextReviewPopup < DateTime.Now;
    }

    /// <summary>
    /// will show popups ask user to rate or give Feedback
    /// </summary>
    public void ShowReviewPopup()
    {
        // Only the very first round goes through the like-game question.
        if (CurrentRateIteration == 0)
        {
            WindowFactory.ShowLikeGameMessage(ShowRatePopup, ShowWhyNotPopup);
            return;
        }

        ShowRatePopup();
    }


    #region private functions

    private void ShowRatePopup()
    {
        WindowFactory.ShowRateMessage(VisitReviewPage, PostponeRating);
    }

    private void ShowWhyNotPopup()
    {
        WindowFactory.ShowAskForFeedbackMessage(VisitForumPage, PostponeFeedback);
    }


    /// <summary>
    /// Declines 0 to 3 wait 2, 5, 7 and 16 days; for example, iteration 1 sets now plus 5 days and
    /// then moves to 2. The fifth decline sets NeverShowReviewAgain.
    /// </summary>
    private void PostponeRating()
    {
        if (CurrentRateIteration >= postponeRate.Length)
        {
            NeverShowReviewAgain = true;
        }
        else
        {
            NextReviewPopup = DateTime.Now + new TimeSpan(postponeRate[CurrentRateIteration], 0, 0, 0);
        }

        CurrentRateIteration++;

        SaveData();
    }

    /// <summary>
    /// The first feedback decline waits 7 days, and the second stops all prompts.
    /// </summary>
    private void PostponeFeedback()
    {
        if (CurrentTellWhyIteration >= postponeTellWhy.Length)
        {
            NeverShowReviewAgain = true;
        }
        else
        {
            NextReviewPopup = DateTime.Now + new TimeSpan(postponeTellWhy[CurrentTellWhyIteration], 0, 0, 0);
        }

        CurrentTellWhyIteration++;

        SaveData();
    }

    private void VisitReviewPage()
    {
        // Records the version that was rated, taken from the executing assembly.
        HasRatedApp = true;
        LastRatedVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
        SaveData();

        Application.OpenURL("http://play.google.com/store/apps/details?id=com.example.app");
    }

    private void VisitForumPage()
    {
        // Choosing feedback also sets HasRatedApp, which stops further prompts.
        HasRatedApp = true;
        SaveData();

        string forumUrl = string.Empty;

        // French and German players get their own forum; every other language gets the general
        // one.
        switch (LocalizationManager.GlobalLanguage)
        {
            case ELanguage.French:
                forumUrl = "http://forum-fr.example/forumdisplay.php/344";
                break;

            case ELanguage.German:
                forumUrl = "http://forum-de.example/forumdisplay.php/500";
                break;

            default:
                forumUrl = "http://forum.example/forumdisplay.php/1006";
                break;
        }

        Application.OpenURL(forumUrl);

    }
    #endregion

    #region save & load xml file

    /// <summary>
    /// Parses and Saves the data to an Xml
    /// </summary>
    public static void SaveData()
    {
        try
        {
            using (StringWriter wr = new StringWriter())
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ReviewManager));

                // Serializes the static instance, so the saved XML reflects whatever Instance
                // currently holds.
                serializer.Serialize(wr, instance);

                PlayerPrefs.SetString(playerPrefsKey, wr.ToString());
            }
        }
        catch (Exception x)
        {
            Debug.LogError("Sorry! Could not save the ReviewManager");
            Debug.LogError(x);
        }
    }

    /// <summary>
    /// Load data from xml
    /// </summary>
    public static void LoadData()
    {
        try
        {
            // With no saved data a fresh default state is used, and nothing is written until the
            // first change.
            if (PlayerPrefs.HasKey(playerPrefsKey) == false)
            {
                instance = new ReviewManager();
                return;
            }

            using (StringReader rd = new StringReader(PlayerPrefs.GetString(playerPrefsKey)))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ReviewManager));

                instance = serializer.Deserialize(rd) as ReviewManager;
            }
        }
        catch (Exception x)
        {
            Debug.LogError("Sorry! Something went wrong in the Deserialization process of the ReviewManager");
            Debug.LogError(x);
        }
    }

    #endregion
}
