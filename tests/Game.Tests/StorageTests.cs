/*
 * Checks that saved progress survives a new start and that bad saves give defaults. Level records
 * are written by UpdateStoredData(level, true) in one run and loaded by the single-argument
 * overload in a later run on the same data directory; the second test plants broken PlayerPrefs
 * entries before the map loads.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StorageTests
    {
        [Fact]
        public void LevelProgressIsReadBackByANewStart()
        {
            var dir = Sandbox.NewDataDir();
            Sandbox.Run(dir, () =>
            {
                var level = new Level { GUID = "rock-1", IsUnlocked = true, TimesPlayed = 12, TimesPlayedSuccessful = 5 };
                Level.UpdateStoredData(level, true);
                Engine.Execute("quit");
            });
            Sandbox.Run(dir, () =>
            {
                var level = new Level { GUID = "rock-1" };
                // Without the true flag the call fills the new Level from storage by its GUID, so
                // only "rock-1" needs setting.
                Level.UpdateStoredData(level);
                Assert.True(level.IsUnlocked);
                Assert.Equal(12, level.TimesPlayed);
                Assert.Equal(5, level.TimesPlayedSuccessful);
            });
        }

        /// <summary>Unreadable stats start as on a first launch; a saved upgrade level the table lacks is level 0.</summary>
        [Fact]
        public void UnreadableOrStaleSavesFallBackToTheDefaults()
        {
            Sandbox.Run(() =>
            {
                PlayerPrefs.SetString("PlayerStats", "<PlayerStats><Powerups>");
                PlayerPrefs.SetInt("ItemConfig_Water", 99);
                PlayerPrefs.SetInt("ResearchConfig_Energy", 99);
                Play.TutorialOff();
                Play.ToMap();
                Assert.Contains("== scene galaxy_map", Play.Do("show"));
                // Powerups[0] of 2 is the first-launch value, and no exception came from reading
                // the broken stats string.
                Assert.Equal((0, 2), (Play.Exceptions, PlayerStats.Instance.Powerups[0]));
                var items = ItemConfigManager.Instance;
                // Assert.Same checks identity: the active config is the first-level object itself,
                // for stale Water as for Gold with no saved key.
                Assert.Same(items.GetFirstConfig(EBlockType.Water), items.GetActiveConfig(EBlockType.Water));
                Assert.Same(items.GetFirstConfig(EBlockType.Gold), items.GetActiveConfig(EBlockType.Gold));
                Assert.Same(ResearchConfigManager.Instance.GetFirstConfig(EResearchType.Energy), ResearchConfigManager.Instance.GetActiveConfig(EResearchType.Energy));
            });
        }
    }
}
