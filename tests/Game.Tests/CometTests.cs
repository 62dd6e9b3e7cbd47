using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class CometTests
    {
        static readonly EBlockType[] Paid = { EBlockType.Iridium, EBlockType.OrganicNanotubes, EBlockType.Petrochemicals, EBlockType.Magnetite };

        /// <summary>The map with the tutorial off (as the game stores it) and comets of 20 s (the game's own config).</summary>
        static void ToMap()
        {
            Play.TutorialOff();
            Play.ToMap();
            CometConfig.Instance.GameTime = 20;
        }

        /// <summary>Runs frames until the comet game is on (no input needed); returns the start texts seen.</summary>
        static string Landing()
        {
            string seen = "";
            for (int i = 0; i < 150 && (CameraHandler.Focus == null || CameraHandler.Focus.GameState != EGameState.Moving); i++)
            {
                Play.Do("frames 3");
                var t = GameObject.Find("StartSequence")?.GetComponent<Text>().text;
                if (!string.IsNullOrEmpty(t) && !seen.EndsWith(t + " ")) seen += t + " ";
            }
            return seen;
        }

        static EBlockType T(int x, int y) =>
            x < 0 || y < 0 || x > 6 || y > 6 || BaseGrid.Instance.Data[x, y] == null ? EBlockType.Empty : BaseGrid.Instance.Data[x, y].BlockType;
        static string Board() => string.Join(" ", Enumerable.Range(0, 49).Select(i => T(i % 7, i / 7)));

        /// <summary>Drags across the first three equal resource blocks in a line.</summary>
        static void Chain()
        {
            int[] d = { 1, 0, 0, 1, 1, 1, 1, -1 };
            for (int i = 0; i < 49 * 4; i++)
            {
                int x = i / 4 % 7, y = i / 28, dx = d[i % 4 * 2], dy = d[i % 4 * 2 + 1];
                var t = T(x, y);
                if (t < EBlockType.Water || t > EBlockType.Minerals || T(x + dx, y + dy) != t || T(x + 2 * dx, y + 2 * dy) != t) continue;
                Play.Do("drag" + Play.Cell(x, y) + Play.Cell(x + dx, y + dy) + Play.Cell(x + 2 * dx, y + 2 * dy), "wait 3");
                return;
            }
            throw new Exception("no chain on the board");
        }

        [Fact]
        public void TheCometStartsByItselfScoresAgainstTheTimerAndPaysTheScoreAsTheFourResources()
        {
            Sandbox.Run(() =>
            {
                ToMap();
                Assert.Contains("Best score: 0", Play.Do("show"));
                Play.Do("tap 892 1440", "wait 3");
                Assert.Equal("GalaxyComet", Application.loadedLevelName);
                Assert.EndsWith("3 2 1 GO! ", Landing());
                Assert.Matches(">00:(19|20)<", GameObject.Find("AsteroidTimer").GetComponent<Text>().text);
                string board = Board();

                Chain(); Chain(); Chain();
                int score = (int)CameraHandler.Focus.Score;
                Assert.True(score > 0);

                // Back pauses the comet in its own window, with the score; continue resumes it.
                var paused = Play.Do("key Escape", "wait 1", "show");
                Assert.Contains("CometPauseScore  text=\"" + score + "\"", paused);
                var timer = BaseGrid.Instance.Timer;
                Play.Do("wait 2");
                Assert.Equal(timer, BaseGrid.Instance.Timer);
                Play.Do("click CometPauseContinueButton", "wait 1");
                Assert.True(BaseGrid.Instance.Timer < timer);

                // Time up: the score becomes the same amount of each of the four resources, counted up and paid.
                var result = Play.Do("wait 25", "show");
                int paid = CometConfig.Instance.Score2ResConversion.CalculateConversion(score);
                Assert.True(paid > 0);
                foreach (var n in new[] { "Iridium", "Graphene", "Petrochemicals", "Magnetites" })
                    Assert.Contains("ResultScreen" + n + "Text  text=\"" + paid + "\"", result);
                Assert.All(Paid, t => Assert.Equal(paid, ResourceManager.Instance.GetResources(t)));
                Assert.Equal(score, PlayerStats.Instance.CometTopScore);

                // Back on the map the comet is closed and its label shows the best score.
                var map = Play.Do("click ResultScreenButton_1", "wait 6", "show");
                Assert.Equal("galaxy_map", Application.loadedLevelName);
                Assert.Contains("Best score: " + score, map);
                Assert.DoesNotContain("[3d] Comet collider", map);
                Assert.NotNull(GameObject.Find("CometDisabled"));

                // The same comet deals the same board.
                Engine.LoadScene("GalaxyComet");
                Landing();
                Assert.Equal(board, Board());
            });
        }

        [Fact]
        public void EndingTheCometFromItsPauseWindowLeavesForTheMapUnpaid()
        {
            Sandbox.Run(() =>
            {
                ToMap();
                Play.Do("tap 892 1440", "wait 3");
                Landing();
                Chain();
                Play.Do("key Escape", "wait 1", "click CometPauseEndLevelButton", "wait 6");
                Assert.Equal("galaxy_map", Application.loadedLevelName);
                Assert.All(Paid, t => Assert.Equal(0, ResourceManager.Instance.GetResources(t)));
                Assert.DoesNotContain("[3d] Comet collider", Play.Do("show"));
            });
        }

        [Fact]
        public void TheCometIdAndCountdownFollowTheClockAndTheScoreConvertsByTheConfig()
        {
            Sandbox.Run(() =>
            {
                ToMap();
                var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                var now = DateTime.UtcNow;
                // Every 6 h from the epoch (the data); the map label counts down to the next.
                var next = now.Date.AddHours(now.Hour / 6 * 6 + 6);
                Assert.Equal((now.Date - epoch).Days * 4 + now.Hour / 6, CometCalculator.GetCurrentCometID());
                Assert.InRange((next - now - CometCalculator.TimeToNextComet()).TotalSeconds, -2, 2);
                var label = GameObject.Find("CometInfo").GetComponent<Text>().text.Split('\n')[0];
                Assert.InRange((next - now - TimeSpan.Parse(label)).TotalSeconds, -3, 3);
                // Daily comets: the id counts days, the next comes at midnight.
                CometConfig.Instance.SpawnIntervalHours = 24;
                Assert.Equal((now.Date - epoch).Days, CometCalculator.GetCurrentCometID());
                Assert.InRange((now.Date.AddDays(1) - now - CometCalculator.TimeToNextComet()).TotalSeconds, -2, 2);

                // A comet played is closed until the next one.
                int id = CometCalculator.GetCurrentCometID();
                PlayerStats.Instance.LastPlayedCometID = id;
                Play.Do("wait 1.1");
                Assert.Null(GameObject.Find("Comet"));
                PlayerStats.Instance.LastPlayedCometID = id - 1;
                Play.Do("wait 1.1");
                Assert.NotNull(GameObject.Find("Comet"));

                // Score to resources (CometConfig.xml): 0-500 -> 1-5, 500-2000 -> 5-15, then 15 per 2000; at least 1.
                var c = CometConfig.Instance.Score2ResConversion;
                foreach (var (score, res) in new[] { (0, 0), (10, 1), (250, 3), (500, 5), (1000, 8), (4000, 30) })
                    Assert.Equal(res, c.CalculateConversion(score));
            });
        }
    }
}
