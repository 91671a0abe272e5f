/*
 * Tests the shop, the quick-buy button, timed packages, the question box and the online air-drop
 * in the merge scene, using the same script runner as the board tests. Save presets every tutorial
 * key these features check, so each script reaches normal play after its opening wait. The tests
 * check prices and tips from show output and craft placement from seat paths. Balances, daily
 * counters and the saved grid are read back from the preferences after the run. Several tests
 * split the output on an echoed command to look at the state before and after a step.
 */
using System;
using System.Linq;
using System.Numerics;
using Xunit;

// Issue 9: shop, packages and air-drops in the merge scene, run through the start.
public class Issue09ShopTests
{
    // A merge-scene save with the tutorials passed; board levels 0 = empty seat.
    static string Save(int[] board, params object[] more)
    {
        // Board values are levels per seat, and 0 marks an empty seat.
        object[] keys = { "FIRST_ENTER_GAME", 1, "tutorial_merge", 1, "tutorial_buy", 1, "tutorial_speedup", 1,
            "tutorial_attributeStep2", 1, "tutorial_LevelRwd_View", 1, "tutorial_WeaponSlot1", 1, "tutorial_Weapon1", 1, "GridsData", GameRun.Board(board) };
        return GameRun.Prefs(keys.Concat(more).ToArray());
    }

    [Fact]
    public void ShopSellsALevelForCoinsAndAGemLevelForGems()
    {
        // Player level 10 with ample coins and 500 gems, so both purchases succeed.
        string prefs = Save(new[] { 1, 1, 0, 0, 0, 0 }, "PLAYER_LEVEL", 10, "COIN", "100000000", "GEM", 500);
        string output = GameRun.Run("wait 12;tap MainUI.OnclickStore;wait 1;show;press CraftCell5/buy;wait 1;press CraftCell6/buy;wait 1;show", prefs);
        // The text before the first press holds only the show that ran when the shop opened, i.e.
        // the starting price.
        Assert.Equal("1.05K", GameRun.Shown(output.Split("> press")[0], "CraftCell5/price"));
        // Shown takes the later show here, so the same cell now costs 2.2K: the price rises after
        // each purchase.
        Assert.Equal("2.2K", GameRun.Shown(output, "CraftCell5/price"));
        Assert.Equal("6", GameRun.Shown(output, "seat2/AirCraft6/level"));
        Assert.Equal("7", GameRun.Shown(output, "seat3/AirCraft7/level"));
        // The gem purchase costs 15 gems, 500 down to 485.
        Assert.Equal("485", GameRun.Pref(prefs, "GEM"));
        BigInteger coin = BigInteger.Parse(GameRun.Pref(prefs, "COIN"));
        // The net coin loss lies between 1 and 1050, because earnings during the run offset part
        // of the 1.05K price.
        Assert.InRange(coin, new BigInteger(100000000 - 1050), new BigInteger(100000000 - 1));
    }

    [Fact]
    public void TooFewCoinsOrGemsShowTheTipAndChangeNothing()
    {
        string prefs = Save(new[] { 1, 1, 0 }, "PLAYER_LEVEL", 10, "COIN", "500", "GEM", 3);
        // Each show runs 0.3 s after its press, while the tip is up. The 1.5 s wait lets the first
        // tip clear before the second press.
        string output = GameRun.Run("wait 12;tap MainUI.OnclickStore;wait 1;press CraftCell5/buy;wait 0.3;show;wait 1.5;press CraftCell6/buy;wait 0.3;show", prefs);
        // Splitting at the second press keeps each tip check to its own attempt.
        int second = output.IndexOf("> press CraftCell6");
        Assert.StartsWith("Not enough coins", GameRun.Shown(output.Substring(0, second), "TipsContent"));
        Assert.Equal("Not enough gems", GameRun.Shown(output.Substring(second), "TipsContent"));
        // No craft appears on the empty seat2, the coin price stays 1.05K and the gems stay at 3.
        Assert.DoesNotContain("seat2/AirCraft", output);
        Assert.Equal("1.05K", GameRun.Shown(output, "CraftCell5/price"));
        Assert.Equal("3", GameRun.Pref(prefs, "GEM"));
    }

    [Fact]
    public void FreeAdCraftIsBankedOnAFullBoardAndStopsAtTheDailyCount()
    {
        // The board is full and one free ad craft is left for the day.
        string prefs = Save(new[] { 1, 1, 1 }, "PLAYER_LEVEL", 10, "SAME_DAY_GET_AD_CRAFT_TIMES", 1);
        // The craft bought for free is held back while every seat is taken. It lands on seat0 once
        // Recycle frees that seat.
        string output = GameRun.Run("wait 12;tap MainUI.OnclickStore;wait 170;show;press CraftCell5/buy;wait 3;show;drag seat0 Recycle;wait 0.5;show;wait 190;show", prefs);
        // shows[n] is the output after the nth show, because shows[0] is everything before the
        // first one.
        string[] shows = output.Split("> show");
        Assert.Equal("Free", GameRun.Shown(shows[1], "CraftCell5/price"));
        Assert.Equal("1.05K", GameRun.Shown(shows[2], "CraftCell5/price"));
        Assert.Equal("6", GameRun.Shown(shows[3], "seat0/AirCraft6/level"));
        // After 190 more seconds the cell is still priced, because the daily count has dropped to
        // 0.
        Assert.Equal("1.05K", GameRun.Shown(shows[4], "CraftCell5/price"));
        Assert.Equal("0", GameRun.Pref(prefs, "SAME_DAY_GET_AD_CRAFT_TIMES"));
    }

    [Fact]
    public void QuickBuyBuysTheLevelItShows()
    {
        // Player level 4 with 5000 coins and a single empty seat.
        string prefs = Save(new[] { 1, 1, 0 }, "PLAYER_LEVEL", 4, "COIN", "5000");
        string output = GameRun.Run("wait 12;show;press ButtonQuickBuy;wait 7;show;press ButtonQuickBuy;wait 0.5;show", prefs);
        string[] shows = output.Split("> show");
        Assert.Equal("1K", GameRun.Shown(shows[1], "QuickBuy/priceUI"));
        Assert.Equal("1", GameRun.Shown(shows[2], "seat2/AirCraft1/level"));
        Assert.Equal("2.1K", GameRun.Shown(shows[2], "QuickBuy/priceUI"));
        // The second quick buy finds every seat full and only shows the tip.
        Assert.Equal("No free seat", GameRun.Shown(shows[3], "TipsContent"));
        // Exactly one purchase of about 1K went through; earnings keep the balance above 4000.
        Assert.InRange(BigInteger.Parse(GameRun.Pref(prefs, "COIN")), new BigInteger(4000), new BigInteger(4999));
    }

    [Fact]
    public void QuickBuyStepsDownToALevelTheCoinsCover()
    {
        string output = GameRun.Run("wait 12;show", Save(new[] { 1, 0, 0 }, "PLAYER_LEVEL", 10, "COIN", "1012"));
        // With 1012 coins the button must offer a level whose price is at most the balance, so
        // either rounding of that price is accepted.
        Assert.Contains(GameRun.Shown(output, "QuickBuy/priceUI"), new[] { "1K", "1.01K" });
    }

    [Fact]
    public void ShopOpensWithGemLevelsAtTheTopAndAShortSavedList()
    {
        // The saved store list has one entry, shorter than the shop's cell list.
        string prefs = Save(new[] { 1, 0, 0 }, "PLAYER_LEVEL", 5, "StoreItemLists", "{\"dataList\":[{\"sellTimes\":5}]}");
        string output = GameRun.Run("wait 12;tap MainUI.OnclickStore;wait 1;show", prefs);
        // Opening the shop with the short list must not log an error.
        Assert.DoesNotContain("Error", output);
        Assert.Equal("40.84K", GameRun.Shown(output, "CraftCell0/price"));
        Assert.Equal("4", GameRun.Shown(output, "CraftCell3/level"));
    }

    [Fact]
    public void TimedPackageOpensByTapOrByItsTimer()
    {
        string prefs = Save(new[] { 1, 0, 0 }, "PLAYER_LEVEL", 6);
        // The tap on seat1 comes after the first show, so shows[1] still lacks the package craft
        // while shows[2] has it. The later package on seat2 opens by itself within the 22 s wait.
        string output = GameRun.Run("wait 27;show;drag seat1 seat1;show;wait 22;show", prefs);
        string[] shows = output.Split("> show");
        Assert.Null(GameRun.Shown(shows[1], "seat1/AirCraft3/level"));
        Assert.Equal("3", GameRun.Shown(shows[2], "seat1/AirCraft3/level"));
        Assert.Null(GameRun.Shown(shows[2], "seat2/AirCraft3/level"));
        Assert.Equal("3", GameRun.Shown(shows[3], "seat2/AirCraft3/level"));

        // At player level 2 no package reaches the board within 40 s, and the second seat is still
        // saved with level 0 and type 0.
        string low = Save(new[] { 1, 0 }, "PLAYER_LEVEL", 2);
        GameRun.Run("wait 40", low);
        Assert.Contains("{\"level\":0,\"type\":0", GameRun.Pref(low, "GridsData"));
    }

    [Fact]
    public void MissedPackagesDropOnTheNextStartUpToTheFreeSeats()
    {
        // The game was left 100 s ago. On start the missed packages fill all three empty seats
        // with level-3 craft.
        string prefs = Save(new[] { 1, 0, 0, 0 }, "PLAYER_LEVEL", 6, "EXIT_GAME_TIME_STAMP", DateTime.Now.AddSeconds(-100).ToString());
        string output = GameRun.Run("wait 17;show", prefs);
        for (int seat = 1; seat < 4; seat++)
            Assert.Equal("3", GameRun.Shown(output, "seat" + seat + "/AirCraft3/level"));
    }

    [Fact]
    public void QuestionBoxGivesPackagesAfterItsAdAndCountsTheOverflow()
    {
        string prefs = Save(new[] { 1, 1, 0 }, "PLAYER_LEVEL", 6);
        // The 126 s wait lets the question box appear. Recycling frees seats for its packages, the
        // tap on seat1 opens one, and recycling seat2 before the ad leaves room for the reward.
        string output = GameRun.Run("wait 126;drag seat0 Recycle;drag seat1 Recycle;wait 6;drag seat1 seat1;wait 0.5;show;drag seat2 Recycle;press ButtonAd;wait 3", prefs);
        string level = GameRun.Shown(output, "ADGetMoreCraft/CraftLevel");
        Assert.Contains(level, new[] { "3", "4", "5" });
        Assert.Equal(level, GameRun.Shown(output, "seat1/AirCraft" + level + "/level"));
        // The rewarded craft is saved in the grid with type 2.
        Assert.Contains("{\"level\":" + level + ",\"type\":2", GameRun.Pref(prefs, "GridsData"));
        // The packages that found no seat are counted in RWD_BOX_COMPENSATE_TIMES.
        Assert.Equal("2", GameRun.Pref(prefs, "RWD_BOX_COMPENSATE_TIMES"));
        Assert.Equal("4", GameRun.Pref(prefs, "SAME_DAY_ADRWDBOX_DROPTIMES"));

        // With the daily box count at 0, no type-4 entry ever reaches the grid.
        string usedUp = Save(new[] { 1, 1, 0 }, "PLAYER_LEVEL", 6, "SAME_DAY_ADRWDBOX_DROPTIMES", 0);
        GameRun.Run("wait 126;drag seat0 Recycle;drag seat1 Recycle;wait 6", usedUp);
        Assert.DoesNotContain("\"type\":4", GameRun.Pref(usedUp, "GridsData"));
    }

    [Fact]
    public void OnlineDropOpensDropPackageThatGivesCraftsOrEarnings()
    {
        // Runs until both prizes have come up.
        var seen = new System.Collections.Generic.HashSet<string>();
        // The prize is random, so up to twelve fresh saves are run until both texts have been
        // seen. If both never appear, the final assertion fails.
        for (int run = 0; run < 12 && seen.Count < 2; run++)
        {
            string prefs = Save(new[] { 1, 1, 1, 0, 0 }, "PLAYER_LEVEL", 8, "GEM", 100);
            string output = GameRun.Run("wait 12;press OnlineDropRwd(Clone);wait 0.5;show;press ButtonGem;wait 3;show", prefs);
            // Each drop costs 5 gems, 100 down to 95, and pushes the next drop time at least 50 s
            // ahead.
            Assert.Equal("95", GameRun.Pref(prefs, "GEM"));
            Assert.True(DateTime.Parse(GameRun.Pref(prefs, "ONLINE_DROP_TIMESTAMP")) > DateTime.Now.AddSeconds(50));
            seen.Add(GameRun.Shown(output, "DropPackage/Content"));
            if (GameRun.Shown(output, "DropPackage/Content") == "5x earnings for 60 s")
            {
                // Three level-1 craft earn 30/s, and five times that is 150/s.
                Assert.Equal("150/s", GameRun.Shown(output, "earningPerSeconds"));
                continue;
            }
            Assert.Equal("Air-drop of 4 aircraft", GameRun.Shown(output, "DropPackage/Content"));
            // Only two seats are free, so exactly two level-5 type-2 entries are saved, and
            // ONLINE_DROP_TIMES reads 2.
            Assert.Equal(2, GameRun.Pref(prefs, "GridsData").Split("{\"level\":5,\"type\":2").Length - 1);
            Assert.Equal("2", GameRun.Pref(prefs, "ONLINE_DROP_TIMES"));
        }
        Assert.Equal(2, seen.Count);
    }

    [Fact]
    public void OnlineDropNeedsTheTopLevelAndDropPackageTheGems()
    {
        string low = Save(new[] { 1, 1, 0 }, "PLAYER_LEVEL", 7);
        // At player level 7 the drop button is not active, so the press is refused and no drop
        // timestamp is written.
        Assert.Contains("No active button OnlineDropRwd(Clone)", GameRun.Run("wait 12;press OnlineDropRwd(Clone)", low));
        Assert.Null(GameRun.Pref(low, "ONLINE_DROP_TIMESTAMP"));

        string poor = Save(new[] { 1, 1, 0 }, "PLAYER_LEVEL", 8, "GEM", 2);
        // Two gems are too few for the drop package.
        string output = GameRun.Run("wait 12;press OnlineDropRwd(Clone);wait 0.5;press ButtonGem;wait 0.5;show", poor);
        Assert.Equal("Not enough gems", GameRun.Shown(output, "TipsContent"));
        // The package stays open, its gems and drop count untouched, after the tip.
        Assert.NotNull(GameRun.Shown(output, "DropPackage/Desc"));
        Assert.Equal("2", GameRun.Pref(poor, "GEM"));
        Assert.Null(GameRun.Pref(poor, "ONLINE_DROP_TIMES"));
    }
}
