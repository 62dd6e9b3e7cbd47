/*
 * Checks the options window end to end: the sound, music and notification toggles, the choice of
 * language, and the privacy, support, FAQ and credits screens. Each body runs in Sandbox.Run,
 * where ToOptions boots without the tutorial, flies to the station and opens the options. Tests
 * whose settings must last use one data folder for two runs, so the second run starts the program
 * anew and reads what the first one saved. Links the game opens are caught from the log into the
 * shared urls string, and Top shows which window a close button or Back left showing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class OptionsTests
    {
        /// <summary>
        /// Every link opened since the last ToOptions, in order, each followed by ";".
        /// </summary>
        static string urls;

        /// <summary>Boots with the tutorial off, flies from the map to the station and opens the top bar's options.</summary>
        static void ToOptions()
        {
            Play.TutorialOff();
            // Cleared before the handler is added, so only links opened from this boot onwards are
            // collected.
            urls = "";
            Application.logMessageReceived += (m, s, t) => { if (m.StartsWith("OpenURL ")) urls += m.Substring(8) + ";"; };
            Play.ToMap();
            // The same tap that Play.ToStation uses to fly from the map to the station; the second
            // wait lets the options window open.
            Play.Do("tap 188 1440", "wait 3", "click OptionsButton", "wait 1");
        }

        /// <summary>
        /// The window currently showing, used to check where a close button or Back leads.
        /// </summary>
        static Window Top => WindowManager.Instance.ActiveWindow;
        /// <summary>
        /// Made in its own method so that no local in the test keeps the string alive; after a
        /// collection, IsAlive then shows whether anything else still holds it.
        /// </summary>
        static System.WeakReference Dropped() => new System.WeakReference((LocalizedString)"OptionsHeadline");

        [Fact]
        public void SoundMusicAndNotificationTogglesAreSavedOnCloseAndBackAndReadNextStart()
        {
            var dir = Sandbox.NewDataDir();
            Sandbox.Run(dir, () =>
            {
                ToOptions();
                Play.Do("click MusicToggle");
                // The music toggle mutes only the background music; the sound effects stay on
                // until their own toggle is clicked.
                Assert.True(BGMManager.Instance.Mute);
                Assert.False(SFXManager.Instance.Mute);
                Play.Do("click SoundToggle", "click OptionsCloseButton", "wait 1");
                Assert.True(SFXManager.Instance.Mute);
                // Notifications: energy is switched on and saved by Back, comet by the close button.
                Play.Do("click OptionsButton", "wait 1", "click OptionsNotificationButton", "wait 1", "click EnergyNotificationToggle", "key Escape", "wait 1");
                // Back closes only the notification window and returns to the options window, not
                // to the station.
                Assert.IsType<OptionsWindow>(Top);
                Play.Do("click OptionsNotificationButton", "wait 1", "click CometNotificationToggle", "click NotificationCloseButton", "wait 1", "quit");
            });
            Sandbox.Run(dir, () =>
            {
                ToOptions();
                // Read from the folder the first run saved to, so both mutes were saved when the
                // window was closed.
                Assert.True(BGMManager.Instance.Mute && SFXManager.Instance.Mute);
                var push = Object.FindObjectOfType<PushNotificationManager>();
                Assert.True(push.EnergyNotificationActivated && push.CometNotificationActivated);
                // Inactivity was never clicked and stays off, so each click changed only its own
                // toggle.
                Assert.False(push.InactivityNotificationActivated);
                // The two dumps are joined, so the first holds the options window (MusicToggle)
                // and the second the notification window.
                var screen = Play.Do("show", "click OptionsNotificationButton", "wait 1", "show");
                // A muted channel shows its toggle as off.
                Assert.Contains("MusicToggle  toggle(off)", screen);
                Assert.Contains("EnergyNotificationToggle  toggle(on)", screen);
                Assert.Contains("InactivityNotificationToggle  toggle(off)", screen);
            });
        }

        [Fact]
        public void PickingALanguageChangesTheShownTextsAndIsKeptForTheNextStart()
        {
            var dir = Sandbox.NewDataDir();
            Sandbox.Run(dir, () =>
            {
                ToOptions();
                // Before any choice is made, the texts are English.
                Assert.Contains("OptionsTitle  text=\"Options\"", Play.Do("show"));
                // Kept alive by this local until the check below; it must show the new language
                // without being read again.
                LocalizedString title = "OptionsHeadline";
                var dropped = Dropped();
                var screen = Play.Do("click OptionsLanguageButton", "wait 1", "click LanguageGerman", "wait 1", "show");
                foreach (var text in new[] { "Labore", "Optionen", "Musik", "Sprache", "Datenschutz", "Zurück" })
                    Assert.Contains("text=\"" + text + "\"", screen);
                // A LocalizedString in use follows the language; one no longer used is freed.
                System.GC.Collect();
                // Both checks come after the collection: the live string now reads German, and the
                // one from Dropped is gone.
                Assert.Equal(("Optionen", false), (title.Text, dropped.IsAlive));
                Assert.DoesNotContain("text=\"Laboratories\"", screen);
                // An id the file lacks shows the manager's marker for a missing id.
                Assert.Equal("language found", LocalizationManager.GetLocalizedText("OptionsNoSuchText"));
                Play.Do("key Escape", "wait 1", "quit");
            });
            Sandbox.Run(dir, () =>
            {
                ToOptions();
                var screen = Play.Do("show");
                // The station panel reads German right after the start, so the chosen language was
                // saved and loaded again.
                Assert.Contains("LaboratoryPanelTitle  text=\"Labore\"", screen);
                Assert.Contains("OptionsCreditsButton/Label  text=\"Mitwirkende\"", screen);
            });
        }

        [Fact]
        public void SupportFaqAndCreditsOpenAndCloseWithTheirButtonAndWithBack()
        {
            // A fresh data folder, because nothing here has to last into a later run.
            Sandbox.Run(() =>
            {
                ToOptions();
                Play.Do("click OptionsPrivacyButton", "click OptionsSupportButton", "wait 1", "click SupportReportButton");
                // The support button only opens the support window; the two links come from the
                // privacy button and the report button, in click order.
                Assert.Equal("http://localhost/privacy;http://localhost/support;", urls);
                // The FAQ opens on top of support; each question expands its answer.
                Play.Do("click SupportFaqButton", "wait 1");
                Assert.IsType<FaqWindow>(Top);
                var entries = Object.FindObjectsOfType<FaqEntry>();
                // Every question is a FaqEntry; all 11 are on screen before any is expanded.
                Assert.Equal(11, entries.Length);
                Play.Do("click FaqPlusButton", "wait 1");
                // The entries that are still closed set the minimum, so exactly one entry grows by
                // more than 20 units after one plus click.
                Assert.Single(entries, e => e.Height > entries.Min(o => o.Height) + 20);
                Play.Do("key Escape", "wait 1");
                Assert.IsType<SupportWindow>(Top);
                // Each of support, FAQ and support again is closed once, by its own button or by
                // Back, and every path ends on the options window.
                Play.Do("click SupportCloseButton", "wait 1", "click OptionsFaqButton", "wait 1", "click FaqCloseButton", "wait 1", "click OptionsSupportButton", "wait 1", "key Escape", "wait 1");
                Assert.IsType<OptionsWindow>(Top);

                // The credits scroll up and start again from below once through.
                Play.Do("click OptionsCreditsButton", "wait 1");
                var box = Object.FindObjectOfType<CreditsElementBox>().transform;
                float y = box.localPosition.y, start = y;
                bool looped = false;
                // Checks once a second for up to 40 seconds; the text only rises until it starts
                // over.
                for (int i = 0; i < 40 && !looped; i++)
                {
                    Play.Do("wait 1");
                    // A drop in y means the box jumped back down to start again.
                    looped = box.localPosition.y < y;
                    y = box.localPosition.y;
                }
                Assert.True(looped);
                // After starting over, the box is back within 100 units of where it started.
                Assert.InRange(y, start - 100, start + 100);
                Play.Do("click CreditsCloseButton", "wait 1", "click OptionsCreditsButton", "wait 1", "key Escape", "wait 1");
                Assert.IsType<OptionsWindow>(Top);
                Play.Do("key Escape", "wait 1");
                // Back from the options window closes the last window and stays in the station
                // scene.
                Assert.False(WindowManager.Instance.HasActiveWindow);
                Assert.Equal("SpaceStation", Application.loadedLevelName);
            });
        }
    }
}
