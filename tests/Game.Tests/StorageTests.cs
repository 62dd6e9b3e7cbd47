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
                Level.UpdateStoredData(level);
                Assert.True(level.IsUnlocked);
                Assert.Equal(12, level.TimesPlayed);
                Assert.Equal(5, level.TimesPlayedSuccessful);
            });
        }
    }
}
