/*
 * Drives the merge scene through GameRun scripts to check the speed-up panel, the lucky wheel and
 * its free-spin recovery, the seven-day sign-in, and the ad-for-gems and ad-for-coins offers. Each
 * test builds a prefs store with Save, which marks first entry and the merge, buy and speed-up
 * tutorials as done so no overlay blocks the presses. It then runs a command script and reads
 * either the printed `show` dumps through GameRun.Shown or the saved values through GameRun.Pref.
 * Clock-based state is seeded by writing past stamps with HoursAgo, so recovery and daily resets
 * are checked without waiting hours. Some tests run twice on the same prefs to check what carries
 * over between starts.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Speed-up, lucky wheel, seven-day sign-in, ad for gems and ad for coins, in the merge scene.
public class Issue10DailyTests
{
    /// <summary>
    /// Pairs are flat key, value, key, value; the caller's pairs are appended after the tutorial
    /// flags.
    /// </summary>
    static string Save(params object[] more) => GameRun.Prefs(new object[] { "FIRST_ENTER_GAME", 1, "tutorial_merge", 1,
        "tutorial_buy", 1, "tutorial_speedup", 1 }.Concat(more).ToArray());

    /// <summary>
    /// Formats the local time `hours` earlier with the invariant culture, so the stamp text does
    /// not depend on the machine's region; fractions work, e.g. 0.5 gives a stamp thirty minutes
    /// back.
    /// </summary>
    static string HoursAgo(double hours) => DateTime.Now.AddHours(-hours).ToString(CultureInfo.InvariantCulture);

    [Fact]
    public void SpeedUpFreeGemAndAdEachAdd150SecondsAndRaiseEarnings()
    {
        // Three gems: the GEM check at the end shows that the one gem speed-up that lands takes
        // all three.
        string prefs = Save("GEM", 3);
        // Only one boost lands before the first show, so 150 s less the elapsed waits reads
        // 00:02:2x. The later gem and ad boosts add another 300 s, so the second show reads
        // 00:07:2x.
        string output = GameRun.Run("wait 12;tap MainUI.OnClickAccelerate;wait 0.2;press ButtonGemSpeedUp;press ButtonFreeSpeedUp;wait 1.2;show;"
            + "press ButtonGemSpeedUp;press ButtonAdSpeedUp;wait 4;show", prefs);
        // The first gem press finds no active button, so the gem speed-up that empties the three
        // gems is the later one.
        Assert.Contains("Error: No active button ButtonGemSpeedUp", output);
        // While a boost runs, the rate dump reads 40/s and the label reads Speed 200%.
        Assert.Contains("earningPerSeconds: 40/s", output);
        Assert.Matches(@"accelerateCountDown: 00:02:2\d", output);
        // Shown on the whole output gives the second dump's value here, which is the one after all
        // three boosts.
        Assert.StartsWith("00:07:2", GameRun.Shown(output, "accelerateCountDown"));
        Assert.Equal("Speed 200%", GameRun.Shown(output, "accelerate"));
        // Run writes back into the same prefs store, so GEM can be read after the run ends.
        Assert.Equal("0", GameRun.Pref(prefs, "GEM"));
    }

    [Fact]
    public void SpeedUpWithTooFewGemsShowsTipAndAddsNothing()
    {
        // Two gems are fewer than the three the gem speed-up takes in the test above, so the press
        // must be refused.
        string prefs = Save("GEM", 2, "CLICK_FREEAD_ACCELERATE", 1);
        string output = GameRun.Run("wait 12;tap MainUI.OnClickAccelerate;wait 0.2;press ButtonGemSpeedUp;wait 0.5;show", prefs);
        Assert.Equal("Not enough gems", GameRun.Shown(output, "TipsContent"));
        // The refusal also leaves the ad-for-gems panel in the dump, with its amount reading 5.
        Assert.Equal("5", GameRun.Shown(output, "AD2Gems/GemAmount"));
        // With no boost running, no countdown is printed at all.
        Assert.Null(GameRun.Shown(output, "accelerateCountDown"));
        Assert.Equal("Speed 100%", GameRun.Shown(output, "accelerate"));
        Assert.Equal("2", GameRun.Pref(prefs, "GEM"));
    }

    /// <summary>
    /// Parses the countdown as hh:mm:ss, e.g. "00:02:28" gives 148; a missing or unparsable value
    /// counts as 0, so "no boost" and "zero seconds left" compare the same.
    /// </summary>
    static double Seconds(string show) => TimeSpan.TryParse(GameRun.Shown(show, "accelerateCountDown"), out TimeSpan t) ? t.TotalSeconds : 0;

    [Fact]
    public void EachSpinDeliversThePrizeTheWheelStopsOn()
    {
        // Three free spins, then gem spins, in runs until every prize has come up (the 20 gems about once in 36 spins).
        // The board is full, so each air-drop banks its 4 aircraft.
        const int Spins = 40;
        // Each spin prints two dumps: one after the wheel stops and one after the claim. The first
        // three spins use the free button and the rest cost 5 gems each.
        string spins = string.Concat(Enumerable.Range(0, Spins).Select(i => (i < 3 ? "press ButtonFreeDraw" : "press ButtonGemDraw")
            + ";wait 3.5;show;press ButtonClaim;wait 5;show;"));
        var seen = new System.Collections.Generic.HashSet<string>();
        // Each run starts from a fresh save, and runs stop early once all four prizes have been
        // seen.
        for (int run = 0; run < 10 && seen.Count < 4; run++)
        {
            // 200 gems cover the 37 paid spins at 5 each, 185 in all, even before any gem prize.
            string prefs = Save("GEM", 200, "GridsData", GameRun.Board(1, 1));
            // Element 0 is the text before the first dump, and element 1 is the dump taken on
            // opening. Spin i then owns elements 2i+2 (stopped) and 2i+3 (after claim), so 81
            // dumps are expected for 40 spins.
            string[] shows = GameRun.Run("wait 12;tap MainUI.OnClickDrawLottery;wait 0.2;show;" + spins, prefs).Split("> show");
            // Element 2 is the first spin's stopped dump, by which time one free spin has been
            // used.
            Assert.Equal("Free spins: 3/3", GameRun.Shown(shows[1], "freeTimes"));
            Assert.Equal("Free spins: 2/3", GameRun.Shown(shows[2], "freeTimes"));
            int drops = 0;
            for (int i = 0; i < Spins; i++)
            {
                // `before` is the opening dump for the first spin and the previous spin's
                // after-claim dump for every later spin.
                string before = shows[2 * i + 1], stopped = shows[2 * i + 2], after = shows[2 * i + 3];
                string prize = GameRun.Shown(stopped, "rwdContent");
                seen.Add(prize);
                // Expected gems: the before value, minus 5 on a paid spin, plus 20 on the gem
                // prize. For example, 200 on a paid spin that lands on gems gives 200 − 5 + 20 =
                // 215.
                int gems = int.Parse(GameRun.Shown(before, "diamond")) - (i < 3 ? 0 : 5) + (prize == "钻石20" ? 20 : 0);
                Assert.Equal(gems.ToString(), GameRun.Shown(after, "diamond"));
                switch (prize)
                {
                    // The boost adds 150 s, but the countdown keeps running through the 8.5 s of
                    // waits per spin. The lower bound leaves room for that; when no boost was
                    // running, Seconds(before) is 0.
                    case "收益加速150秒": Assert.InRange(Seconds(after) - Seconds(before), 135, 150); break;
                    // The expected rate depends on whether a speed-up countdown is still running
                    // after the claim.
                    case "5倍收益60秒": Assert.Equal(Seconds(after) > 0 ? "200/s" : "100/s", GameRun.Shown(after, "earningPerSeconds")); break;
                    case "钻石20": break;
                    case "4架当前日常赠送潜水艇":
                        Assert.Equal("Air-drop of 4 aircraft", GameRun.Shown(stopped, "RewardDesc"));
                        drops++;
                        break;
                    // Any other prize text means the wheel stopped on something unrecognised.
                    default: Assert.Fail("no prize: " + stopped); break;
                }
            }
            // A missing ONLINE_DROP_TIMES counts as 0; each air-drop prize must add exactly 4.
            Assert.Equal(4 * drops, int.Parse(GameRun.Pref(prefs, "ONLINE_DROP_TIMES") ?? "0"));
        }
        // All four prize kinds must have appeared within the ten runs.
        Assert.Equal(4, seen.Count);
    }

    [Fact]
    public void GemSpinCostsFiveGemsOnceFreeSpinsAreUsedUp()
    {
        // Seven gems cover one 5-gem spin. The last press finds only 2 and shows the tip, and GEM
        // staying at 2 means the second back-to-back gem press charged nothing.
        string prefs = Save("GEM", 7, "REMANENT_FREE_DRAW_TIMES", 0, "ONLINE_TIME_STAMP", HoursAgo(0.5));
        string output = GameRun.Run("wait 12;tap MainUI.OnClickDrawLottery;wait 0.2;press ButtonAdDraw;press ButtonFreeDraw;"
            + "press ButtonGemDraw;press ButtonGemDraw;wait 4;show;press ButtonGemDraw;wait 0.3;show", prefs);
        // With no free spins left, neither the ad button nor the free button is active.
        Assert.Contains("Error: No active button ButtonAdDraw", output);
        Assert.Contains("Error: No active button ButtonFreeDraw", output);
        // The stamp is half an hour old against a two-hour recovery period: 2 h − 0.5 h =
        // 01:30:00, less the few seconds of the run, reads 01:29:5x.
        Assert.Matches("Next free spin in 01:29:5", GameRun.Shown(output, "remanetTimes"));
        Assert.Equal("Free spins: 0/3", GameRun.Shown(output, "freeTimes"));
        Assert.Equal("Not enough gems", GameRun.Shown(output, "TipsContent"));
        Assert.Equal("2", GameRun.Pref(prefs, "GEM"));
    }

    [Fact]
    public void OneSpinComesBackForEachDialRecoverPeriodAway()
    {
        // 2.1 hours away holds one full two-hour period, so one spin comes back and the count is
        // saved to prefs.
        string prefs = Save("REMANENT_FREE_DRAW_TIMES", 0, "ONLINE_TIME_STAMP", HoursAgo(2.1));
        string output = GameRun.Run("wait 12;tap MainUI.OnClickDrawLottery;wait 0.2;show", prefs);
        Assert.Equal("Free spins: 1/3", GameRun.Shown(output, "freeTimes"));
        Assert.Equal("1", GameRun.Pref(prefs, "REMANENT_FREE_DRAW_TIMES"));

        // 6.5 hours holds three periods, which also reaches the cap of 3.
        output = GameRun.Run("wait 12;tap MainUI.OnClickDrawLottery;wait 0.2;show", Save("REMANENT_FREE_DRAW_TIMES", 0, "ONLINE_TIME_STAMP", HoursAgo(6.5)));
        Assert.Equal("Free spins: 3/3", GameRun.Shown(output, "freeTimes"));
    }

    [Fact]
    public void OpenWheelShowsTheSpinRecoveredWhileItIsOpen()
    {
        // The stamp is five seconds short of one period. The first dump still shows 0/3 despite
        // the 12-second wait, and after sleep 6 it shows 1/3, so recovery is measured against the
        // clock that sleep advances.
        string prefs = Save("REMANENT_FREE_DRAW_TIMES", 0, "ONLINE_TIME_STAMP", HoursAgo(2 - 5 / 3600.0));
        string output = GameRun.Run("wait 12;tap MainUI.OnClickDrawLottery;wait 0.2;show;sleep 6;wait 0.5;show;press ButtonFreeDraw", prefs);
        string[] shows = output.Split("> show");
        Assert.Equal("Free spins: 0/3", GameRun.Shown(shows[1], "freeTimes"));
        Assert.Equal("Free spins: 1/3", GameRun.Shown(shows[2], "freeTimes"));
        // The recovered spin also lights the wheel's red dot, and the free press then succeeds
        // with no error.
        Assert.Contains("RedPointDial/DialDot: !", shows[2]);
        Assert.DoesNotContain("Error", output);
    }

    [Fact]
    public void SpinSpentFromAFullWheelComesBackAFullPeriodLaterAndPartPeriodsCarryOver()
    {
        // The wheel is full, so the five hours away refund nothing. Spending one spin starts a
        // fresh period, and six seconds later it still reads 2/3.
        string prefs = Save("REMANENT_FREE_DRAW_TIMES", 3, "ONLINE_TIME_STAMP", HoursAgo(5));
        string output = GameRun.Run("wait 12;tap MainUI.OnClickDrawLottery;wait 0.2;press ButtonFreeDraw;wait 6;show", prefs);
        Assert.Equal("Free spins: 2/3", GameRun.Shown(output, "freeTimes"));

        // 2.5 hours recover one spin and leave half an hour over. After that spin is spent, the
        // next comes at 2 h − 0.5 h = 01:30, shown as 01:29: after the waits.
        prefs = Save("REMANENT_FREE_DRAW_TIMES", 0, "ONLINE_TIME_STAMP", HoursAgo(2.5));
        output = GameRun.Run("wait 12;tap MainUI.OnClickDrawLottery;wait 0.2;press ButtonFreeDraw;wait 6;show", prefs);
        Assert.StartsWith("Next free spin in 01:29:", GameRun.Shown(output, "remanetTimes"));
    }

    [Fact]
    public void SignInStampStillReadsAfterTheDeviceRegionChanges()
    {
        string prefs = Save();
        // The third argument sets the device locale, so the stored sign-in stamp is written under
        // a German locale and read back under US English.
        GameRun.Run("wait 12;tap MainUI.OnClick_SignIn;wait 0.2;press Day1;wait 4", prefs, "de_DE.UTF-8");
        string output = GameRun.Run("wait 12;tap MainUI.OnClick_SignIn;wait 0.2;press Day2;wait 4", prefs, "en_US.UTF-8");
        Assert.DoesNotContain("Error", output);
        // Day one pays 20 gems (doubled to 40 in the next test). GEM 20 therefore means the second
        // run read the stamp without an error and paid nothing more on the same day.
        Assert.Equal("20", GameRun.Pref(prefs, "GEM"));
    }

    [Fact]
    public void SignInDoublesDayOneOnceThenGivesDayTwoNextDay()
    {
        string prefs = Save();
        // The double press plays an ad (hence the 8-second wait) and claims day one at twice its
        // value. The Day1 and Day2 presses after it add nothing.
        string first = GameRun.Run("wait 12;tap MainUI.OnClick_SignIn;wait 0.2;show;press ButtonDouble;wait 8;press Day1;press Day2;wait 4;show", prefs);
        // The day-two cell shows x30, the amount paid later once a day has passed.
        Assert.Equal("x30", GameRun.Shown(first, "SignIn/Day2/num"));
        Assert.Equal("40", GameRun.Shown(first, "PlayerAssets/diamond"));
        // On the same day the double button is gone and day two is not yet payable, so GEM stays
        // at 40.
        string again = GameRun.Run("wait 12;tap MainUI.OnClick_SignIn;wait 0.2;press ButtonDouble;press ButtonClaim;press Day2;wait 4", prefs);
        Assert.Contains("Error: No active button ButtonDouble", again);
        Assert.Equal("40", GameRun.Pref(prefs, "GEM"));

        // Moving the sign-in stamp back 24 hours makes day two claimable: 40 + 30 = 70.
        GameRun.SetPref(prefs, "SAVEDATA_SIGNINTIMESTAMP", HoursAgo(24));
        GameRun.Run("wait 12;tap MainUI.OnClick_SignIn;wait 0.2;press Day2;wait 4", prefs);
        Assert.Equal("70", GameRun.Pref(prefs, "GEM"));
    }

    [Fact]
    public void AdForGemsAndCoinsPayUpToTheDailyCount()
    {
        // Both daily counts start at 4. One ad each brings them to 5, after which both add buttons
        // are inactive; the gem ad pays 5 on top of zero gems.
        string prefs = Save("SAME_AD_2_GEM_TIMES", 4, "SAME_AD_2_COINS_TIMES", 4, "COIN", "1000");
        string output = GameRun.Run("wait 12;press ButtonAddGem;wait 0.2;press ButtonAd;wait 7;press ButtonAddCoin;wait 0.2;show;"
            + "press ButtonAd;wait 7;press ButtonAddGem;press ButtonAddCoin", prefs);
        Assert.Equal("1.2K", GameRun.Shown(output, "ExchangeCoins/CoinAmount"));
        Assert.Contains("Error: No active button ButtonAddGem", output);
        Assert.Contains("Error: No active button ButtonAddCoin", output);
        Assert.Equal("5", GameRun.Pref(prefs, "GEM"));
        Assert.Equal("5", GameRun.Pref(prefs, "SAME_AD_2_GEM_TIMES"));
        Assert.Equal("5", GameRun.Pref(prefs, "SAME_AD_2_COINS_TIMES"));
        Assert.InRange(int.Parse(GameRun.Pref(prefs, "COIN")), 2200 + 20 * 12, 2200 + 20 * 28);
    }

    [Fact]
    public void AdCountsStartAgainOnANewDay()
    {
        // The last-game stamp is a day old, so on start both ad counts reset from 5 to 0.
        string prefs = Save("SAME_AD_2_GEM_TIMES", 5, "SAME_AD_2_COINS_TIMES", 5, "ONLINE_GAME_TIMESTAMP", HoursAgo(24));
        string output = GameRun.Run("wait 12;press ButtonAddGem;wait 0.2;show", prefs);
        // The ad-for-gems panel still offers 5 gems after the reset.
        Assert.Equal("5", GameRun.Shown(output, "AD2Gems/GemAmount"));
        Assert.Equal("0", GameRun.Pref(prefs, "SAME_AD_2_GEM_TIMES"));
        Assert.Equal("0", GameRun.Pref(prefs, "SAME_AD_2_COINS_TIMES"));
    }
}
