/*
 * Each fact runs inside Sandbox.Run and drives the game through Play.Do script commands (tap,
 * drag, click, wait, show). It then checks UI texts, the cells of BaseGrid.Instance and manager
 * state. ToRock reaches GalaxyRock from the map by a tap, while Board boots GalaxyRock directly
 * and presses Start. At, Drag and Row read or act on the same Cells array, so they are only
 * meaningful once a level's board exists.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>GalaxyRock's belt and play on level 1 (fixed layout, HP 20, 15 moves), then the rules of play.</summary>
    public class BeltAndPlayTests
    {
        /// <summary>Tutorial off, levels unlocked (the game's API), from the splash into GalaxyRock.</summary>
        static void ToRock(params string[] unlocked)
        {
            Play.TutorialOff();
            // Unlock data is stored before Play.ToMap, so it is already in place when the map and
            // the belt load.
            foreach (var guid in unlocked) Level.UpdateStoredData(new Level { GUID = guid, IsUnlocked = true }, true);
            Play.ToMap();
            // The tap at 540 960 enters GalaxyRock from the map, and the wait gives the scene time
            // to load.
            Play.Do("tap 540 960", "wait 4");
        }

        /// <summary>Level 1's board, started in GalaxyRock loaded first.</summary>
        static BaseGrid Board()
        {
            // The tutorial is turned off on the instance before booting, and Start_button is then
            // clicked once the scene has had a second to load.
            TutorialData.Instance.IsEnabled = false;
            Program.Boot("GalaxyRock");
            Play.Do("wait 1", "click Start_button", "wait 4");
            return BaseGrid.Instance;
        }

        /// <summary>
        /// Reads the current label of a named UI object, so assertions compare exact strings,
        /// including rich-text tags.
        /// </summary>
        static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

        /// <summary>Cell (x, y)'s screen point: (0, 0) is the top-left cell, y down.</summary>
        static Vector2 At(int x, int y) => BaseGrid.Instance.Cells[x, y].position;

        /// <summary>
        /// Pairs of values become one drag through each cell in order, and an odd trailing value is
        /// dropped. For example, Drag(2, 2, 3, 2, 4, 2) sends "drag" followed by Play.Cell(2, 2),
        /// Play.Cell(3, 2) and Play.Cell(4, 2), then waits 3 so the board can settle.
        /// </summary>
        static void Drag(params int[] xy) =>
            Play.Do("drag" + string.Concat(Enumerable.Range(0, xy.Length / 2).Select(i => Play.Cell(xy[2 * i], xy[2 * i + 1]))), "wait 3");

        /// <summary>
        /// Block types are read as the sprite names of the seven cells in row y, from x 0 to 6,
        /// joined by spaces.
        /// </summary>
        static string Row(int y) => string.Join(" ", Enumerable.Range(0, 7).Select(x => BaseGrid.Instance.Cells[x, y].GetComponent<Image>().sprite.name));

        [Fact]
        public void BeltShowsTheLevelsOpensOnTheHighestUnlockedAndRefusesALockedOne()
        {
            Sandbox.Run(() =>
            {
                ToRock("rock-002");
                // The belt holds levels 1 to 16 as keys, in that order.
                Assert.Equal(Enumerable.Range(1, 16), BaseGrid.Levels.Keys);
                var shown = Play.Do("show");
                for (int n = 1; n <= 5; n++) Assert.Contains("[3d] RockLevel00" + n + " collider", shown);

                // Level 2 (Collect 12 Minerals), the highest unlocked, is in focus.
                Assert.Equal("Rock asteroid 2", Text("AsteroidPreviewName"));
                Assert.Equal("2", Text("AsteroidPreviewNumber"));
                Assert.Equal("Play  2", Text("AsteroidPreviewEnergyCost"));
                Assert.Equal("<b>Collect</b>", Text("AsteroidPreviewItemName_1"));
                Assert.Equal("12", Text("AsteroidPreviewItemRequired_1"));
                Assert.Equal("Minerals", GameObject.Find("AsteroidPreviewItemIcon_1").GetComponent<Image>().sprite.name);

                // A tap focuses locked asteroid 3: its lock shows, the preview fades, Start does nothing.
                var at = shown.Split('\n').First(l => l.StartsWith("[3d] RockLevel003")).Split('(', ')')[1].Replace(',', ' ');
                Play.Do("tap " + at, "wait 3");
                Assert.Equal("Rock asteroid 3", Text("AsteroidPreviewName"));
                var locks = CameraHandler.Instance.LockSymbols;      // anchor of level k: child count - k; its lock: child 1
                // Level 3's lock is visible, while level 2's lock object is itself inactive.
                Assert.True(locks.GetChild(locks.childCount - 3).GetChild(1).gameObject.activeInHierarchy);
                Assert.False(locks.GetChild(locks.childCount - 2).GetChild(1).gameObject.activeSelf);
                Assert.Contains("AsteroidPreviewName  text=\"Rock asteroid 3\"  alpha=0", Play.Do("show"));
                // Energy is captured first so the test can show that Start on a locked level
                // spends nothing and leaves the camera in Default.
                int energy = EnergyManager.Instance.Energy;
                Play.Do("click Start_button", "wait 3");
                Assert.Equal(energy, EnergyManager.Instance.Energy);
                Assert.Equal(ECameraMode.Default, CameraHandler.Instance.CameraMode);

                // A drag to the right turns the belt back to the start.
                Play.Do("drag 300 1200 800 1200", "wait 3");
                Assert.Equal("Rock asteroid 1", Text("AsteroidPreviewName"));
            });
        }

        [Fact]
        public void AnObjectiveLeftEmptyInTheLevelIsSkippedOnTheBeltAndInPlay()
        {
            Sandbox.Run(() =>
            {
                ToRock();
                var level = BaseGrid.Levels[1];
                // The second objective is replaced by null while the first is kept, and the
                // exception counter checked below must stay at 0.
                level.Objectives = new[] { level.Objectives[0], null };
                Play.Do("wait 1", "click Start_button", "wait 4");
                Assert.Equal("1", Text("AsteroidPreviewTextInSession_1"));
                Drag(2, 2, 3, 2, 4, 2);
                // Three Minerals deal 3 damage here, the same as in the chain test.
                Assert.Equal("17 / 20", Text("HPText"));
                Assert.Equal(0, Play.Exceptions);
            });
        }

        [Fact]
        public void AChainOfThreeDamagesTheAsteroidAndUsesAMoveAChainOfTwoDoesNot()
        {
            Sandbox.Run(() =>
            {
                ToRock();
                int energy = EnergyManager.Instance.Energy;
                Play.Do("click Start_button", "wait 4");
                Assert.Equal(energy - 2, EnergyManager.Instance.Energy);       // the preview's "Play  2"
                Assert.Equal("Water Water Gold Gold Minerals Water Water", Row(0));
                Assert.Equal("Gold Gold Minerals Minerals Minerals Water Water", Row(2));
                Assert.Equal("20 / 20", Text("HPText"));

                Drag(0, 0, 1, 0, 2, 0);             // Water, Water, then Gold does not join: 2 blocks
                Drag(2, 2, 3, 2, 4, 2, 3, 2);       // three Minerals, then back: shortened to 2
                Assert.Equal("20 / 20", Text("HPText"));
                // The timer still shows 15 because neither short chain used a move.
                Assert.Contains(">15<", Text("AsteroidTimer"));
                Assert.Equal("Water Water Gold Gold Minerals Water Water", Row(0));

                Drag(2, 2, 3, 2, 4, 2);             // three Minerals: 3 x 1.05 rounds to 3
                Assert.Equal("17 / 20", Text("HPText"));
                Assert.Contains(">14<", Text("AsteroidTimer"));
                // Columns 2-4 fell by one and row 0 refilled from the spawn table.
                Assert.Equal("Gold Gold Water Gold Minerals Water Water", Row(2));
                Assert.Equal("Gold Water Gold Gold Minerals Gold Gold", Row(1));
                Assert.All(Row(0).Split(' '), s => Assert.Contains(s, new[] { "Water", "Gold", "Minerals" }));

                // A diagonal of three Water, a few px off the line by the corner of (0,4), Water too, as a finger goes: (0,4) does not join.
                var w = Vector2.Lerp((At(0, 3) + At(1, 4)) / 2, At(0, 4), 0.1f);
                Play.Do("drag" + Play.Cell(0, 3) + " " + Mathf.RoundToInt(w.x) + " " + Mathf.RoundToInt(w.y) + Play.Cell(1, 4) + Play.Cell(2, 5), "wait 3");
                // Three Water deal 3 more damage, taking HP from 17 to 14, which shows the stray
                // point near (0,4) did not lengthen the chain.
                Assert.Equal("14 / 20", Text("HPText"));
                Assert.Equal("Water Gold Gold Minerals Minerals Gold Minerals", Row(4));
            });
        }

        [Fact]
        public void ToGUICoordsMapsATouchOnACellToThatCellAndRefusesOneOutsideThePanel()
        {
            Sandbox.Run(() =>
            {
                var grid = Board();
                for (int y = 0; y < 7; y++)
                    for (int x = 0; x < 7; x++)
                    {
                        Assert.True(grid.GetGridCellFromPoint(At(x, y), out var cell));
                        Assert.Equal(new Point2(x, y), cell);
                    }
                // The factor c rescales the offsets to the real cell pitch. If cells are 138.6 px
                // apart, c is 2, so the 30 and 60 offsets double.
                float c = (At(1, 0).x - At(0, 0).x) / 69.3f;  // the offsets below are for 69.3-px cells
                // A point pushed toward the panel's corner from cell (0,0) still maps, with both
                // local coordinates under 10, close to the panel's origin.
                Assert.True(grid.ToGUICoords(At(0, 0) - new Vector2(30, -30) * c, out var local) && local.x < 10 && local.y < 10);
                // Points 60 scaled px outward from the middle cell of each edge (left, top, right,
                // bottom) fall outside the panel and are refused.
                foreach (var (x, y, dx, dy) in new[] { (0, 3, -60, 0), (3, 0, 0, 60), (6, 3, 60, 0), (3, 6, 0, -60) })
                    Assert.False(grid.ToGUICoords(At(x, y) + new Vector2(dx, dy) * c, out local));
            });
        }

        [Fact]
        public void BlocksConnectToTheirEightNeighboursOnly()
        {
            Sandbox.Run(() =>
            {
                var grid = Board();
                var centre = grid.Data[3, 3];
                for (int dy = -2; dy <= 2; dy++)
                    for (int dx = -2; dx <= 2; dx++)
                    {
                        // In the 5x5 window around (3,3), exactly the 8 cells with |dx| and |dy|
                        // at most 1 may connect; the centre itself and the 16 outer cells may not.
                        bool neighbour = (dx != 0 || dy != 0) && dx * dx <= 1 && dy * dy <= 1;
                        Assert.Equal(neighbour, grid.CanConnectBlocks(centre, grid.Data[3 + dx, 3 + dy], true));
                    }
            });
        }

        [Fact]
        public void DamageIsChainLengthTimesTheTypesBonusTimesTheLengthMultiplierRounded()
        {
            Sandbox.Run(() =>
            {
                var minerals = Board().BlockTypesOnBoard[EBlockType.Minerals].ToList();
                // Minerals (level 0) add 5 %; lengths 5, 7, 10 multiply by 1.2, 1.5, 1.75; 2 deals nothing.
                foreach (var (length, damage) in new[] { (2, 0f), (3, 3f), (4, 4f), (5, 6f), (7, 11f), (10, 18f) })
                {
                    // Each length gets a fresh chain, so blocks from an earlier case do not add
                    // up.
                    var chain = new DamageChain();
                    foreach (var block in minerals.Take(length)) chain.AddInput(block);
                    Player.UpdateMultiplier(length);
                    // Worked example: a length of 7 gives 7 × 1.05 × 1.5 = 11.025, which rounds to
                    // 11. A length of 10 gives 10 × 1.05 × 1.75 = 18.375, which rounds to 18.
                    Assert.Equal(damage, chain.CalculateDamage());
                }
            });
        }
    }
}
