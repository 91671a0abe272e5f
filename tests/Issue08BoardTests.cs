/*
 * Drives the merge scene through GameRun scripts and checks three things afterwards: the board,
 * the values printed by show, and the saved preferences. Each test builds a save string with the
 * keys it needs. It runs a semicolon-separated script of waits, drags, presses and shows against
 * that save. It then reads printed values with GameRun.Shown and saved ones with GameRun.Pref on
 * the same save. Every script waits before its first input. Coin checks use ranges because
 * earnings keep accruing while a script runs.
 */
using System;
using System.Linq;
using System.Numerics;
using System.Text.RegularExpressions;
using Xunit;

public class Issue08BoardTests
{
    // A save in the merge scene with the tutorials passed, player level and board given.
    static string Save(int level, int[] board, params object[] more)
    {
        // Unlocked levels are stored as a run of "n;" entries from 1 up to the player level, e.g.
        // level 3 gives "1;2;3;".
        string unlocked = string.Concat(Enumerable.Range(1, level).Select(l => l + ";"));
        // The merge, buy and speed-up tutorial keys are preset. The key/value pairs passed in more
        // are appended after these defaults.
        return GameRun.Prefs(new object[] { "FIRST_ENTER_GAME", 1, "tutorial_merge", 1, "tutorial_buy", 1, "tutorial_speedup", 1,
            "PLAYER_LEVEL", level, "HAS_UNLOCKED_AIRCRAFT", unlocked, "GridsData", GameRun.Board(board) }.Concat(more).ToArray());
    }

    // The saved board as levels, e.g. "0,2,0".
    static string Levels(string prefs) =>
        string.Join(",", Regex.Matches(GameRun.Pref(prefs, "GridsData"), "\"level\":(\\d+)").Select(m => m.Groups[1].Value));

    /// <summary>
    /// COIN is saved as a decimal string, so it is parsed as a BigInteger for the range checks.
    /// </summary>
    static BigInteger Coins(string prefs) => BigInteger.Parse(GameRun.Pref(prefs, "COIN"));

    [Fact]
    public void MergingTheTwoStartCraftUnlocksLevelTwoAndClaimPaysItsReward()
    {
        // Only FIRST_ENTER_GAME is set. Judging by the final board "0,2,0", the game starts with
        // level-1 craft on seats 0 and 1.
        string prefs = GameRun.Prefs("FIRST_ENTER_GAME", 1);
        string output = GameRun.Run("wait 11;drag seat0 seat1;wait 2;show;press ButtonClaim;wait 6;show", prefs);
        Assert.Equal("2", GameRun.Shown(output, "AirPort/seat1/AirCraft2/level"));
        Assert.Equal("Lv.2", GameRun.Shown(output, "GetaNewAirCraft/CraftLevel"));
        Assert.Equal("3.3K", GameRun.Shown(output, "GetaNewAirCraft/CoinReward"));
        Assert.Equal("1;2;", GameRun.Pref(prefs, "HAS_UNLOCKED_AIRCRAFT"));
        Assert.Equal("0,2,0", Levels(prefs));
        Assert.Equal("5", GameRun.Shown(output, "PlayerAssets/diamond"));
        // The range covers the claimed reward plus whatever the craft earn while the script runs.
        Assert.InRange(Coins(prefs), 4300, 4700);
    }

    [Fact]
    public void UnlockingALevelOnAFullBoardAddsNoSlot()
    {
        // All twelve seats are filled. Merging the two level-2 craft empties seat0, and the saved
        // grid stays twelve entries long.
        string prefs = Save(2, new[] { 2, 2, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 });
        GameRun.Run("wait 11;drag seat0 seat1;wait 2", prefs);
        Assert.Equal("0,3,1,1,1,1,1,1,1,1,1,1", Levels(prefs));
    }

    [Fact]
    public void MergeBelowTheTopLevelOpensNoPopupAndLevelFiftyCraftOnlySwap()
    {
        // The two level-50 craft only trade places. The two level-3 craft merge into a 4 on seat3,
        // and no popup opens because 4 is below the player level.
        string prefs = Save(50, new[] { 50, 50, 3, 3, 0 });
        string output = GameRun.Run("wait 11;drag seat0 seat1;wait 1;drag seat2 seat3;wait 2;show", prefs);
        Assert.Equal("50,50,0,4,0", Levels(prefs));
        Assert.DoesNotContain("GetaNewAirCraft/", output);
        Assert.Equal("50", GameRun.Pref(prefs, "PLAYER_LEVEL"));
    }

    [Fact]
    public void DraggingMovesToAnEmptySeatSwapsWithAnotherLevelAndKeepsItsOwnSeat()
    {
        string prefs = Save(2, new[] { 1, 2, 0 });
        // Splitting on the echoed drag command gives one chunk per step, so steps[1] holds the
        // show after the first drag, and so on.
        string[] steps = GameRun.Run("wait 11;drag seat0 seat2;wait 1;show;drag seat2 seat1;wait 1;show;drag seat1 seat1;wait 1;show", prefs).Split("> drag");
        Assert.Equal("1", GameRun.Shown(steps[1], "AirPort/seat2/AirCraft1/level"));
        // Shown returns null when the path is absent from the output, so this proves the craft
        // left seat0.
        Assert.Null(GameRun.Shown(steps[1], "AirPort/seat0/AirCraft1/level"));
        Assert.Equal("2", GameRun.Shown(steps[2], "AirPort/seat2/AirCraft2/level"));
        // Dropping a craft on its own seat leaves it in place.
        Assert.Equal("1", GameRun.Shown(steps[3], "AirPort/seat1/AirCraft1/level"));
        Assert.Equal("0,1,2", Levels(prefs));
    }

    [Fact]
    public void RecycleBinRemovesTheCraftButNotWhileATutorialShows()
    {
        string prefs = Save(2, new[] { 1, 2, 0 });
        string output = GameRun.Run("wait 11;drag seat1 Recycle;wait 1;show", prefs);
        Assert.Equal("1,0,0", Levels(prefs));
        // With the level-2 craft recycled, one level-1 craft remains and earns 10/s.
        Assert.Equal("10/s", GameRun.Shown(output, "PlayerAssets/earningPerSeconds"));

        string fresh = GameRun.Prefs("FIRST_ENTER_GAME", 1);
        // This save has only FIRST_ENTER_GAME, so a tutorial is showing; the drop on Recycle is
        // refused and both start craft stay.
        GameRun.Run("wait 11;drag seat0 Recycle;wait 1", fresh);
        Assert.Equal("1,1", Levels(fresh));
    }

    [Fact]
    public void EachSecondPaysTheEarningsWithTheSpeedUpBuffer()
    {
        // Two level-1 craft earn 20/s, and with ACCELERATE_TIMESPAN set the shown rate is 40/s.
        // Ten seconds then pay 400; the lower bound of 360 allows one missed tick.
        string prefs = Save(1, new[] { 1, 1 }, "COIN", "0", "ACCELERATE_TIMESPAN", "100");
        string[] shows = GameRun.Run("wait 11;show;wait 10;show", prefs).Split("> wait 10");
        Assert.Equal("40/s", GameRun.Shown(shows[1], "PlayerAssets/earningPerSeconds"));
        Assert.Equal("1", GameRun.Shown(shows[1], "PlayerAssets/playerLevel"));
        Assert.Equal("0", GameRun.Shown(shows[1], "PlayerAssets/diamond"));
        Assert.Equal("1", GameRun.Shown(shows[1], "PlayerAssets/exp"));
        int before = int.Parse(GameRun.Shown(shows[0], "PlayerAssets/coin"));
        Assert.InRange(int.Parse(GameRun.Shown(shows[1], "PlayerAssets/coin")) - before, 360, 400);
    }

    [Fact]
    public void ReturnAfterAnHourOffersItsEarningsAndClaimAddsThemOnce()
    {
        // At 20/s an hour away gives 72000. The upper bound allows for earnings during the run,
        // and the second Claim press must add nothing.
        string prefs = Save(1, new[] { 1, 1 }, "COIN", "0", "EXIT_GAME_TIME_STAMP", DateTime.Now.AddHours(-1).ToString());
        string output = GameRun.Run("wait 11;show;press ButtonClaim;press ButtonClaim;wait 6;show", prefs);
        Assert.StartsWith("72", GameRun.Shown(output, "OffLineEarning/Earning"));
        Assert.InRange(Coins(prefs), 72000, 72800);

        // After the claim, a new start offers no offline earnings.
        output = GameRun.Run("wait 11;show", prefs);
        Assert.DoesNotContain("OffLineEarning/", output);
    }

    [Fact]
    public void UnclaimedEarningsAreOfferedAgainCappedAndTheAdDoublesThem()
    {
        // Ten hours at 20/s would be 720K, but the popup shows 360K. The ad doubles that to the
        // 720000 checked below.
        string stamp = DateTime.Now.AddHours(-10).ToString();
        string prefs = Save(1, new[] { 1, 1 }, "COIN", "0", "EXIT_GAME_TIME_STAMP", stamp);
        GameRun.Run("wait 11", prefs);
        // Starting without claiming leaves the stamp as it was, so the same earnings are offered
        // again on the next start.
        Assert.Equal(stamp, GameRun.Pref(prefs, "EXIT_GAME_TIME_STAMP"));

        string output = GameRun.Run("wait 11;show;press ButtonDouble;press ButtonDouble;wait 8", prefs);
        Assert.Equal("360K", GameRun.Shown(output, "OffLineEarning/Earning"));
        Assert.InRange(Coins(prefs), 720000, 720600);
    }

    [Fact]
    public void ShortAbsencePaysAtOnceWithoutPopup()
    {
        // Three minutes at 20/s gives 3600. This is paid straight into COIN, and the bound of 3900
        // allows for earnings during the run.
        string prefs = Save(1, new[] { 1, 1 }, "COIN", "0", "EXIT_GAME_TIME_STAMP", DateTime.Now.AddMinutes(-3).ToString());
        string output = GameRun.Run("wait 11;show", prefs);
        Assert.DoesNotContain("OffLineEarning/", output);
        Assert.InRange(Coins(prefs), 3600, 3900);
    }
}
