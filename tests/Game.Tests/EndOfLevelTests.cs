/*
 * Drives the end of a level through the game's own scripted input. The helpers reach the Rock
 * belt, find a legal three-block chain on the 7 by 7 grid, and set the move counter and the
 * asteroid's health so that the next chain either wins or uses the last move. Each test runs
 * inside Sandbox.Run and plays one path through the result, out-of-moves, pause or unlock windows.
 * It then checks the printed screens against the resources, energy, stored level records and game
 * state left behind. ToRock must run before Chain, Win or LastMove, because those read
 * BaseGrid.Instance.
 */
using System;
using UnityEngine;
using Xunit;
using static Xunit.Assert;

namespace Game.Tests;

public class EndOfLevelTests
{
    /// <summary>
    /// Shorthand for Play.Do. The tests read its result as the screen dump when the last step is
    /// show.
    /// </summary>
    static string Do(params string[] c) => Play.Do(c);

    /// <summary>The map with the tutorial off (as the game stores it).</summary>
    static void ToMap()
    {
        Play.TutorialOff();
        Play.ToMap();
    }

    /// <summary>The Rock belt; starts its focused level.</summary>
    static void ToRock(bool start = true)
    {
        ToMap();
        // The two waits give the belt and the level four seconds each to settle. With start false,
        // the click step becomes an empty string, so the level is left unstarted with its
        // Start_button available.
        Do("tap 540 960", "wait 4", start ? "click Start_button" : "", "wait 4");
    }

    static EBlockType T(int x, int y)
    {
        // Any coordinate outside 0..6 becomes null instead of indexing past the board.
        var b = x < 0 || y < 0 || x > 6 || y > 6 ? null : BaseGrid.Instance.Data[x, y];
        // Null cells and every type ordered after Minerals count as Empty. Together with Chain's
        // check against Water, only types from Water to Minerals can match.
        return b == null || b.BlockType > EBlockType.Minerals ? EBlockType.Empty : b.BlockType;
    }

    /// <summary>Drags across the first three equal resource blocks (in a line or a corner) that make a move.</summary>
    static void Chain()
    {
        // Consecutive pairs (d[i], d[i+1]) give the four steps (1,0), (0,-1), (-1,0) and (0,1), so
        // one table serves both the x and the y offsets.
        int[] d = { 1, 0, -1, 0, 1 };
        // 49 start cells times 16 step pairs: every first step is combined with every second step.
        for (int k = 0; k < 49 * 16; k++)
        {
            // k is decoded as x = k/112, y = (k/16) mod 7, first step (k/4) mod 4 and second step
            // k mod 4. For example, k = 0 gives (0,0), (1,0), (2,0), a straight line; k = 1 gives
            // (0,0), (1,0), (1,-1), which T rejects as off the board. Moves is read before the
            // drag.
            int x = k / 112, y = k / 16 % 7, bx = x + d[k / 4 % 4], by = y + d[k / 4 % 4 + 1], cx = bx + d[k % 4], cy = by + d[k % 4 + 1], moves = BaseGrid.Instance.Moves;
            // Skips non-resource cells, unequal neighbours, and a second step that returns to the
            // start cell, which would make a two-cell path.
            if (T(x, y) < EBlockType.Water || T(bx, by) != T(x, y) || T(cx, cy) != T(x, y) || (cx == x && cy == y)) continue;
            Do("drag" + Play.Cell(x, y) + Play.Cell(bx, by) + Play.Cell(cx, cy), "wait 3");
            // A drag the game rejects leaves Moves unchanged, so the search continues; the first
            // accepted move ends it.
            if (BaseGrid.Instance.Moves != moves) return;
        }
        // Reached only when all 784 candidates fail.
        throw new Exception("no chain on the board");
    }

    /// <summary>Leaves the asteroid 1 HP (as the grid's damage does) and movesLeft + 1 moves; plays a chain.</summary>
    static void Win(int movesLeft)
    {
        var a = BaseGrid.Instance.Asteroid;
        // Damage of Health - 1 leaves exactly 1 HP, so the next chain can finish the asteroid.
        a.ReceiveDamage(a.Health - 1);
        // The chain adds one to Moves, so afterwards MaxMoves - Moves equals movesLeft. For
        // example, with MaxMoves 20, Win(4) sets Moves to 15, which becomes 16 and leaves 4.
        BaseGrid.Instance.Moves = BaseGrid.Instance.MaxMoves - movesLeft - 1;
        Chain();
    }

    /// <summary>Uses up all moves but one (as the grid counts them) and plays it.</summary>
    static string LastMove()
    {
        // Moves counts moves already used, so MaxMoves - 1 leaves exactly one. The wait lets the
        // out-of-moves screen appear before show.
        BaseGrid.Instance.Moves = BaseGrid.Instance.MaxMoves - 1;
        Chain();
        return Do("wait 1", "show");
    }

    [Fact]
    public void FirstWinTurnsMovesLeftIntoRewardsPaysUnlocksAndGoesOn()
    {
        Sandbox.Run(() =>
        {
            ToRock();
            Win(4);
            var screen = Do("wait 6", "show");
            var s = BaseGrid.Instance.LevelStorage;
            Contains("\"Asteroid mined!\"", screen);
            // Each leftover move pays one diamond, one energy or two rare materials on top of the
            // 40 a first win pays, so the three counts add back up to the 4 moves left.
            Equal(4, s.Diamonds + s.Energy + (s.RareMaterials - 40) / 2);
            Contains($"ResultScreenCreditsText_1  text=\"30\"", screen);
            Contains($"ResultScreenDiamondText  text=\"{s.Diamonds}\"", screen);
            var rm = ResourceManager.Instance;
            // The bank holds 30 credits, the starting 150 diamonds plus those won, and all rare
            // materials as iridium.
            Equal(new[] { 30, 150 + s.Diamonds, s.RareMaterials }, new[] { rm.Credits, rm.HardCurrency, rm.GetResources(EBlockType.Iridium) });
            screen = Do("click NextLevelButton", "wait 4", "show");
            // The stored records of level 1 and level 2 both change after the first win;
            // NextLevelButton then previews asteroid 2.
            Equal("1001001", PlayerPrefs.GetString("rock-001"));
            Equal("1000000", PlayerPrefs.GetString("rock-002"));
            Contains("\"Rock asteroid 2\"", screen);
            Contains("\"40 / 40\"", Do("click Start_button", "wait 4", "show"));
        });
    }

    [Fact]
    public void OutOfMovesSellsMovesOpensTheShopThenEndsWithReplayOrLeave()
    {
        Sandbox.Run(() =>
        {
            ToRock();
            var screen = LastMove();
            Contains("ResultScreen_ObjectiveText_1  text=\"1\"", screen);
            // More moves cost 145 diamonds here.
            Contains("ResultScreenButton_Text_Cost  text=\"145\"", screen);
            Do("click OutOfMovesMoreButton", "wait 1");
            // Buying from 150 diamonds leaves 5 diamonds and adds 5 moves.
            Equal(new[] { 5, 5 }, new[] { ResourceManager.Instance.HardCurrency, BaseGrid.Instance.MovesLeft });
            LastMove();
            // With only 5 diamonds the same button cannot pay, so it opens the diamond shop
            // instead.
            Contains("DiamondShop", Do("click OutOfMovesMoreButton", "wait 1", "show"));
            screen = Do("click DiamondShopCloseButton", "wait 1", "click OutOfMovesEndLevelButton", "wait 2", "show");
            Contains("\"Out of moves\"", screen);
            int energy = EnergyManager.Instance.Energy;
            Contains("\"20 / 20\"", Do("click ReplayButton", "wait 4", "show"));
            // Replay spends 2 energy and restarts the level with 15 moves left.
            Equal(new[] { energy - 2, 15 }, new[] { EnergyManager.Instance.Energy, BaseGrid.Instance.MovesLeft });
            LastMove();
            Do("click OutOfMovesEndLevelButton", "wait 2", "click EndLevelButton", "wait 4");
            // Ending from the result returns the focused asteroid to no game state, with the
            // belt's Start_button shown again.
            Equal(EGameState.None, CameraHandler.Focus.GameState);
            Contains("Start_button", Engine.Show());
        });
    }

    [Fact]
    public void PauseContinuesRestartsForEnergyAndEndsAsAborted()
    {
        Sandbox.Run(() =>
        {
            ToRock();
            Chain();
            var screen = Do("click BackButton", "wait 1", "show");
            Contains("ResultScreen_ObjectiveText_1  text=\"1\"", screen);
            // The pause window shows the objective and a restart cost of 2.
            Contains("ResultScreenButton_Text_Cost  text=\"2\"", screen);
            True(BaseGrid.Instance.IsPaused);
            Do("click PauseContinueButton", "wait 1");
            False(BaseGrid.Instance.IsPaused);
            // Back closes it and, pressed again while it slides out, opens one filled the same.
            screen = Do("key Escape", "wait 1", "key Escape", "frames 1", "key Escape", "wait 1", "show");
            Contains("ResultScreen_ObjectiveText_1  text=\"1\"", screen);
            Contains("ResultScreenButton_Text_Cost  text=\"2\"", screen);
            Do("click PauseContinueButton", "wait 1");
            int energy = EnergyManager.Instance.Energy;
            Contains("\"20 / 20\"", Do("click BackButton", "wait 1", "click PauseRestartButton", "wait 4", "show"));
            // Restarting from pause costs the same 2 energy as a replay and resets the level to 15
            // moves left.
            Equal(new[] { energy - 2, 15 }, new[] { EnergyManager.Instance.Energy, BaseGrid.Instance.MovesLeft });
            // Leaves exactly 1 energy, below the restart cost of 2, so the next restart opens
            // BuyEnergyWindow instead of restarting.
            EnergyManager.Instance.TryUse(EnergyManager.Instance.Energy - 1);
            Contains("BuyEnergyWindow", Do("click BackButton", "wait 1", "click PauseRestartButton", "wait 1", "show"));
            Do("click BuyEnergyCloseButton", "wait 1", "click PauseEndLevelButton", "wait 4");
            // Ending from pause marks the last logged LEVEL_COMPLETED event as aborted.
            Equal("Yes", MSDK.StandIn.Events.FindLast(e => e.Name == "LEVEL_COMPLETED").Parameters["aborted"]);
            Equal(EGameState.None, CameraHandler.Focus.GameState);
            NotNull(GameObject.Find("Debris_0"));
        });
    }

    [Fact]
    public void RewardsFollowTheLevelValuesAndEachMoveLeftPaysOne()
    {
        Sandbox.Run(() =>
        {
            ToRock();
            var level = BaseGrid.CurrentLevel;
            Func<int[]> paid = () => new[] { ResourceManager.Instance.ConvertResourcesToCredits(level, 10), ResourceManager.GetEarnedRareResources(level, EAsteroidType.Rock) };
            // On a first win, converting 10 of the level's resources pays 100 credits and 40 rare
            // materials.
            Equal(new[] { 100, 40 }, paid());
            level.TimesPlayedSuccessful = 1;
            // After one successful play the same conversion pays 40 and 16, that is 40 % of a
            // first win.
            Equal(new[] { 40, 16 }, paid()); // replay
            BaseGrid.Instance.LastGameSuccess = false;
            // With the game also marked as lost, it pays 10 and 4, that is 10 %.
            Equal(new[] { 10, 4 }, paid()); // lost
            // 300 draws check that a leftover move yields only one of the three listed rewards.
            for (int i = 0; i < 300; i++)
            {
                var r = RewardCalculator.CalculateRewardForTurnLeft();
                Contains($"{r.Type} {r.Amount} {r.Resource}", new[] { "Energy 1 Empty", "Diamond 1 Diamond", "Material 2 Iridium" });
            }
            // Once 100 energy has been charged, energy is no longer drawn in 100 tries.
            EnergyManager.Instance.Charge(100);
            for (int i = 0; i < 100; i++)
                NotEqual(ERewardType.Energy, RewardCalculator.CalculateRewardForTurnLeft().Type);
        });
    }

    [Fact]
    public void WinningTheSecondToLastLevelUnlocksTheLastAndTheGalaxyOfItsContent()
    {
        Sandbox.Run(() =>
        {
            PlayerStats.Instance.UnlockGalaxy(EAsteroidType.Ice);
            ToMap();
            // The taps lead to the Ice belt, which the scene check below confirms.
            Do("tap 983 960", "wait 3", "tap 983 960", "wait 3", "tap 540 960", "wait 4");
            Level.Unlock(3);
            // Level 3 is unlocked directly, and the camera is turned to index 2, which focuses
            // asteroid 3.
            CameraHandler.Instance.RotateTo(2); // as a tap on asteroid 3 does
            Do("wait 3", "click Start_button", "wait 4");
            Equal("GalaxyIce 3", Application.loadedLevelName + " " + BaseGrid.Instance.Asteroid.LevelIndex);
            Win(0);
            // Winning this level with no moves left brings up RewardUnlockWindow after
            // NextLevelButton, unlocks the next stored level and adds the Fire galaxy.
            Contains("RewardUnlockWindow", Do("wait 4", "click NextLevelButton", "wait 3", "show"));
            Equal("1000000", PlayerPrefs.GetString("ice-004"));
            Contains(EAsteroidType.Fire, PlayerStats.Instance.UnlockedGalaxies);
            DoesNotContain("RewardUnlockWindow", Do("click RewardUnlockTap", "wait 1", "show"));
        });
    }

    [Fact]
    public void BonusRewardsComeInListOrderOneAfterAnotherAndAreAllGranted()
    {
        Sandbox.Run(() =>
        {
            ToRock(false);
            var db = GameManager.UnlockableContentDatabase;
            for (int i = 0; i < 7; i++)
                db.UpdateUnlocks(BaseGrid.Levels[4], 4);
            Equal(db.UnlockRewards.GetRange(0, 7), db.UnlocksToShow);
            Equal(7, PlayerPrefs.GetInt("UnlockedBonusRewards"));
            True(BaseGrid.Levels[5].IsUnlocked);
            // Starting, pausing and ending the level brings the queued windows up.
            Do("click Start_button", "wait 4", "click BackButton", "wait 1", "click PauseEndLevelButton", "wait 3");
            var shown = "";
            for (int i = 0; i < 7; i++)
            {
                var w = WindowManager.Instance.ActiveWindow;
                shown += w.GetType().Name + " ";
                // Each window is closed through its Tap object, whose name is made by replacing
                // Window(Clone). The seventh is closed with Escape, and after each one-second wait
                // the next queued window must be active.
                Do(i < 6 ? "click " + w.name.Replace("Window(Clone)", "Tap") : "key Escape", "wait 1");
            }
            Equal("Diamond Diamond Resource Diamond Unlock Unlock Unlock ", shown.Replace("Reward", "").Replace("Window", ""));
            False(WindowManager.Instance.HasActiveWindow);
            var rm = ResourceManager.Instance;
            // Every reward shown is also granted, which gives these totals.
            Equal(new[] { 500, 195, 10, 10 }, new[] { rm.Credits, rm.HardCurrency, rm.GetResources(EBlockType.Iridium), rm.GetResources(EBlockType.Magnetite) });
            var um = UnlockManager.Instance;
            True(um.IsItemUnlocked(EBlockType.VerticalItem) && um.IsResearchUnlocked(EResearchType.Energy) && um.IsPowerupUnlocked(EBlockType.RecolorItem));
        });
    }
}
