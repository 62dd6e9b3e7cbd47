using UnityEngine;
using Xunit;
using static Xunit.Assert;

namespace Game.Tests
{
    /// <summary>The tutorial on a first launch: Welcome on the map, then FirstLevel on Rock level 1.</summary>
    public class TutorialTests
    {
        static (ETutorialStep, int) Step() => (TutorialManager.CurrentStep, TutorialManager.Instance.StepInstance.Progress);
        static (ETutorialStep, int) Saved() => (TutorialData.Instance.CurrentStep, TutorialData.Instance.CurrentProgress);
        static Vector3 Pointer() => GameObject.Find("TutorialPointer(Clone)").transform.position;
        static Vector3 Cell(int x, int y) => BaseGrid.Instance.Cells[x, y].position;
        static string At(params int[] xy)
        {
            var s = "drag";
            for (int i = 0; i < xy.Length; i += 2) s += Play.Cell(xy[i], xy[i + 1]);
            return s;
        }
        static string Text(string name) => GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text;

        /// <summary>From the splash through Welcome's two popups into GalaxyRock, then starts level 1 (FirstLevel case 1).</summary>
        static void ToLevel1()
        {
            Play.ToMap();
            Play.Do("click TutorialButton", "wait 1", "click TutorialButton", "wait 2", "tap 540 960", "wait 4", "click Start_button", "wait 4");
        }

        [Fact]
        public void FirstStepsRunFromWelcomeToTheFirstGuidedChain()
        {
            Sandbox.Run(() =>
            {
                Play.ToMap();
                Contains("TutorialDescription  text=\"Welcome, miner! This is the galaxy map.\"", Engine.Show());
                Contains("\"Tap the rock belt to fly there.\"", Play.Do("click TutorialButton", "wait 1", "show"));
                Play.Do("click TutorialButton", "wait 2");
                DoesNotContain("TutorialDescription", Engine.Show());
                // Up: under the rock galaxy (screen 540, 960), bobbing 40 px away from it.
                var p = Pointer();
                True(Mathf.Round(p.x) == 540 && p.y <= 920 && p.y >= 880, p.ToString());

                // The fade into GalaxyRock ends with the reload of the saved step: Down, above the Start button (y 300, 65 canvas
                // units high); the pointer's margins are canvas units, times the galaxy canvas's scale s.
                Play.Do("tap 540 960", "wait 4");
                Equal(("GalaxyRock", (ETutorialStep.FirstLevel, 0)), (Application.loadedLevelName, Saved()));
                p = Pointer();
                float s = GameObject.Find("Canvas").GetComponent<Canvas>().scaleFactor;
                True(Mathf.Round(p.x) == 540 && p.y >= 300 + 52.5f * s && p.y <= 300 + 92.5f * s, p.ToString());

                Contains("\"This is the goal of this asteroid.\"", Play.Do("click Start_button", "wait 4", "show"));
                Equal((ETutorialStep.FirstLevel, 1), Saved());
                // Down, just above the first goal (top at y 1470 + 40 units).
                p = Pointer();
                True(Mathf.Round(p.x) == 120 && p.y >= 1470 + 60 * s && p.y < 1470 + 100 * s, p.ToString());
                Play.Do("click TutorialButton", "wait 2");
                Equal((ETutorialStep.FirstLevel, 2), Step());
                // Left: to the right of Minerals (2,2) on its way to (4,2).
                p = Pointer();
                True(p.y == Cell(2, 2).y && p.x > Cell(2, 2).x && p.x < Cell(4, 2).x + 80, p.ToString());

                Play.Do(At(2, 2, 3, 2, 4, 2), "wait 3");
                Equal((ETutorialStep.FirstLevel, 3), Step());
                Equal("17 / 20", Text("HPText"));
                Equal(14, BaseGrid.Instance.MovesLeft);
                Null(GameObject.Find("TutorialPointer(Clone)"));
            });
        }

        [Fact]
        public void TheHealthBarPointerLiesOnTheScreenBesideTheBar()
        {
            Sandbox.Run(() =>
            {
                TutorialData.Instance.CurrentStep = ETutorialStep.FirstLevel;
                TutorialData.Instance.CurrentProgress = 12;
                TutorialData.Save(TutorialData.Instance);
                Level.UpdateStoredData(new Level { GUID = "rock-004", IsUnlocked = true }, true);
                Play.ToMap();
                Play.Do("tap 540 960", "wait 4", "click Start_button", "wait 4", "click TutorialButton", "wait 3");
                Contains("\"This bar shows the health of the asteroid.\"", Engine.Show());
                // Left: right of the bar (800 px from x 140), bobbing 80 px away from it.
                var p = Pointer();
                True(p.y == 1595 && p.x > 940 && p.x <= 1060, p.ToString());
            });
        }

        [Fact]
        public void ARefusedActionChangesNothing()
        {
            Sandbox.Run(() =>
            {
                Play.ToMap();
                // Welcome allows nothing: a tap on the rock galaxy and a drag of the map are refused.
                Play.Do("tap 540 960", "wait 3", "drag 400 960 700 960", "wait 3");
                Equal("galaxy_map", Application.loadedLevelName);
                Equal((ETutorialStep.Welcome, 0), Step());
                Contains("\"Welcome, miner! This is the galaxy map.\"", Engine.Show());
                Contains("[3d] standard_system_main_object collider @screen(540,960)", Engine.Show());

                Play.Do("click TutorialButton", "wait 1", "click TutorialButton", "wait 2", "tap 540 960", "wait 4", "click Start_button", "wait 4", "click TutorialButton", "wait 2");
                Equal((ETutorialStep.FirstLevel, 2), Step());
                // The guided case allows only Minerals from (2,2): four Water blocks are refused.
                var before = Engine.Show();
                Play.Do(At(0, 0, 1, 0, 1, 1, 2, 1), "wait 3");
                Equal((ETutorialStep.FirstLevel, 2), Step());
                Equal(("20 / 20", 15), (Text("HPText"), BaseGrid.Instance.MovesLeft));
                foreach (var line in before.Split('\n'))
                    if (line.Contains("Cells/Cell")) Contains(line, Engine.Show());
            });
        }

        [Fact]
        public void ProgressIsSavedALeftGuidedLevelRewindsAndANewStartResumes()
        {
            var dir = Sandbox.NewDataDir();
            Sandbox.Run(dir, () =>
            {
                ToLevel1();
                Play.Do("click TutorialButton", "wait 2");
                Equal(((ETutorialStep.FirstLevel, 2), (ETutorialStep.FirstLevel, 1)), (Step(), Saved()));
                // Leaving the guided level rewinds to the last saved case, its popup shown again.
                var screen = Play.Do("click BackButton", "wait 1", "click PauseEndLevelButton", "wait 4", "show");
                Equal((ETutorialStep.FirstLevel, 1), Step());
                Contains("\"This is the goal of this asteroid.\"", screen);
                Play.Do("click TutorialButton", "wait 2", "quit");
            });
            Sandbox.Run(dir, () =>
            {
                Play.ToMap();
                // No Welcome: the saved FirstLevel case 1 is resumed, its popup shown in GalaxyRock.
                Equal((ETutorialStep.FirstLevel, 1), Step());
                DoesNotContain("TutorialDescription", Engine.Show());
                Contains("\"This is the goal of this asteroid.\"", Play.Do("tap 540 960", "wait 4", "show"));
                Play.Do("click TutorialButton", "wait 2", "click Start_button", "wait 4");
                Play.Do(At(2, 2, 3, 2, 4, 2), "wait 3");
                Equal(((ETutorialStep.FirstLevel, 3), "17 / 20"), (Step(), Text("HPText")));
            });
        }

        [Fact]
        public void AUniqueEventSpawnsOnceAndIsStillSpentAfterANewStart()
        {
            var dir = Sandbox.NewDataDir();
            Sandbox.Run(dir, () =>
            {
                Play.ToMap();
                var tm = TutorialManager.Instance;
                Equal((true, false), (tm.TrySpawnUniqueEvent(EGameAction.GalaxyUnlock), tm.TrySpawnUniqueEvent(EGameAction.GalaxyUnlock)));
                Play.Do("quit");
            });
            Sandbox.Run(dir, () =>
            {
                Play.ToMap();
                var tm = TutorialManager.Instance;
                Equal((false, true), (tm.TrySpawnUniqueEvent(EGameAction.GalaxyUnlock), tm.TrySpawnUniqueEvent(EGameAction.ItemUnlock)));
            });
        }
    }
}
