using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ReviewNotificationsAnalyticsTests
    {
        /// <summary>
        /// Only the most recently opened link; every new one replaces it.
        /// </summary>
        static string Url;

        /// <summary>Tutorial done, terms accepted, a launch before this one, three levels won; then to the map.</summary>
        static void Setup()
        {
            TutorialData.Instance.CurrentStep = ETutorialStep.EndOfTutorial;
            TutorialData.Save(TutorialData.Instance);
            var stats = PlayerStats.Instance;
            stats.HasAcceptedLegalTerms = true;
            // At least one launch before this one, whatever the folder already holds.
            stats.GameLaunchCount = Math.Max(1, stats.GameLaunchCount);
            // Union adds g1 to g3 without duplicating levels that are already open.
            stats.UnlockedLevels = new[] { "g1", "g2", "g3" }.Union(stats.UnlockedLevels).ToList();
            PlayerStats.SaveData();
            // The 8 characters of "OpenURL " are cut off, leaving only the link.
            Application.logMessageReceived += (text, stack, type) => { if (text.StartsWith("OpenURL ")) Url = text.Substring(8); };
            Play.ToMap();
        }

        static void Until(Func<bool> done)
        {
            // Runs one frame at a time, at most 1200, and stops as soon as done is true.
            for (int i = 0; i < 1200 && !done(); i++)
                Play.Do("frames 1");
        }

        /// <summary>Starts the belt's focused level, meets its objectives (the call BaseGrid makes) and leaves the won level.</summary>
        static string WinAndLeave()
        {
            Play.Do("click Start_button");
            var asteroid = CameraHandler.Focus;
            // The level can only be won once it has reached Moving.
            Until(() => asteroid.GameState == EGameState.Moving);
            // Meets the objectives directly, as BaseGrid does, without playing any moves.
            asteroid.TriggerWinCondition();
            Until(() => GameObject.Find("NextLevelButton") != null);
            Play.Do("wait 1", "click NextLevelButton");
            // A GameState of None means the level has been left and the map is back.
            Until(() => asteroid.GameState == EGameState.None);
            // The dump is taken one second later, so that a review prompt shown on leaving is in
            // it.
            return Play.Do("wait 1", "show");
        }

        static void ToRockBelt()
        {
            Play.Do("tap 540 960");
            Until(() => GameObject.Find("Start_button") != null);
        }

        /// <summary>
        /// Rounded down to the whole day, so a value just below 2 means a wait of 2 days; it is
        /// negative once the prompt is due.
        /// </summary>
        static double DaysToPrompt() => (ReviewManager.Instance.NextReviewPopup - DateTime.Now).TotalDays;

        /// <summary>
        /// One minute in the past, so that the next check finds the prompt due.
        /// </summary>
        static void DueNow() => ReviewManager.Instance.NextReviewPopup = DateTime.Now.AddMinutes(-1);

        [Fact]
        public void ReviewPromptLaterThenYesOpensStoreAndIsNeverAskedAgain()
        {
            var dir = Sandbox.NewDataDir();
            Sandbox.Run(dir, () =>
            {
                Setup();
                ToRockBelt();
                // The first prompt asks whether the player likes the game; OK leads to the rating
                // dialog.
                Assert.Contains("\"Do you like the game?\"", WinAndLeave());
                Assert.Contains("\"Rate the game\"", Play.Do("click DialogOkButton", "wait 1", "show"));
                Assert.DoesNotContain("DialogWindow", Play.Do("click DialogCancelButton", "wait 1", "show"));
                // Cancel on the rating dialog counts as one postponement.
                Assert.Equal(1, ReviewManager.Instance.CurrentRateIteration);
                // Two days minus the few seconds that passed since it was set.
                Assert.InRange(DaysToPrompt(), 1.99, 2);
                Play.Do("quit");
            });
            Sandbox.Run(dir, () =>
            {
                // Read from the saved folder before Setup, so the postponement lasted until the
                // next start.
                Assert.Equal(1, ReviewManager.Instance.CurrentRateIteration);
                DueNow();
                Setup();
                ToRockBelt();
                var screen = WinAndLeave();
                // The "like" question was already answered, so the prompt goes straight to rating.
                Assert.Contains("\"Rate the game\"", screen);
                Assert.DoesNotContain("Do you like", screen);
                Play.Do("click DialogOkButton", "wait 1", "quit");
                // The link is checked after quit, from the last OpenURL in the log.
                Assert.StartsWith("http://play.google.com/store/apps/", Url);
            });
            Sandbox.Run(dir, () =>
            {
                DueNow();
                Assert.True(PlayerStats.Instance.GameLaunchCount >= 2 && ReviewManager.Instance.HasRatedApp);
                // Not shown again, even though it is due: the app has been rated.
                Assert.False(ReviewManager.Instance.ShouldShowReviewPopup());
            });
        }

        [Fact]
        public void ReviewPromptNoAsksForFeedbackLaterWaitsAWeekThenYesOpensForum()
        {
            Sandbox.Run(() =>
            {
                Setup();
                ToRockBelt();
                Assert.Contains("\"Do you like the game?\"", WinAndLeave());
                // Saying no leads to a feedback dialog instead of the rating one.
                Assert.Contains("\"Help us improve\"", Play.Do("click DialogCancelButton", "wait 1", "show"));
                Play.Do("click DialogCancelButton", "wait 1");
                Assert.Equal(1, ReviewManager.Instance.CurrentTellWhyIteration);
                Assert.Equal(0, ReviewManager.Instance.CurrentRateIteration);
                // Cancel on the feedback dialog counts as a tell-why postponement of 7 days and
                // leaves the rating count at 0.
                Assert.InRange(DaysToPrompt(), 6.99, 7);

                DueNow();
                Assert.Contains("\"Do you like the game?\"", WinAndLeave());
                // No, then OK on the feedback dialog, opens the forum link and counts as rated.
                Play.Do("click DialogCancelButton", "wait 1", "click DialogOkButton", "wait 1");
                Assert.StartsWith("http://forum.example/", Url);
                Assert.True(ReviewManager.Instance.HasRatedApp);
            });
        }

        [Fact]
        public void RatePostponesWait2_5_7_16DaysThenNeverAgain()
        {
            Sandbox.Run(() =>
            {
                Setup();
                var days = new double[5];
                for (int i = 0; i < 5; i++)
                {
                    ReviewManager.Instance.ShowReviewPopup();
                    // Only the first prompt asks the "like" question; later ones open on the
                    // rating dialog, and "frames 1" fills the place of the OK click.
                    Play.Do("wait 1", i == 0 ? "click DialogOkButton" : "frames 1", "wait 1", "click DialogCancelButton", "wait 1");
                    days[i] = Math.Round(DaysToPrompt());
                }
                // Each Cancel sets the next wait; the fifth still gives 16 days, but it also sets
                // never-again.
                Assert.Equal(new double[] { 2, 5, 7, 16, 16 }, days);
                Assert.True(ReviewManager.Instance.NeverShowReviewAgain);
                Assert.False(ReviewManager.Instance.ShouldShowReviewPopup());
            });
        }

        [Fact]
        public void PauseSchedulesTheEnabledRemindersAndResumeCancelsThem()
        {
            Sandbox.Run(() =>
            {
                // Energy is below full, so the energy reminder has a time left to fill.
                PlayerPrefs.SetFloat("Energy", 5);
                Setup();
                // Both reminders start off, so these clicks switch on inactivity and energy.
                Play.Do("tap 188 1440", "wait 5", "click OptionsButton", "wait 1", "click OptionsNotificationButton", "wait 1",
                        "click InactivityNotificationToggle", "click EnergyNotificationToggle", "click NotificationCloseButton", "wait 1");
                var toFull = EnergyManager.Instance.TimeToFullEnergy(true).TotalSeconds;
                Play.Do("pause");
                var n = MSDK.StandIn.Scheduled;
                const string idle = "Asteroid alert/The asteroids are waiting for you./";
                // Inactivity reminders come after 86400, 172800 and 259200 seconds, the last
                // repeating weekly; the energy reminder's time is checked on the next line.
                Assert.Equal(new[] { idle + "86400/", idle + "172800/", idle + "259200/MSDK_WEEK", "Asteroid alert/Your energy is full again./" },
                             n.Select(x => x.Title + "/" + x.Body + "/" + (x.Body == "Your energy is full again." ? "" : x.FireTime + "/" + x.Repeat)));
                // Up to a minute earlier than the time to full energy measured before the pause.
                Assert.InRange(n[3].FireTime, toFull - 60, toFull);
                Play.Do("resume");
                Assert.Empty(MSDK.StandIn.Scheduled);

                // Inactivity is switched off and comet on, so only energy and comet reminders are
                // left.
                Play.Do("click OptionsButton", "wait 1", "click OptionsNotificationButton", "wait 1",
                        "click InactivityNotificationToggle", "click CometNotificationToggle", "click NotificationCloseButton", "wait 1", "pause");
                Assert.Equal(new[] { "Your energy is full again.", "A new comet has appeared!" }, n.Select(x => x.Body));
                var toComet = CometCalculator.TimeToNextComet().TotalSeconds;
                // The comet reminder is set to the next comet, at most a minute early.
                Assert.InRange(n[1].FireTime, toComet - 60, toComet);
                Play.Do("resume");
                Assert.Empty(MSDK.StandIn.Scheduled);
            });
        }

        [Fact]
        public void EnergyRechargeIsTrackedAndItsTotalGrowsAcrossRuns()
        {
            // Both runs share one folder, so the second one reads the diamond total the first one
            // saved.
            var dir = Sandbox.NewDataDir();
            for (int run = 1; run <= 2; run++)
                Sandbox.Run(dir, () =>
                {
                    // 0 in the first run, which then starts with 5 energy; the second run starts
                    // with 19.
                    int before = PlayerPrefs.GetInt("EnergyHardCurrencyTotal_StoredValue");
                    PlayerPrefs.SetFloat("Energy", before == 0 ? 5 : 19);
                    Setup();
                    int diamonds = ResourceManager.Instance.GetHardCurrency();
                    Play.Do("tap 188 1440", "wait 5", "click EnergyPlusButton", "wait 1", "click BuyEnergyBuyButton", "wait 1");
                    int spent = diamonds - ResourceManager.Instance.GetHardCurrency();
                    Assert.True(spent > 0 && EnergyManager.Instance.HasFullEnergy);
                    var e = Assert.Single(MSDK.StandIn.Events, x => x.Name == "ENERGY_RECHARGE");
                    Assert.Equal((MSDK.msdk_Service)3, e.Services); // running session and custom event
                    // The total is the saved one plus this purchase, so in the second run it is
                    // the sum of both purchases.
                    Assert.Equal(new object[] { spent, before + spent }, new[] { "hard_currency_spend", "hard_currency_total" }.Select(k => e.Parameters[k]));
                    // The session number is 1 in the first run and 2 in the second.
                    Assert.Equal(before == 0 ? "1" : "2", MSDK.StandIn.Events.First(x => x.Name == "01_START_SESSION").Parameters["Session_nb"]);
                    // Progress counts each galaxy's levels once, though EAsteroidType has aliases.
                    var levels = Directory.GetFiles(Path.Combine(Engine.DataPath, "Resources", "Levels"), "*.xml", SearchOption.AllDirectories);
                    // Each level file counts once; files with "Comet" in the path are left out.
                    Assert.Equal(levels.Count(f => !f.Contains("Comet")), TrackingFlurry.Instance.Nb_TotalLevels);
                    Play.Do("quit");
                });
        }
    }
}
