using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static EBlockType;

namespace Game.Tests;

/// <summary>The grid's rules in levels that ship them; cells set with the grid's SpawnBlock.</summary>
public class GridRulesTests
{
    static BaseGrid G => BaseGrid.Instance;
    const EBlockType Rare = EBlockType.Iridium, Junk = EBlockType.Debris, Mag = EBlockType.Magnetite;

    /// <summary>Unlocks level n (the galaxy's highest), loads the galaxy and starts it.</summary>
    static void Open(string galaxy, int n)
    {
        Play.TutorialOff();
        Level.UpdateStoredData(new Level { GUID = galaxy.ToLower() + "-00" + n, IsUnlocked = true }, true);
        if (G == null) Program.Boot("Galaxy" + galaxy); else Engine.LoadScene("Galaxy" + galaxy);
        Play.Do("wait 1", "click Start_button", "wait 5");
        Assert.Equal(n, CameraHandler.Focus.LevelIndex);
    }

    static void Set(EBlockType t, params int[] xy)
    {
        for (int i = 0; i < xy.Length; i += 2) G.SpawnBlock(new Point2(xy[i], xy[i + 1]), t, 1, null, true);
    }

    /// <summary>A drag through the cells' screen points.</summary>
    static void Drag(params int[] xy)
    {
        var s = "drag";
        for (int i = 0; i < xy.Length; i += 2) s += Play.Cell(xy[i], xy[i + 1]);
        Play.Do(s, "wait 2");
    }

    static void Chain(EBlockType t, params int[] xy) { Set(t, xy); Drag(xy); }
    static void Fire(EBlockType t, params int[] xy) { Set(t, xy[..^2]); Drag(xy); } // the last cell: an item
    static void Turn(int x, int times = 1) { while (times-- > 0) Chain(Water, x, 4, x, 5, x, 6); }
    static int Gone(EBlockType t) => BaseBlock.DestroyedBlockCount.TryGetValue(t, out var n) ? n : 0;
    static int On(EBlockType t) => G.BlockTypesOnBoard.TryGetValue(t, out var l) ? l.Count : 0;
    static int Diamonds => ResourceManager.Instance.HardCurrency;
    static string Progress(int i) => GameObject.Find("AsteroidPreviewTextInSession_" + i).GetComponent<Text>().text;

    [Fact]
    public void ItemsSpawnFrozenAndFireOnTheirArea()
    {
        Sandbox.Run(() =>
        {
            UnlockManager.Instance.TryUnlockItem(VerticalItem);
            Open("Rock", 4); // VerticalItem (5,5): column 5, rows 4-6, drawn upright
            Assert.Equal("VerticalItem_V", G.Cells[5, 5].GetComponent<Image>().sprite.name);
            Set(Rare, 4, 5, 6, 5); Fire(Water, 5, 3, 5, 4, 5, 5);
            Assert.Equal(1, Gone(Rare));
            Chain(Water, 2, 6, 2, 5, 2, 4, 2, 3, 2, 2, 2, 1, 2, 0); // the 6th leaves its item, held while the column refills
            Assert.Equal(VerticalItem, G.Data[2, 1].BlockType);
            Set(Rare, 3, 2, 5, 2, 3, 3, 5, 3); Set(VerticalItem, 4, 2, 4, 3);
            Set(Water, 4, 0, 4, 1); Drag(4, 0, 4, 1, 4, 2, 4, 3);
            Assert.Equal(3, Gone(Rare)); // one vertical item, hit by the other, turned
            Open("Rock", 5); // HorizontalItem (3,4): row 4, columns 2-4
            Set(Rare, 2, 4, 4, 4, 3, 5); Fire(Gold, 3, 2, 3, 3, 3, 4);
            Assert.Equal(2, Gone(Rare));
            Open("Ice", 1); // CircleItem (3,2): its cell and 4 neighbours
            Set(Rare, 2, 2, 4, 2, 3, 3, 2, 3); Fire(Crystal, 3, 0, 3, 1, 3, 2);
            Assert.Equal(3, Gone(Rare));
            Open("Fire", 2); // AllOfAKindItem (3,2) linked to Magnetite
            Set(Mag, 4, 2, 3, 4, 5, 3, 3, 6); Set(Minerals, 1, 2, 2, 2); Drag(1, 2, 2, 2, 3, 2, 4, 2);
            Assert.Equal(3, Gone(Mag));
            Open("Gas", 2); // ConnectorItem (3,2): Deuterium goes on in Water
            Set(Water, 3, 3, 3, 4); Set(Deuterium, 3, 0, 3, 1); Drag(3, 0, 3, 1, 3, 2, 3, 3, 3, 4);
            Assert.Equal(2, Gone(Water));
        });
    }

    [Fact]
    public void SceneWallsStopChainsAndDestructableWallsBreak()
    {
        Sandbox.Run(() =>
        {
            Open("Rock", 4); // Scene walls under (0,3) and (1,3)
            Chain(Gold, 1, 1, 1, 2, 1, 3, 1, 4, 1, 5);
            Assert.Equal(new[] { 3, 1 }, new[] { Gone(Gold), G.Moves });
            Open("Rock", 5); // Destructable wall right of (2,5), health 2
            foreach (var sprite in new[] { "RockLineBlocker_5", "RockLineBlocker_7", null })
            {
                Assert.Equal(sprite, G.VerticalLineBlockerTransform[32].GetComponent<Image>().sprite?.name);
                Chain(Water, 2, 5, 1, 6, 2, 6);
            }
            Assert.Null(G.VerticalLineBlockerData[32]);
        });
    }

    [Fact]
    public void SpecialBlocksPayAndVolcanoesAreSwitchedOff()
    {
        Sandbox.Run(() =>
        {
            Open("Rock", 3); // rubble (0,6) holds a diamond; the chain passes over it
            ((RubbleBlock)G.Data[0, 6]).SetGuaranteedReward(new Reward(ERewardType.Diamond, 1));
            int d = Diamonds;
            Set(Gold, 0, 5, 1, 5, 2, 5); Drag(0, 5, 0, 6, 1, 5, 2, 5);
            Assert.Equal(new[] { 3, 1, d + 1 }, new[] { Gone(Gold), Gone(Rubble), Diamonds });
            Open("Rock", 4); // diamond (1,5)
            Chain(Minerals, 2, 4, 2, 5, 2, 6);
            Assert.Equal(d + 2, Diamonds);
            Open("Rock", 5); // container (1,1), health 3
            for (int hp = 3; hp > 0; hp--)
            {
                Assert.Equal(hp, G.Data[1, 1].Health);
                Chain(Gold, 0, 0, 1, 0, 2, 0);
            }
            var paid = G.LevelStorage;
            Assert.True(Gone(Container) == 1 && paid.Energy + paid.RareMaterials + paid.Diamonds > 0);
            EnergyManager.Instance.RefillEnergyComplete(); // no room for energy, diamonds barred: material
            for (int i = 0; i < 40; i++) Assert.Equal(ERewardType.Material, RewardCalculator.CalculateContainerReward(false).Type);
            Open("Gas", 2); // debris (2,1)
            Chain(Water, 3, 0, 3, 1, 3, 2);
            Assert.Equal(1, Gone(Junk));
            Open("Fire", 1); // magma (3,2) cools after 3 turns; a hit beside the warning volcano
            Turn(0, 2);
            var v = (VulcanoBlock)G.BlockTypesOnBoard[Vulcano].Find(b => ((VulcanoBlock)b).IsAcivated);
            int x = v.GridCell.X, y = v.GridCell.Y - 1;
            Chain(Water, x - 1, y, x, y, x + 1, y);
            Assert.True(G.Data[3, 2].BlockType == MagmaCooldown && !v.IsAcivated);
            Turn(0, 2);
            Assert.Equal(0, On(Magma));
        });
    }

    [Fact]
    public void HazardsTakeTheirTurnAfterEachTurnButAPowerupTurn()
    {
        Sandbox.Run(() =>
        {
            UnlockManager.Instance.TryUnlockPowerup(CrossItem);
            Open("Rock", 3); // Rubble: debris queued on turn 3 falls in on turn 4
            Turn(3);
            Play.Do("drag 540 170" + Play.Cell(3, 3), "wait 2"); // a cross power-up turn: no hazard turn
            Assert.Equal(new[] { 2, 1 }, new[] { G.Moves, RubbleHazard.TurnCount });
            Turn(3, 3);
            Assert.Equal(1, On(Junk));
            Open("Rock", 4); // none of its own, so none of the last level's
            Assert.Empty(HazardManager.Instance.HazardTypes);
            Open("Gas", 1); // ToxicCloud: two merge, explode into debris, a new one comes
            Set(ToxicCloud, 2, 1);
            Turn(3);
            Assert.Equal(EToxicCloudState.Red, ((ToxicCloudBlock)G.Data[1, 1]).ToxicCloudState);
            Turn(3);
            Assert.True(On(Junk) > 1 && On(ToxicCloud) == 1);
            Turn(3);
            Assert.Equal(2, On(ToxicCloud));
            Open("Gas", 2); // MeteorShower: a block turns into debris on turn 3
            Set(Water, 2, 1, 5, 3);
            Turn(3, 3);
            Assert.Equal(1, On(Junk));
            Open("Ice", 1); // FreezeUp: on turn 4 ice spreads and a new one falls in
            Turn(3, 4);
            Assert.Equal(4, On(FreezeUp));
            Open("Fire", 1); // Vulcano: warns from turn 2, lays magma on turn 5
            Turn(0, 5);
            Assert.True(On(Magma) > 0);
        });
    }

    [Fact]
    public void ObjectivesShowProgressAndAreMet()
    {
        Sandbox.Run(() =>
        {
            Open("Fire", 4); // CollectCredits 500 at 19 a block; the belt opens on it before any grid exists
            Assert.Equal(0, Play.Exceptions);
            Assert.Equal("500", GameObject.Find("AsteroidPreviewItemRequired_2").GetComponent<Text>().text);
            Assert.Equal("500", Progress(2));
            Snake(5, 14);
            Assert.Equal("234", Progress(2));
            Snake(5, 14);
            Assert.True(BaseGrid.CurrentLevel.Objectives[1].CheckObjectiveCondition());
            Open("Rock", 1); Met("1", 0, 14); // DestroyAsteroid, health 20
            Open("Rock", 2); Met("12", 0, 14, Minerals); // CollectOrDestroy 12 Minerals
            Open("Rock", 5); Set(Container, 1, 1, 4, 1); Met("2", 0, 7, Gold); // OpenContainer 2
            Open("Gas", 1); Met("40", 4, 21); // ReduceHealthTo 20 from 60
            Open("Ice", 1); Met("30", 4, 21); // ReduceHealthBy 30 from 80
        });
    }

    [Fact]
    public void OverridesAloneShareTheWholeRoll()
    {
        Sandbox.Run(() =>
        {
            Open("Fire", 2); // Minerals' curve starts at 0.25; Gold gets the same, so each has half
            G.AvailableBlockTypes.RemoveAll(p => !p.OverrideProbability);
            G.AvailableBlockTypes.Add(new BlockTypeSpawnProbability(Gold, true, true, G.AvailableBlockTypes[0].NormalKeyframes));
            int gold = 0;
            for (int i = 0; i < 400; i++) gold += G.GetNextSpawnType() == Gold ? 1 : 0;
            Assert.InRange(gold, 150, 250);
        });
    }

    static void Met(string progress, int y, int n, EBlockType t = Water)
    {
        Assert.Equal(progress, Progress(1));
        Snake(y, n, t);
        Assert.True(G.CheckObjectives(), BaseGrid.CurrentLevel.LevelName);
    }

    /// <summary>A chain of n blocks winding down the rows from row y.</summary>
    static void Snake(int y, int n, EBlockType t = Water)
    {
        var xy = new int[2 * n];
        for (int i = 0; i < n; i++) { xy[2 * i] = i / 7 % 2 == 0 ? i % 7 : 6 - i % 7; xy[2 * i + 1] = y + i / 7; }
        Chain(t, xy);
    }
}
