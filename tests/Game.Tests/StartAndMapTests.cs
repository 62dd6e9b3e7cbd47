/*
 * Boots the game and checks the start screen and galaxy map through Play.Do input, the loaded
 * scene name, PlayerStats and Engine state. Two of the first test's runs share one data directory,
 * so accepted terms and the launch count carry over to the second start.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartAndMapTests
    {
        [Fact]
        public void StartAcceptsTheTermsOnceAndATapLoadsTheMap()
        {
            var dir = Sandbox.NewDataDir();
            Sandbox.Run(dir, () =>
            {
                Program.Boot();
                Play.Do("wait 2");
                Assert.False(PlayerStats.Instance.HasAcceptedLegalTerms);
                Play.Do("click LegalAcceptButton", "wait 1");
                Assert.True(PlayerStats.Instance.HasAcceptedLegalTerms);
                // A tap near the top edge, at (540, 50), keeps the splash scene; only the tap at
                // (540, 1000) loads the map.
                Play.Do("tap 540 50", "wait 3");
                Assert.Equal("splash", Application.loadedLevelName);
                Play.Do("tap 540 1000", "wait 3");
                Assert.Equal("galaxy_map", Application.loadedLevelName);
                Assert.Equal(1, PlayerStats.Instance.GameLaunchCount);
            });
            Sandbox.Run(dir, () =>
            {
                Program.Boot();
                Play.Do("wait 2");
                Assert.Null(GameObject.Find("LegalAcceptButton"));
                // As the second launch on the same data, the saved acceptance keeps the terms
                // button from appearing.
                Assert.Equal(2, PlayerStats.Instance.GameLaunchCount);
            });
            Sandbox.Run(() =>
            {
                Program.Boot();
                Play.Do("wait 2", "key Escape");
                Assert.True(Engine.HasQuit);
            });
        }

        [Fact]
        public void MapTurnsEntersTheFrontGalaxyAndBackReturns()
        {
            Sandbox.Run(() =>
            {
                // The tutorial is turned off because its Welcome step refuses taps and drags on
                // the map.
                Play.TutorialOff();
                Play.ToMap();
                Play.Do("tap 983 960", "wait 3", "tap 540 960", "wait 3");
                Assert.Equal("galaxy_map", Application.loadedLevelName);
                Assert.Contains("\"Gas belt\"", Engine.Show());
                Play.Do("drag 400 960 600 960", "wait 3", "tap 540 960", "wait 3");
                Assert.Equal("GalaxyRock", Application.loadedLevelName);
                Play.Do("key Escape", "wait 3");
                Assert.Equal("galaxy_map", Application.loadedLevelName);
                Assert.Contains("\"Rock belt\"", Engine.Show());
                // Escape opens a dialog: Cancel closes it without quitting, and OK after a second
                // Escape quits.
                Play.Do("key Escape", "wait 1", "click DialogCancelButton", "wait 1");
                Assert.False(WindowManager.Instance.HasActiveWindow || Engine.HasQuit);
                Play.Do("key Escape", "wait 1", "click DialogOkButton");
                Assert.True(Engine.HasQuit);
            });
        }
    }
}
