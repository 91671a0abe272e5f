/*
 * Checks that settings and tutorial flags persist between starts, that the red dots for the
 * sign-in, wheel, level rewards, shop and weapon slot appear and clear as each is used, and that a
 * passed level is reported to the leaderboard. MergeScene builds prefs with the early tutorials
 * marked done. The tutorial tests instead start from bare prefs, so the right overlay appears.
 * Tests that split output on "> show" compare dumps taken before and after an action. Several
 * tests run twice on the same prefs to confirm that what was saved is loaded again.
 */
using Xunit;

public class Issue12SettingsTests
{
    /// <summary>
    /// Key of the merge tutorial flag, reused wherever that flag is written or read.
    /// </summary>
    const string Tuts = "tutorial_merge";

    static string MergeScene(params object[] more)
    {
        // Leaves tutorial_startgame and the weapon tutorials unset, unlike the collection tests'
        // save.
        var all = new object[] { "FIRST_ENTER_GAME", 1, Tuts, 1, "tutorial_buy", 1, "tutorial_attributeStep2", 1,
            "tutorial_LevelRwd_View", 1, "tutorial_speedup", 1 };
        return GameRun.Prefs(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(all, more)));
    }

    [Fact]
    public void SettingsAreSavedAndHoldOnTheNextStart()
    {
        string prefs = MergeScene();
        // The More Game and About buttons each open an external link; the OpenURL lines in the
        // output are those calls.
        string first = GameRun.Run("wait 12;tap MainUI.OnClickSetting;wait 1;show;press ButtonMusic;press ButtonEffect;"
            + "press ButtonLanguage;tap Slider.set_value 0.4;press ButtonMoreGame;press ButtonAbout", prefs);
        Assert.Equal("Version 1.0.0", GameRun.Shown(first, "PopupSetting/curVersion"));
        Assert.Contains("OpenURL: https://apps.apple.com/developer/id0000000000", first);
        Assert.Contains("OpenURL: https://www.facebook.com/example-studio/", first);
        // A muted channel is saved as -1, and turning it back on saves 1 (see the second run).
        Assert.Equal("-1", GameRun.Pref(prefs, "GAMEVOLUME"));
        Assert.Equal("-1", GameRun.Pref(prefs, "EffectVOLUME"));
        // One language press switches from English to Chinese, and a second press in the next run
        // switches back.
        Assert.Equal("Chinese", GameRun.Pref(prefs, "LanguageStr"));
        // The slider value is saved as text, exactly as set.
        Assert.Equal("0.4", GameRun.Pref(prefs, "ControlStr"));

        // The muted effects are loaded again: one tap turns them back on; music stays muted.
        string second = GameRun.Run("wait 12;tap MainUI.OnClickSetting;wait 1;show;press ButtonEffect;press ButtonLanguage", prefs);
        // The second run loads the saved language, so these labels read in Chinese.
        Assert.Equal("版本 1.0.0", GameRun.Shown(second, "PopupSetting/curVersion"));
        Assert.Equal("收益 100%", GameRun.Shown(second, "MainView/earning"));
        Assert.Equal("1", GameRun.Pref(prefs, "EffectVOLUME"));
        Assert.Equal("-1", GameRun.Pref(prefs, "GAMEVOLUME"));
        Assert.Equal("English", GameRun.Pref(prefs, "LanguageStr"));
        Assert.Equal("0.4", GameRun.Pref(prefs, "ControlStr"));
    }

    [Fact]
    public void MergeTutorialThenBuyTutorialAreShownOnceAndSaved()
    {
        // Only first entry is marked, so the merge tutorial shows first, the buy tutorial appears
        // only after the merge, and after the quick buy neither shows. The saved flags keep them
        // hidden on the next start.
        string prefs = GameRun.Prefs("FIRST_ENTER_GAME", 1);
        string first = GameRun.Run("wait 12;show;drag seat0 seat1;wait 2;show;press ButtonQuickBuy;wait 1;show", prefs);
        string[] shows = first.Split("> show");
        Assert.Contains("tutorial_merge/TutText: Drag one aircraft", shows[1]);
        Assert.DoesNotContain("tutorial_buy/", shows[1]);
        Assert.Contains("tutorial_buy/TutText: Tap here to buy", shows[2]);
        Assert.DoesNotContain("tutorial_", shows[3]);
        Assert.Equal("1", GameRun.Pref(prefs, Tuts));
        Assert.Equal("1", GameRun.Pref(prefs, "tutorial_buy"));
        Assert.DoesNotContain("TutText", GameRun.Run("wait 12;show", prefs));
    }

    [Fact]
    public void LevelRewardTutorialsFollowTheThirdCraftLevel()
    {
        // Two level-2 crafts merge into the third craft level, which is what triggers the
        // level-reward tutorials.
        string grid = "{\"dataList\":[{\"content\":{\"level\":2,\"type\":1,\"hbJsonData\":\"\"}},{\"content\":{\"level\":2,\"type\":1,\"hbJsonData\":\"\"}}]}";
        string prefs = GameRun.Prefs("FIRST_ENTER_GAME", 1, Tuts, 1, "tutorial_buy", 1, "PLAYER_LEVEL", 2, "GridsData", grid);
        string output = GameRun.Run("wait 12;drag seat0 seat1;wait 3;press ButtonClaim;wait 10;show;press ButtonLevelRwd;wait 3;show;"
            + "press GetButton;wait 3;show", prefs);
        string[] shows = output.Split("> show");
        Assert.Contains("tutorial_attributeStep2/TutText: Tap here to see level rewards", shows[1]);
        Assert.Contains("tutorial_LevelRwd_View/TutText: Claim your level reward", shows[2]);
        Assert.DoesNotContain("TutText", shows[3]);
        Assert.Equal("1", GameRun.Pref(prefs, "tutorial_attributeStep2"));
        Assert.Equal("1", GameRun.Pref(prefs, "tutorial_LevelRwd_View"));
    }

    [Fact]
    public void SpeedUpTutorialNeedsLevelFiveAndAFirstSession()
    {
        // At level 5 in a first session (no quit stamp) the speed-up tutorial shows until the
        // button is pressed, and the flag is saved.
        string prefs = GameRun.Prefs("FIRST_ENTER_GAME", 1, Tuts, 1, "tutorial_buy", 1, "PLAYER_LEVEL", 5);
        string output = GameRun.Run("wait 12;show;press ButtonAccelerate;wait 1;show", prefs);
        string[] shows = output.Split("> show");
        Assert.Contains("tutorial_speedup/TutText", shows[1]);
        Assert.DoesNotContain("tutorial_speedup/TutText", shows[2]);
        Assert.Equal("1", GameRun.Pref(prefs, "tutorial_speedup"));

        // Any LAST_TIME_QUIT_GAME value marks an earlier session, so the speed-up tutorial does
        // not show.
        string quitBefore = GameRun.Prefs("FIRST_ENTER_GAME", 1, Tuts, 1, "PLAYER_LEVEL", 5, "LAST_TIME_QUIT_GAME", 1);
        Assert.DoesNotContain("tutorial_speedup/TutText", GameRun.Run("wait 12;show", quitBefore));
    }

    [Fact]
    public void SignInWheelAndLevelRewardDotsGoWhenUsed()
    {
        // The wheel starts with three free spins. After two are spent its dot stays, and only
        // after the third does it go. The sign-in and level-reward dots go once day one and the
        // reward are claimed.
        string output = GameRun.Run("wait 12;show;press ButtonSignIn;wait 1;press Day1;wait 1;press ButtonClose;wait 1;"
            + "press ButtonLevelRwd;wait 1;press GetButton;wait 3;press ButtonLevelRwdBack;press ButtonDrawLottery;wait 1;"
            + "press ButtonFreeDraw;wait 6;press ButtonFreeDraw;wait 6;show;press ButtonFreeDraw;wait 6;show", MergeScene());
        string[] shows = output.Split("> show");
        foreach (string dot in new[] { "DialDot: !", "SignInDot: !", "LevelRwdDot: !" })
            Assert.Contains(dot, shows[1]);
        Assert.DoesNotContain("ShopDot", shows[1]);
        Assert.DoesNotContain("WeaponSlot1Dot", shows[1]);
        Assert.Contains("DialDot: !", shows[2]);
        Assert.DoesNotContain("SignInDot", shows[2]);
        Assert.DoesNotContain("LevelRwdDot", shows[2]);
        Assert.DoesNotContain("DialDot", shows[3]);
    }

    [Fact]
    public void ShopDotShowsWhileAFreeAdCraftWaits()
    {
        // At level 5, after 180 seconds the shop offers a free ad craft and its dot reads Free.
        // Taking it through CraftCell0 clears the dot.
        string prefs = MergeScene("PLAYER_LEVEL", 5);
        string output = GameRun.Run("wait 12;show;wait 180;show;press ButtonStore;wait 1;press CraftCell0/buy;wait 4;"
            + "press ButtonCloseStore;wait 1;show", prefs);
        string[] shows = output.Split("> show");
        Assert.DoesNotContain("ShopDot", shows[1]);
        Assert.Contains("RedPointShop/ShopDot/ShopTips: Free", shows[2]);
        Assert.DoesNotContain("ShopDot", shows[3]);
    }

    [Fact]
    public void WeaponSlotDotGoesWhenTheUnlockedWeaponIsUsed()
    {
        // WEAPONDATA5 at 1 lights slot one's dot. Using the weapon sets it to 2, and the dot goes.
        string prefs = MergeScene("PLAYER_LEVEL", 26, "WEAPONDATA5", 1);
        string output = GameRun.Run("wait 12;show;press ButtonWeaponLeft;wait 1;press WeaponItem(Clone);press ButtonWeaponBack;wait 1;show", prefs);
        string[] shows = output.Split("> show");
        Assert.Contains("RedPointWeaponSlot1/WeaponSlot1Dot: !", shows[1]);
        Assert.DoesNotContain("WeaponSlot2Dot", shows[1]);
        Assert.DoesNotContain("WeaponSlot1Dot", shows[2]);
        Assert.Equal("2", GameRun.Pref(prefs, "WEAPONDATA5"));
    }

    [Fact]
    public void PassedLevelIsReportedAndShownOnTheLeaderboard()
    {
        // Passing the first level reports level 2 to Game Center, and the leaderboard button opens
        // that board.
        string output = GameRun.Run("wait 14;press ButtonClose;" + Issue15ChallengeTests.Hold(300) + "wait 6;press ButtonClaim;wait 14;press ButtonLeaderBoard");
        Assert.Contains("GameCenter report leaderboard_level 2: True", output);
        Assert.Contains("Leaderboard: [leaderboard_level, 2]", output);
    }
}
