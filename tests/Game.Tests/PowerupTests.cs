/*
 * Tests the three power-ups (recolor, cross and hazard cleaner) and how they are paid for. Open
 * unlocks all three, marks one level of a galaxy as open, boots into that galaxy's scene, starts
 * the level and then adds a Probe. During each drag, the Probe keeps the cells that the damage
 * chain previews. Use drags an icon onto a cell, Turn plays a normal three-block move, and Count
 * reads the number of blocks from BlockTypesOnBoard. The tests compare the board, the moves, the
 * stock and the diamonds before and after.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Xunit.Assert;

namespace Game.Tests
{
    /// <summary>
    /// Power-ups dragged from their icons onto the grid with the `drag` command, in levels started
    /// through the galaxy scene's builder (tutorial off, power-ups unlocked through the game's API).
    /// </summary>
    public class PowerupTests
    {
        /// <summary>
        /// Shorthand for the grid of the level that is running.
        /// </summary>
        static BaseGrid G => BaseGrid.Instance;

        /// <summary>Records, while a touch drags, the cells the damage chain previews.</summary>
        class Probe : MonoBehaviour
        {
            /// <summary>
            /// Static and so shared, but each Sandbox.Run loads it anew, which makes it start empty
            /// in every test.
            /// </summary>
            public static Point2[] Cells = new Point2[0];
            void Update()
            {
                // The preview is only taken while a drag is going on and the chain is not empty,
                // so it keeps the last preview shown before the drop.
                if (InputHandler.InputState == EInputState.Dragging && G.DamageChain.DamageLength() > 0)
                    Cells = G.DamageChain.damageChain.Select(e => e.Position).Distinct().ToArray();
            }
        }

        /// <summary>
        /// For example, Open("Rock", 3) unlocks level "rock-003" and boots the "GalaxyRock" scene.
        /// </summary>
        static void Open(string galaxy, int n)
        {
            Play.TutorialOff();
            // Power-ups 0 to 2 are the three icons that Use calls 1 to 3.
            for (int i = 0; i < 3; i++) UnlockManager.Instance.TrySetPowerupValue(i, true);
            Level.UpdateStoredData(new Level { GUID = galaxy.ToLower() + "-00" + n, IsUnlocked = true }, true);
            Program.Boot("Galaxy" + galaxy);
            Play.Do("wait 1", "click Start_button", "wait 5");
            // Added after the level has started, so it only sees drags made by the test.
            new GameObject("Probe").AddComponent<Probe>();
        }

        /// <summary>Drags power-up icon i (1..3) onto cell (x, y), resting there a moment.</summary>
        static string Use(int i, int x, int y) => Play.Do("drag " + (270 * i) + " 170" + Play.Cell(x, y) + Play.Cell(x, y), "wait 3");

        /// <summary>A normal turn: a chain of three Water down rows 4 to 6 of column x.</summary>
        static void Turn(int x)
        {
            // Water is placed on the three cells first, so the drag below is always a valid chain,
            // whatever the board held.
            for (int y = 4; y < 7; y++) G.SpawnBlock(new Point2(x, y), EBlockType.Water, 1, null, true);
            Play.Do("drag" + Play.Cell(x, 4) + Play.Cell(x, 5) + Play.Cell(x, 6), "wait 2");
        }

        /// <summary>
        /// A type with no blocks on the board can be missing from the dictionary, and then counts
        /// as 0.
        /// </summary>
        static int Count(EBlockType t) => G.BlockTypesOnBoard.TryGetValue(t, out var l) ? l.Count : 0;

        [Fact]
        public void RecolorTurnsTheResourcesAroundTheCellIntoItsType()
        {
            Sandbox.Run(() =>
            {
                Open("Rock", 3);
                var target = G.Data[3, 3].BlockType;
                Use(1, 3, 3);
                // Of the previewed cells, all 9 of the 3×3 square around (3,3) must be there.
                Equal(9, Probe.Cells.Count(p => System.Math.Abs(p.X - 3) <= 1 && System.Math.Abs(p.Y - 3) <= 1));
                // The type read before the drop: every cell in the square now takes the centre
                // cell's type.
                for (int x = 2; x <= 4; x++)
                    for (int y = 2; y <= 4; y++) Equal(target, G.Data[x, y].BlockType);
                // One power-up was taken from the stock; after the -1 in the last test the stock
                // reads 1, so it starts at 2.
                Equal(1, PlayerStats.Instance.Powerups[0]);
                Engine.LoadScene("GalaxyRock"); Play.Do("wait 1"); // the new scene's handlers show the counts
                // Called on the handler of the newly loaded scene; passing 1 and 9 must give the
                // text "1/9".
                PowerupUpdateHandler.Instances[0].UpdateUI(1, 9, 0);
                Contains("PowerupCountText_1  text=\"1/9\"", Play.Do("show"));
            });
        }

        [Fact]
        public void CrossDamagesTheAsteroidAndClearsRowAndColumnWithoutAdvancingHazards()
        {
            Sandbox.Run(() =>
            {
                Open("Rock", 3);
                int health = (int)G.Asteroid.Health;
                Use(2, 3, 3);
                // Distinct leaves 13 different cells, all on row 3 or column 3.
                Equal(13, Probe.Cells.Length);
                True(Probe.Cells.All(p => p.X == 3 || p.Y == 3));
                // The same 13 cells were destroyed.
                Equal(13, BaseBlock.DestroyedBlockCount.Values.Sum());
                // The asteroid loses at least 8 + 13 = 21 health.
                True(G.Asteroid.Health <= health - 8 - 13);
                // The power-up counts as a move, but the rubble hazard does not advance; a normal
                // Turn then advances both, to (2, 1).
                Equal((1, 0), (G.Moves, RubbleHazard.TurnCount));
                Turn(0);
                Equal((2, 1), (G.Moves, RubbleHazard.TurnCount));
            });
        }

        [Fact]
        public void HazardCleanerClearsHazardBlocksAndSwitchesOffVolcanoes()
        {
            Sandbox.Run(() =>
            {
                Open("Fire", 1);                    // volcanoes (2,1) and (5,3), magma (3,2)
                Turn(0); Turn(0);                   // two turns wake one volcano
                True(G.BlockTypesOnBoard[EBlockType.Vulcano].Any(v => ((VulcanoBlock)v).IsAcivated));
                // Dropped on the magma cell (3,2).
                Use(3, 3, 2);
                // All magma is gone, while both volcanoes stay and are only switched off.
                Equal(0, Count(EBlockType.Magma));
                Equal(2, Count(EBlockType.Vulcano));
                False(G.BlockTypesOnBoard[EBlockType.Vulcano].Any(v => ((VulcanoBlock)v).IsAcivated));
            });
        }

        [Fact]
        public void PaysFromStockThenDiamondsThenOpensTheShop()
        {
            Sandbox.Run(() =>
            {
                // Lowered before the boot, so the counter starts at "1/3".
                PlayerStats.Instance.ChangePowerupCount(0, -1);
                ResourceManager.Instance.SetHardCurrency(100);
                Open("Rock", 3);
                Contains("PowerupCountText_1  text=\"1/3\"", Play.Do("show"));
                // A drop outside the grid spends nothing and does not count as a move.
                Play.Do("drag 270 170 540 1700", "wait 1");      // dropped off the grid: free
                Equal((1, 100, 0), (PlayerStats.Instance.Powerups[0], ResourceManager.Instance.HardCurrency, G.Moves));
                // The last one in stock is spent, and no diamonds.
                Use(1, 3, 3);
                Equal((0, 100, 1), (PlayerStats.Instance.Powerups[0], ResourceManager.Instance.HardCurrency, G.Moves));
                // With the stock empty, the icon shows its price in diamonds.
                Contains("PowerupCost_1  text=\"75\"", Play.Do("show"));
                Use(1, 3, 3);
                // This time it is paid for: 100 − 75 = 25 diamonds are left.
                Equal((0, 25, 2), (PlayerStats.Instance.Powerups[0], ResourceManager.Instance.HardCurrency, G.Moves));
                Use(1, 3, 3);
                // 25 is less than 75, so nothing is spent, no move is made and the shop opens.
                Equal((25, 2), (ResourceManager.Instance.HardCurrency, G.Moves));
                Contains("DiamondShop", Play.Do("show"));
                PlayerStats.LoadData();                           // the spent stock is saved
                Equal(0, PlayerStats.Instance.Powerups[0]);
            });
        }
    }
}
