/*
 * Drives the game's diagnostic helpers inside Sandbox.Run and checks what they produce. One test
 * covers the log files and their pruning, and another the channel logger's filtering and text
 * format. Others check that edited balancing configs save and load back, that the U, R and F1
 * debug keys work, and that a message box shows its localized texts and closes on OK.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Logs, config files, debug keys and message helpers.</summary>
    public class DiagnosticsTests
    {
        [Fact]
        public void LogFileGetsEachLineWithTypeAndTraceAndTheTenNewestStay()
        {
            Sandbox.Run(() =>
            {
                var dir = Path.Combine(Application.persistentDataPath, "log");
                Directory.CreateDirectory(dir);
                for (int i = 0; i < 12; i++)
                    File.WriteAllText(Path.Combine(dir, "1" + i.ToString("x14") + ".txt"), "old");
                // Twelve old files are in place before Init runs, so the pruning has more than ten
                // to choose from.
                LogOutput.Instance.Init();              // as Program.Main starts it
                LogFileOutputHandler.Active = true;
                Debug.LogError("boom");
                // The files are counted and read only after Dispose has ended the logger.
                LogOutput.Instance.Dispose();

                var files = Directory.GetFiles(dir).OrderBy(f => f).ToArray();
                Assert.Equal(11, files.Length);         // the 10 newest old ones and this start's
                // Of the old files 0 to 11, the two smallest are removed, so the first name left
                // ends in 2.
                Assert.EndsWith("1" + 2.ToString("x14") + ".txt", files[0]);
                // The test expects this start's file to sort after every old one, so it is at
                // index 10.
                var text = File.ReadAllText(files[10]);
                Assert.Contains("Error - boom\n   at Game.Tests.DiagnosticsTests", text);
            });
        }

        [Fact]
        public void ChannelLoggerFormatsByChannelAndVerbosity()
        {
            Sandbox.Run(() =>
            {
                var custom = new List<string>();
                var debug = new List<string>();
                var events = new List<string>();
                Application.logMessageReceived += (m, s, t) => debug.Add(t + " " + m);
                ChannelLogger.EventHandler += e => events.Add(e.Channel + ":" + e.Message);
                ChannelLogger.CustomLogWarningHandler = custom.Add;
                // Combat is enabled at Warning, so an Info message is below the threshold and an
                // Error message is above it.
                ChannelLogger.EnableChannel(ChannelLogger.EChannel.Combat, ChannelLogger.EVerbosity.Warning);

                ChannelLogger.LogWarning(ChannelLogger.EChannel.Combat, "hit {0}", 5);
                ChannelLogger.Log(ChannelLogger.EChannel.Combat, ChannelLogger.EVerbosity.Info, "too low");
                ChannelLogger.Log(ChannelLogger.EChannel.Combat, ChannelLogger.EVerbosity.Error, "loud");
                // The overloads with a context object or a plain error keep the channel too.
                var go = new GameObject("Context");
                ChannelLogger.Log(ChannelLogger.EChannel.Combat, go, "low too");
                ChannelLogger.LogWarning(ChannelLogger.EChannel.Combat, go, "warned");
                ChannelLogger.LogError(ChannelLogger.EChannel.Combat, "failed {0}", 2);
                ChannelLogger.LogError(ChannelLogger.EChannel.Combat, go, "failed");
                ChannelLogger.Assert(false, "no {brace}");

                // Lines that reach the custom handler have no type word, while Unity log lines
                // start with one; both must then show the "[...]-[" prefix.
                Assert.All(custom.Concat(debug), m => Assert.Matches(@"^(\w+ )?\[.+\]-\[", m));
                // Only the two warnings reach the custom handler; Split("-[")[1] keeps the text
                // after the first "-[".
                Assert.Equal(new[] { "Combat:Warning] : hit 5", "Combat:Warning] : warned" }, custom.Select(c => c.Split("-[")[1]));
                // "loud" goes through Log and keeps LogType Log even at Error verbosity, while the
                // LogError calls arrive as Error. Assert logs on the Default channel, and its
                // braces stay as written because there are no format arguments.
                Assert.Equal(new[] { "Log Combat:Error] : loud", "Error Combat:Error] : failed 2", "Error Combat:Error] : failed", "Error Default:Error] : no {brace}" },
                    debug.Select(d => d.Split(' ')[0] + " " + d.Split("-[")[1].Split('\n')[0]));
                // Every call, including the two below the Warning threshold, reaches EventHandler,
                // with the message already formatted.
                Assert.Equal(new[] { "Combat:hit 5", "Combat:too low", "Combat:loud", "Combat:low too", "Combat:warned", "Combat:failed 2", "Combat:failed", "Default:no {brace}" },
                    events.Select(e => e.Split('\n')[0]));
            });
        }

        [Fact]
        public void ConfigFilesAreReadBackWhereTheyAreSaved()
        {
            Sandbox.Run(() =>
            {
                var balancing = Path.Combine(Application.persistentDataPath, "data", "Resources", "Balancing");
                Directory.CreateDirectory(balancing);
                foreach (var f in Directory.GetFiles(Path.Combine(Engine.DataPath, "Resources", "Balancing")))
                    File.Copy(f, Path.Combine(balancing, Path.GetFileName(f)));
                // DataPath now points to the copied files, so the saves below overwrite the copies
                // and not the shipped balancing data.
                Engine.DataPath = Path.Combine(Application.persistentDataPath, "data");

                ItemConfigManager.Instance.GetConfigByLevel(EBlockType.Gold, 2).BonusDamage = 77;
                ResearchConfigManager.Instance.GetConfigByLevel(EResearchType.Mining, 1).Value1 = 88;
                CometConfig.Instance.GameTime = 99;
                ItemConfigIO.SaveData();
                ResearchConfigIO.SaveData();
                // The three values are all saved before any is loaded, so each load reads back
                // what its own save wrote.
                CometConfigIO.SaveData();
                ItemConfigIO.LoadData();
                ResearchConfigIO.LoadData();
                CometConfigIO.LoadData();

                Assert.Equal(77, ItemConfigManager.Instance.GetConfigByLevel(EBlockType.Gold, 2).BonusDamage);
                Assert.Equal(88, ResearchConfigManager.Instance.GetConfigByLevel(EResearchType.Mining, 1).Value1);
                Assert.Equal(99, CometConfig.Instance.GameTime);
                // The file itself is checked as well, to show that the value was written to disk
                // and not only kept in memory.
                Assert.Contains("<BonusDamage>77</BonusDamage>", File.ReadAllText(Path.Combine(balancing, "ItemConfig.xml")));
            });
        }

        [Fact]
        public void KeysUAndRUnlockAndResetTheFocusedLevelAndF1AddsTime()
        {
            Sandbox.Run(() =>
            {
                TutorialData.Instance.CurrentStep = ETutorialStep.EndOfTutorial;
                // Saving the tutorial as finished keeps it from running, so the taps below reach
                // the map directly.
                TutorialData.Save(TutorialData.Instance);
                Play.ToMap();
                // The taps at these coordinates are expected to focus RockLevel002, which starts
                // locked.
                Play.Do("tap 540 960", "wait 4", "tap 725 1058", "wait 2");
                var focus = CameraHandler.Focus;
                Assert.Equal("RockLevel002", focus.name);
                Assert.False(focus.Level.IsUnlocked);

                Play.Do("key U");
                Assert.True(focus.Level.IsUnlocked);
                // Unlocking also writes a PlayerPrefs string under the level's GUID, and that
                // string starts with "1".
                Assert.StartsWith("1", PlayerPrefs.GetString(focus.Level.GUID));
                Play.Do("key R");
                Assert.False(focus.Level.IsUnlocked);

                // F1 adds 30 s to the running level's timer.
                Play.Do("key U", "click Start_button", "wait 5");
                var timer = BaseGrid.Instance.Timer;
                Play.Do("key F1");
                // Timer is compared as a TimeSpan, so F1 must add exactly 30 s.
                Assert.Equal(timer + System.TimeSpan.FromSeconds(30), BaseGrid.Instance.Timer);
            });
        }

        [Fact]
        public void MessageBoxShowsItsTextsAndClosesOnOk()
        {
            Sandbox.Run(() =>
            {
                Program.Boot();
                Play.Do("frames 1");
                // Title and content are localization keys; they resolve to the English texts
                // asserted below.
                var box = MessageBox.Show(EMessageBoxType.CancelOK, "GalaxyName01", "SplashTapToStart");
                bool ok = false;
                box.AddEvent("OKButton", () => ok = true);
                // Twelve frames give the box time to appear before the screen dump is taken.
                var screen = Play.Do("frames 12", "show");
                Assert.Contains("Messages/MessageBoxCancelOK(Clone)/Title  text=\"Rock belt\"", screen);
                Assert.Contains("MessageBoxCancelOK(Clone)/Content  text=\"Tap to start\"", screen);
                Assert.Contains("MessageBoxCancelOK(Clone)/CancelButton  text=\"No\"", screen);
                Assert.Equal(1, MessageBox.OpenMessageBoxes);

                // Fifteen frames give the box time to close before the count and the screen are
                // checked.
                Play.Do("click OKButton", "frames 15");
                Assert.True(ok);
                Assert.Equal(0, MessageBox.OpenMessageBoxes);
                Assert.DoesNotContain("MessageBoxCancelOK(Clone)", Play.Do("show"));
            });
        }
    }
}
