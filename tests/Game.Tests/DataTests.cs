/*
 * Boots the game into the GalaxyRock scene, runs two frames, then calls each data loader in turn
 * and checks a few known values from the shipped files. It covers the level lists of every
 * asteroid type, the item, research and comet configs, the unlock database, two languages of one
 * text and the first credits entries. A change to any of these data files has to be mirrored in
 * the expected values here.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DataTests
    {
        [Fact]
        public void EachDataFileLoadsThroughTheGamesLoader()
        {
            Sandbox.Run(() =>
            {
                Program.Boot("GalaxyRock");
                // The two frames come before any loader is called, so each one runs in a game that
                // is already up.
                Engine.Execute("frames 2");
                // Galaxy, its level count, and level 1's name, health and moves.
                foreach (var (type, count, name, health, moves) in new[] {
                    (EAsteroidType.Comet, 1, "CometLevel001", 10000, 0), (EAsteroidType.Rock, 16, "RockLevel001", 20, 15),
                    (EAsteroidType.Gas, 4, "GasLevel001", 60, 20), (EAsteroidType.Ice, 4, "IceLevel001", 80, 22),
                    (EAsteroidType.Fire, 4, "FireLevel001", 80, 24) })
                {
                    // Each pass reloads BaseGrid.Levels for one asteroid type, so the checks read
                    // only the type just loaded.
                    LevelManager.LoadLevels(type, false, false);
                    // Index 1 is the level the test calls level 1; its values are checked together
                    // with the list's Count.
                    var level = BaseGrid.Levels[1];
                    // Comparing one tuple with another checks all five values in a single assert,
                    // and a failure prints both tuples in full.
                    Assert.Equal((count, name, health, moves, true), (BaseGrid.Levels.Count, level.LevelName, level.Health, level.Moves, level.IsUnlocked));
                }

                ItemConfigIO.LoadData();
                var water = ItemConfigManager.Instance.GetConfigByLevel(EBlockType.Water, 3);
                Assert.Equal((700, 2, 5, 20), (water.CostsCredits, water.CostsIridium, water.MinChainLength, water.ChainDamageBonus));
                ResearchConfigIO.LoadData();
                var energy = ResearchConfigManager.Instance.GetConfigByLevel(EResearchType.Energy, 4);
                Assert.Equal((2300, 2, 6), (energy.CostsCredits, energy.CostsIridium, energy.Value1));
                CometConfigIO.LoadData();
                // The 1.5f literal keeps the expected tuple's third element a float, like
                // CreditsConversionMultiplier.
                Assert.Equal((90, 6, 1.5f), (CometConfig.Instance.GameTime, CometConfig.Instance.SpawnIntervalHours, CometConfig.Instance.CreditsConversionMultiplier));

                var db = GameManager.UnlockableContentDatabase;
                var rock = db[EAsteroidType.Rock]; // Gas is opened by rock-016 alone
                Assert.Equal((EUnlockType.Level, "rock-016", EUnlockType.Galaxy, 2), (rock[2].UnlockType, rock[15].GUID, rock[15].UnlockType, rock[15].Index));
                // Entry 3 of UnlockRewards is expected to pay 25 diamonds.
                Assert.Equal((EUnlockRewardType.Diamonds, 25), (db.UnlockRewards[3].UnlockRewardType, db.UnlockRewards[3].Amount));

                LocalizationManager.Initialize();
                Assert.Equal("Rock belt", LocalizationManager.GetLocalizedText("GalaxyName01", ELanguage.English));
                Assert.Equal("Felsgürtel", LocalizationManager.GetLocalizedText("GalaxyName01", ELanguage.German));

                var credits = CreditsIO.LoadAndParse();
                // Content is trimmed before the comparison, so whitespace around the text in the
                // credits file does not count.
                Assert.Equal((CreditsElement.ECreditsElementType.Image, "logo"), (credits[0].Type, credits[0].Content.Trim()));
                Assert.Equal((CreditsElement.ECreditsElementType.Category, "Game"), (credits[1].Type, credits[1].Content.Trim()));
            });
        }
    }
}
