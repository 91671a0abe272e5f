/*
 * Checks red envelopes: those placed on board seats, the air-drop, the timed envelope, bean
 * cash-outs and the daily bonus. The JSON helpers build board saves in which a grid of type 5 is
 * an envelope, and Hbs counts them in the saved board after a run. Envelope amounts are random, so
 * tests read the shown amount and check that the beans, popups and saved board agree with it.
 * Shows drops the text before the first dump, so s[0] is the first `show`.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class Issue13RedEnvelopeTests
{
    /// <summary>
    /// Holds the first-entry key used by every save in this class.
    /// </summary>
    const string Merge = "FIRST_ENTER_GAME";
    /// <summary>
    /// A level-0, type-0 grid is an empty seat, and a level-1, type-1 grid holds a craft.
    /// </summary>
    const string Empty = "{\"content\":{\"level\":0,\"type\":0,\"hbJsonData\":\"\"}}";
    const string Craft = "{\"content\":{\"level\":1,\"type\":1,\"hbJsonData\":\"\"}}";

    static string Board(params string[] grids) => "{\"dataList\":[" + string.Join(",", grids) + "]}";
    /// <summary>
    /// Eight seats with two crafts and six empty.
    /// </summary>
    static string EightSeats => Board(Craft, Craft, Empty, Empty, Empty, Empty, Empty, Empty);
    /// <summary>
    /// Counts the envelope grids by matching "type":5 in the saved board text.
    /// </summary>
    static int Hbs(string prefs) => Regex.Matches(GameRun.Pref(prefs, "GridsData"), "\"type\":5").Count;
    // The texts that the n-th `show` printed (0-based).
    static string[] Shows(string output) => output.Split("> show").Skip(1).ToArray();

    [Fact]
    public void BoardRedEnvelopeIsPlacedOpenedAndClaimedThroughTheAd()
    {
        string prefs = GameRun.Prefs(Merge, 1, "GridsData", EightSeats);
        // Dragging seat2 onto itself opens the envelope placed there. The ad claim then pays twice
        // the shown amount, and the seat is emptied.
        var s = Shows(GameRun.Run("wait 48;drag seat2 seat2;wait 1;show;press ButtonAdClaim;wait 2;show", prefs));
        int value = int.Parse(GameRun.Shown(s[0], "GetAdHongBaoPopup/RwdAmount"));
        Assert.Equal("看广告领取" + 2 * value, GameRun.Shown(s[0], "AdClaimGet/AdClaimText"));
        Assert.Equal((2 * value).ToString(), GameRun.Shown(s[1], "HbTX/hbBeans"));
        Assert.Equal("红包币X" + 2 * value, GameRun.Shown(s[1], "GetHongBaoPopup/rwdAmount"));
        Assert.Null(GameRun.Shown(s[1], "GetAdHongBaoPopup/RwdAmount"));
        Assert.Equal(0, Hbs(prefs));
    }

    [Fact]
    public void BoardRedEnvelopesTakeAtMostAQuarterOfTheSeats()
    {
        string eight = GameRun.Prefs(Merge, 1, "GridsData", EightSeats);
        // Eight seats allow at most a quarter, 2 envelopes. Two seats give a quarter of 0.5, and
        // none are placed.
        GameRun.Run("wait 130", eight);
        Assert.Equal(2, Hbs(eight));
        string two = GameRun.Prefs(Merge, 1, "GridsData", Board(Craft, Empty));
        GameRun.Run("wait 70", two);
        Assert.Equal(0, Hbs(two));
    }

    [Fact]
    public void RedEnvelopesLeftFromTheLastRunAreClearedOnTheFirstEntry()
    {
        // A leftover envelope from a previous run; first entry replaces it with an empty seat and
        // keeps the craft.
        string hb = "{\"content\":{\"level\":1,\"type\":5,\"hbJsonData\":\"{\\\"configId\\\":\\\"hb9\\\"}\"}}";
        string prefs = GameRun.Prefs(Merge, 1, "GridsData", Board(Craft, hb));
        GameRun.Run("wait 12", prefs);
        Assert.Equal(Board(Craft, Empty), GameRun.Pref(prefs, "GridsData"));
    }

    [Fact]
    public void AirDropAppearsAfterItsCoolDownLeavesAfter20SecondsAndTheNextIsClaimedByATap()
    {
        // Dragging an air-drop to the Canvas dismisses it. At 128 s none has appeared yet. At 136
        // s one is dismissed, and the 20 s wait shows that the next drag finds nothing. After the
        // next cool-down a tap claims one.
        string output = GameRun.Run("wait 128;drag DropHb(Clone) Canvas;wait 8;drag DropHb(Clone) Canvas;wait 20;"
            + "drag DropHb(Clone) Canvas;wait 124;press DropHb(Clone);wait 1;show", GameRun.Prefs(Merge, 1));
        // Each element records whether that drag found no air-drop: expected true, false, true.
        var drags = output.Split("> drag").Skip(1).Select(d => d.Contains("No active object DropHb")).ToArray();
        Assert.Equal(new[] { true, false, true }, drags);
        string beans = GameRun.Shown(output, "HbTX/hbBeans");
        Assert.InRange(int.Parse(beans), 100, 300);
        Assert.Equal("红包币X" + beans, GameRun.Shown(output, "GetHongBaoPopup/rwdAmount"));
        Assert.DoesNotContain("No active button", output);
    }

    [Fact]
    public void TimedRedEnvelopeCountsDownThenIsClaimedAndRestarts()
    {
        // Pressing the timed envelope early shows a tip and a timer near three minutes (02:5x).
        // After 185 s it is claimable, the claim pays 200 to 500, and the timer restarts at 02:59.
        var s = Shows(GameRun.Run("wait 12;press XianShiHb;wait 0.5;show;wait 185;show;press XianShiHb;wait 1;show;"
            + "press ButtonClaim;wait 1;show", GameRun.Prefs(Merge, 1)));
        Assert.Equal("倒计时结束可领取", GameRun.Shown(s[0], "TipsContent"));
        Assert.StartsWith("02:5", GameRun.Shown(s[0], "XianShiHb/timer"));
        Assert.Null(GameRun.Shown(s[0], "GetAdHongBaoPopup/RwdAmount"));
        Assert.Equal("可领取", GameRun.Shown(s[1], "XianShiHb/timer"));
        string value = GameRun.Shown(s[2], "GetAdHongBaoPopup/RwdAmount");
        Assert.InRange(int.Parse(value), 200, 500);
        Assert.Equal(value, GameRun.Shown(s[3], "HbTX/hbBeans"));
        Assert.Equal("02:59", GameRun.Shown(s[3], "XianShiHb/timer"));
    }

    [Fact]
    public void CashOutAfterBindingTakesTheBeansAndListsAPendingRecord()
    {
        // 4000 beans are shown as about 0.40. The smallest option, 0.3, needs 3000 beans. Binding
        // through ButtonWeixin and cashing out leaves 1000 beans and uses up that option's
        // remaining count.
        string prefs = GameRun.Prefs(Merge, 1, "XSSdk.beans", 4000);
        var s = Shows(GameRun.Run("wait 12;show;press HbTX;wait 1;show;press ButtonWeixin;wait 1.2;press ButtonXsTx;wait 0.5;show;"
            + "press ButtonRecords;wait 1;show", prefs));
        Assert.Equal("4000", GameRun.Shown(s[0], "HbTX/hbBeans"));
        // The bean dot is lit when beans are at hand and clears once the cash-out popup has been
        // opened.
        Assert.Equal("!", GameRun.Shown(s[0], "HbTX/HbTXDot"));
        Assert.Null(GameRun.Shown(s[1], "HbTX/HbTXDot"));
        Assert.Equal("4000", GameRun.Shown(s[1], "WithDrawPopup/fjAmount"));
        Assert.Equal("3000", GameRun.Shown(s[1], "FjNeedObjs/FjNeed"));
        Assert.Equal("约：0.40元", GameRun.Shown(s[1], "WithDrawPopup/txCash"));
        Assert.Equal("去绑定", GameRun.Shown(s[1], "WithDrawPopup/iswxBind"));
        Assert.Contains("ItemsParent/WithDrawItem(Clone)/amount: 0.3元", s[1]);
        Assert.DoesNotContain("ZxItem", s[1]);
        Assert.Equal("已绑定", GameRun.Shown(s[2], "WithDrawPopup/iswxBind"));
        Assert.Equal("提现申请已提交，等待审核", GameRun.Shown(s[2], "TipsContent"));
        Assert.Equal("1000", GameRun.Shown(s[2], "HbTX/hbBeans"));
        Assert.Equal("1000", GameRun.Shown(s[2], "WithDrawPopup/hbBeansAmount"));
        Assert.Contains("ItemsParent/WithDrawItem(Clone)/remnantTimes: 剩余0次", s[2]);
        Assert.Equal("0.3元", GameRun.Shown(s[3], "WithDrawRecordItem(Clone)/amount"));
        Assert.Equal("待审核", GameRun.Shown(s[3], "WithDrawRecordItem(Clone)/status"));
    }

    [Fact]
    public void CashOutIsRefusedWithATipWhenNotBoundOrNotCovered()
    {
        // Cashing out before binding is refused with a tip. After binding, the ButtonZhuanXiang
        // option of 5 needs 50000 beans, and 4000 falls 46000 short. Neither attempt creates a
        // record.
        string prefs = GameRun.Prefs(Merge, 1, "XSSdk.beans", 4000);
        var s = Shows(GameRun.Run("wait 12;press HbTX;wait 0.5;press ButtonXsTx;wait 0.5;show;press ButtonWeixin;wait 1.2;"
            + "press ButtonZhuanXiang;press ButtonZxTx;wait 0.5;show;press ButtonRecords;wait 1;show", prefs));
        Assert.Equal("请先绑定微信", GameRun.Shown(s[0], "TipsContent"));
        Assert.Equal("4000", GameRun.Shown(s[0], "WithDrawPopup/hbBeansAmount"));
        Assert.Equal("红包币不足，还差46000", GameRun.Shown(s[1], "TipsContent"));
        Assert.Contains("ZxTx/ZxParent/ZxItem(Clone)/amount: 5元", s[1]);
        Assert.DoesNotContain("WithDrawItem", s[1]);
        Assert.DoesNotContain("WithDrawRecordItem", s[2]);
    }

    [Fact]
    public void DailyBonusOpensOnceAndTheButtonIsGoneNextStart()
    {
        string prefs = GameRun.Prefs(Merge, 1);
        // The daily bonus pays 500 once. A second press only shows a tip, and DailyBonus_Clicked
        // keeps the button hidden on the next start.
        var s = Shows(GameRun.Run("wait 12;show;press ButtonDailyBonus;wait 1;show;press ButtonDailyBonus;wait 0.5;show", prefs));
        Assert.Equal("500", GameRun.Shown(s[0], "ButtonDailyBonus/DailyBonusValue"));
        Assert.Null(GameRun.Shown(s[0], "HbTX/HbTXDot"));
        Assert.Equal("红包币X500", GameRun.Shown(s[1], "GetHongBaoPopup/rwdAmount"));
        Assert.Equal("今日分红已领取", GameRun.Shown(s[2], "TipsContent"));
        Assert.Equal("500", GameRun.Shown(s[2], "HbTX/hbBeans"));
        Assert.Equal("1", GameRun.Pref(prefs, "DailyBonus_Clicked"));
        Assert.Null(GameRun.Shown(GameRun.Run("wait 12;show", prefs), "ButtonDailyBonus/DailyBonusValue"));
    }
}
