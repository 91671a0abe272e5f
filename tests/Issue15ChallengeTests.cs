/*
 * Exercises challenge mode, which OnClickStartGame opens with argument 1. The tests cover the lock
 * below the unlock level, a pass with the ad weapon, a fail with the best-wave leaderboard report,
 * the daily limit and its reset, and a timed power-up buff. Saves come from
 * Issue14LevelTests.Save, so the normal-level state matches those tests. A second Run on the same
 * prefs carries on from what the first run stored.
 */
using System.Linq;
using System.Numerics;
using Xunit;

public class Issue15ChallengeTests
{
    /// <summary>
    /// Unlike Start, this takes a snapshot before and after the tap and presses nothing, so each
    /// test chooses between ButtonAdWeapon, ButtonStart or no entry at all.
    /// </summary>
    const string Challenge = "wait 12;show;tap MainUI.OnClickStartGame 1;wait 0.5;show;";

    // The finger stays on the screen (a drag on the spot), so the battle runs at full speed.
    internal static string Hold(int times) => string.Concat(Enumerable.Repeat("drag Background Background;", times));

    [Fact]
    public void ChallengeIsLockedUpToTheUnlockLevel()
    {
        // A current level of 10 means level 10 is not yet passed, so the challenge stays locked
        // and no weapon selection opens.
        string output = GameRun.Run(Challenge, Issue14LevelTests.Save(10));
        Assert.Equal("Pass level 10 to unlock", GameRun.Shown(output, "MainView/curSpecialLevelName"));
        Assert.Equal("The challenge unlocks at level 10", GameRun.Shown(output, "Tips(Clone)/TipsContent"));
        Assert.DoesNotContain("challengeWeaponSelect/", output);
    }

    [Fact]
    public void ChallengePassWithTheAdWeaponPaysGemsAndCoinsAndCountsTheDay()
    {
        string prefs = Issue14LevelTests.Save(11, "PLAYER_LEVEL", 20, "CUR_USING_AIRCRAFT", 19);
        // ButtonAdWeapon picks the ad's Triple gun over the recommended Twin gun before the start,
        // and leaving the pass screen refreshes the main view.
        string output = GameRun.Run(Challenge + "press ButtonAdWeapon;wait 5;press ButtonStart;wait 2;show;" + Hold(300)
            + "show;press ButtonChallengeBack;wait 5;show", prefs);
        // Progress reads 0/3 before the run and 1/3 after it, one of three daily challenges.
        Assert.Contains("MainView/curSpecialProgress: ( 0/3 )", output);
        Assert.Equal("Recommended weapon: Twin gun", GameRun.Shown(output, "challengeWeaponSelect/passLevelTips"));
        Assert.Equal("Triple gun", GameRun.Shown(output, "challengeWeaponSelect/adWeaponName"));
        Assert.Equal("Coral Reef", GameRun.Shown(output, "ChallengeUITop/ChallengeLevelName"));
        // Coral Reef has three waves: an icon for wave 3 appears and none for wave 4.
        Assert.Contains("ChallengeUI/WaveIcon(Clone)/waveTex: 3", output);
        Assert.DoesNotContain("waveTex: 4", output);
        Assert.Contains("NextWaveWarning/WarningText: Next wave!", output);
        Assert.Equal("X10", GameRun.Shown(output, "GameChallengePass/rewardGem"));
        Assert.Equal("( 1/3 )", GameRun.Shown(output, "MainView/curSpecialProgress"));
        Assert.Equal("Deep Trench", GameRun.Shown(output, "MainView/curSpecialLevelName"));
        // The pass pays X10 gems into a save that had none, giving 10, and CurrentSpecialLevel
        // goes from unset to 1, so the next challenge shown is Deep Trench.
        Assert.Equal("10", GameRun.Pref(prefs, "GEM"));
        Assert.Equal("1", GameRun.Pref(prefs, "CurrentSpecialLevel"));
        Assert.True(BigInteger.Parse(GameRun.Pref(prefs, "COIN")) > 10000);
    }

    [Fact]
    public void ChallengeFailShowsTheOverScreenReportsOnlyABeatenBestWaveAndKeepsTheCount()
    {
        // Unlike the pass test, no aircraft is set and no finger is held, and the Challenge_Fail
        // event confirms the run is lost within the 800 s.
        string prefs = Issue14LevelTests.Save(11, "PLAYER_LEVEL", 20);
        string output = GameRun.Run(Challenge + "press ButtonStart;wait 800;show;press ButtonChallengeOverBack;wait 5;show", prefs);
        Assert.Contains("[EventPush] Challenge_Fail (Coral Reef)", output);
        Assert.Equal("Coral Reef", GameRun.Shown(output, "GameChallengeOver/waveText"));
        // Reaching wave 1 stores a best of 1 and reports it, while the fail pays no gems and
        // leaves the progress at 0/3.
        Assert.Equal("1", GameRun.Pref(prefs, "BestChallengeStr"));
        Assert.Contains("GameCenter report leaderboard_challenge 1: True", output);
        Assert.Null(GameRun.Pref(prefs, "GEM"));
        Assert.Equal("( 0/3 )", GameRun.Shown(output, "MainView/curSpecialProgress"));

        // The same prefs already hold a best of 1, so failing again at the same wave must not
        // report.
        output = GameRun.Run(Challenge + "press ButtonStart;wait 800", prefs);
        Assert.Contains("[EventPush] Challenge_Fail (Coral Reef)", output);
        Assert.DoesNotContain("leaderboard_challenge", output);
    }

    [Fact]
    public void DailyAmountDoneSaysFinishedAndRefusesUntilANewDay()
    {
        // CurrentSpecialLevel 3 means all three daily challenges are done.
        string output = GameRun.Run(Challenge, Issue14LevelTests.Save(11, "CurrentSpecialLevel", 3));
        Assert.Equal("Finished", GameRun.Shown(output, "MainView/curSpecialLevelName"));
        Assert.Equal("Today's challenges are done", GameRun.Shown(output, "Tips(Clone)/TipsContent"));
        Assert.DoesNotContain("challengeWeaponSelect/", output);

        // An old online timestamp makes this a new day: the count resets to 0/3, SpecialRandomSeed
        // is stored as 1, and the weapon selection opens again.
        string prefs = Issue14LevelTests.Save(11, "CurrentSpecialLevel", 3, "ONLINE_GAME_TIMESTAMP", "2020-01-01 00:00:00");
        output = GameRun.Run(Challenge, prefs);
        Assert.Equal("Sunken Ship", GameRun.Shown(output, "MainView/curSpecialLevelName"));
        Assert.Equal("( 0/3 )", GameRun.Shown(output, "MainView/curSpecialProgress"));
        Assert.Equal("1", GameRun.Pref(prefs, "SpecialRandomSeed"));
        Assert.Contains("challengeWeaponSelect/passLevelTips", output);
    }

    [Fact]
    public void CollectedPowerUpShowsItsBuffForItsTime()
    {
        // The first kills drop the newly unlocked power-ups; the finger steers the craft onto the magnet.
        string chase = string.Concat(Enumerable.Repeat("drag Player PowerUp_CollectRange(Clone);wait 1;show;", 30));
        // After 90 s of level 4 for the first kills, the WallBottom drags move the craft away, and
        // Hold(130) gives the magnet buff time to run out.
        string output = GameRun.Run("wait 12;tap MainUI.OnClickStartGame 0;wait 1;press ButtonStart;wait 90;" + chase + "drag Player WallBottom;drag Player WallBottom;" + Hold(130) + "show",
            Issue14LevelTests.Save(4, "PLAYER_LEVEL", 20, "CUR_USING_AIRCRAFT", 19));
        Assert.Contains("Canvas/GameUI/Buffs/Buff_CollectRange/BuffName: Magnet", output);
        // The last snapshot must still be in level 4, so the missing buff comes from its time
        // ending and not from the run ending.
        Assert.Contains("NormalUI/LevelText: 4", output.Split("> show").Last());
        Assert.DoesNotContain("Buff_CollectRange", output.Split("> show").Last());
    }
}
