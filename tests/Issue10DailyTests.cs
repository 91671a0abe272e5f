using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Speed-up, lucky wheel, seven-day sign-in, ad for gems and ad for coins, in the merge scene.
public class Issue10DailyTests
{
    static string Save(params object[] more) => GameRun.Prefs(new object[] { "FIRST_ENTER_GAME", 1, "tutorial_merge", 1,
        "tutorial_buy", 1, "tutorial_speedup", 1 }.Concat(more).ToArray());

    static string HoursAgo(double hours) => DateTime.Now.AddHours(-hours).ToString(CultureInfo.InvariantCulture);

    [Fact]
    public void SpeedUpFreeGemAndAdEachAdd150SecondsAndRaiseEarnings()
    {
        string prefs = Save("GEM", 3);
        string output = GameRun.Run("wait 12;tap MainUI.OnClickAccelerate;wait 0.2;press ButtonGemSpeedUp;press ButtonFreeSpeedUp;wait 1.2;show;"
            + "press ButtonGemSpeedUp;press ButtonAdSpeedUp;wait 4;show", prefs);
        Assert.Contains("Error: No active button ButtonGemSpeedUp", output);
        Assert.Contains("earningPerSeconds: 40/s", output);
        Assert.Matches(@"accelerateCountDown: 00:02:2\d", output);
        Assert.StartsWith("00:07:2", GameRun.Shown(output, "accelerateCountDown"));
        Assert.Equal("Speed 200%", GameRun.Shown(output, "accelerate"));
        Assert.Equal("0", GameRun.Pref(prefs, "GEM"));
    }

    [Fact]
    public void SpeedUpWithTooFewGemsShowsTipAndAddsNothing()
    {
        string prefs = Save("GEM", 2, "CLICK_FREEAD_ACCELERATE", 1);
        string output = GameRun.Run("wait 12;tap MainUI.OnClickAccelerate;wait 0.2;press ButtonGemSpeedUp;wait 0.5;show", prefs);
        Assert.Equal("Not enough gems", GameRun.Shown(output, "TipsContent"));
        Assert.Equal("5", GameRun.Shown(output, "AD2Gems/GemAmount"));
        Assert.Null(GameRun.Shown(output, "accelerateCountDown"));
        Assert.Equal("Speed 100%", GameRun.Shown(output, "accelerate"));
        Assert.Equal("2", GameRun.Pref(prefs, "GEM"));
    }

    [Fact]
    public void FreeSpinUsesOneAndDeliversThePrizeTheWheelStopsOn()
    {
        string prefs = Save("GridsData", GameRun.Board(1, 1, 0, 0, 0, 0));
        string output = GameRun.Run("wait 12;tap MainUI.OnClickDrawLottery;wait 0.2;show;press ButtonFreeDraw;press ButtonFreeDraw;"
            + "wait 3.5;show;press ButtonClaim;wait 5;show", prefs);
        Assert.Contains("DrawLottery/freeTimes: Free spins: 3/3", output);
        Assert.Equal("Free spins: 2/3", GameRun.Shown(output, "freeTimes"));
        Assert.Equal("2", GameRun.Pref(prefs, "REMANENT_FREE_DRAW_TIMES"));
        switch (GameRun.Shown(output, "rwdContent"))
        {
            case "收益加速150秒": Assert.StartsWith("00:02:2", GameRun.Shown(output, "accelerateCountDown")); break;
            case "5倍收益60秒": Assert.Equal("100/s", GameRun.Shown(output, "earningPerSeconds")); break;
            case "钻石20": Assert.Equal("20", GameRun.Pref(prefs, "GEM")); break;
            case "4架当前日常赠送潜水艇":
                Assert.Contains("RewardDesc: Air-drop of 4 aircraft", output);
                Assert.Empty(Regex.Matches(GameRun.Pref(prefs, "GridsData"), "type\\W+0"));
                break;
            default: Assert.Fail("no prize: " + output); break;
        }
    }

    [Fact]
    public void GemSpinCostsFiveGemsOnceFreeSpinsAreUsedUp()
    {
        string prefs = Save("GEM", 7, "REMANENT_FREE_DRAW_TIMES", 0, "ONLINE_TIME_STAMP", HoursAgo(0.5));
        string output = GameRun.Run("wait 12;tap MainUI.OnClickDrawLottery;wait 0.2;press ButtonAdDraw;press ButtonFreeDraw;"
            + "press ButtonGemDraw;press ButtonGemDraw;wait 4;show;press ButtonGemDraw;wait 0.3;show", prefs);
        Assert.Contains("Error: No active button ButtonAdDraw", output);
        Assert.Contains("Error: No active button ButtonFreeDraw", output);
        Assert.Matches("Next free spin in 01:29:5", GameRun.Shown(output, "remanetTimes"));
        Assert.Equal("Free spins: 0/3", GameRun.Shown(output, "freeTimes"));
        Assert.Equal("Not enough gems", GameRun.Shown(output, "TipsContent"));
        Assert.Equal("2", GameRun.Pref(prefs, "GEM"));
    }

    [Fact]
    public void OneSpinComesBackAfterDialRecoverHours()
    {
        string prefs = Save("REMANENT_FREE_DRAW_TIMES", 0, "ONLINE_TIME_STAMP", HoursAgo(2.1));
        string output = GameRun.Run("wait 12;tap MainUI.OnClickDrawLottery;wait 0.2;show", prefs);
        Assert.Equal("Free spins: 1/3", GameRun.Shown(output, "freeTimes"));
        Assert.Equal("1", GameRun.Pref(prefs, "REMANENT_FREE_DRAW_TIMES"));
    }

    [Fact]
    public void SignInDoublesDayOneOnceThenGivesDayTwoNextDay()
    {
        string prefs = Save();
        string first = GameRun.Run("wait 12;tap MainUI.OnClick_SignIn;wait 0.2;show;press ButtonDouble;wait 8;press Day1;press Day2;wait 4;show", prefs);
        Assert.Equal("x30", GameRun.Shown(first, "SignIn/Day2/num"));
        Assert.Equal("40", GameRun.Shown(first, "PlayerAssets/diamond"));
        string again = GameRun.Run("wait 12;tap MainUI.OnClick_SignIn;wait 0.2;press ButtonDouble;press ButtonClaim;press Day2;wait 4", prefs);
        Assert.Contains("Error: No active button ButtonDouble", again);
        Assert.Equal("40", GameRun.Pref(prefs, "GEM"));

        GameRun.SetPref(prefs, "SAVEDATA_SIGNINTIMESTAMP", HoursAgo(24));
        GameRun.Run("wait 12;tap MainUI.OnClick_SignIn;wait 0.2;press Day2;wait 4", prefs);
        Assert.Equal("70", GameRun.Pref(prefs, "GEM"));
    }

    [Fact]
    public void AdForGemsAndCoinsPayUpToTheDailyCount()
    {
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
        string prefs = Save("SAME_AD_2_GEM_TIMES", 5, "SAME_AD_2_COINS_TIMES", 5, "ONLINE_GAME_TIMESTAMP", HoursAgo(24));
        string output = GameRun.Run("wait 12;press ButtonAddGem;wait 0.2;show", prefs);
        Assert.Equal("5", GameRun.Shown(output, "AD2Gems/GemAmount"));
        Assert.Equal("0", GameRun.Pref(prefs, "SAME_AD_2_GEM_TIMES"));
        Assert.Equal("0", GameRun.Pref(prefs, "SAME_AD_2_COINS_TIMES"));
    }
}
