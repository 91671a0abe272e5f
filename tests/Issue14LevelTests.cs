/*
 * Drives the game through scripted input on a prepared save and checks the outcomes of normal
 * levels: a boss pass with the tripling ad, an ad revive followed by ad coin recovery, a plain
 * game over, and the rampage skill filling from collected power. Each test builds a save with Save
 * and runs a script made of Start plus waits, presses and snapshots. It then reads on-screen texts
 * from the output and stored values from the same prefs, so the pref assertions see what the run
 * saved.
 */
using System.Linq;
using System.Numerics;
using Xunit;

public class Issue14LevelTests
{
    // A player past the first level with every tutorial seen, on the given normal level.
    internal static string Save(int level, params object[] more) => GameRun.Prefs(new object[] { "FIRST_ENTER_GAME", 1,
        "tutorial_merge", 1, "tutorial_buy", 1, "tutorial_speedup", 1, "tutorial_firstgame", 1, "tutorial_attributeStep2", 1,
        "tutorial_LevelRwd_View", 1, "tutorial_WeaponSlot1", 1, "tutorial_Weapon1", 1, "CURRENT_PLAYING_LEVEL", level }.Concat(more).ToArray());

    /// <summary>
    /// Waits for loading, then opens normal mode through OnClickStartGame with argument 0 (the
    /// challenge tests pass 1), takes one snapshot and presses ButtonStart.
    /// </summary>
    const string Start = "wait 12;tap MainUI.OnClickStartGame 0;wait 1;show;press ButtonStart;";

    [Fact]
    public void BossLevelPassPaysTheBossBonusTripledByTheAdAndRaisesTheLevel()
    {
        // The save has no GEM, so every gem read afterwards comes from this pass.
        string prefs = Save(5, "PLAYER_LEVEL", 20, "CUR_USING_AIRCRAFT", 19);
        // One snapshot each second for 40 seconds, so a warning that is shown only briefly still
        // lands in at least one snapshot.
        string watch = string.Concat(Enumerable.Repeat("wait 1;show;", 40));
        // ButtonTriple is pressed twice, yet the gem total below shows that the payout is counted
        // once.
        string output = GameRun.Run(Start + "wait 55;" + watch + "wait 250;show;press ButtonTriple;press ButtonTriple;wait 10;show", prefs);
        Assert.Contains("NormalUI/LevelText: 5", output);
        Assert.Contains("NormalUI/PreText: 6", output);
        Assert.Contains("BossWarning/WarningText: Boss incoming!", output);
        Assert.Contains("[EventPush] Pass_Level (5)", output);
        Assert.Contains("GamePassLevel/levelText: Level 5", output);
        Assert.Contains("GamePassLevel/reward: 7", output);
        Assert.NotEqual("0", GameRun.Shown(output, "GameUI/CoinText"));
        Assert.Equal("Level 6", GameRun.Shown(output, "MainView/curPlayingLevel"));
        // 21 is the pass reward of 7 tripled by the ad, starting from no gems.
        Assert.Equal("21", GameRun.Pref(prefs, "GEM"));
        Assert.Equal("6", GameRun.Pref(prefs, "CURRENT_PLAYING_LEVEL"));
        Assert.True(BigInteger.Parse(GameRun.Pref(prefs, "COIN")) > 10000);
    }

    [Fact]
    public void DeathOffersTheAdReviveThenGameOverRecoversTheRunsCoinsThroughTheAd()
    {
        string prefs = Save(5);
        // Each of the 150 rounds presses ButtonContinue, which accepts the revive whenever the
        // death screen is up, until the run ends in Fail_Level.
        string retries = string.Concat(Enumerable.Repeat("press ButtonContinue;wait 1;", 150));
        string output = GameRun.Run(Start + "wait 200;" + retries + "wait 300;show;press ButtonAdRecover;press ButtonAdRecover;wait 10;show", prefs);
        Assert.Contains("[EventPush] AD_Revive_Sucess", output);
        // ButtonAdRecover is pressed twice, but the event must be pushed exactly once: the split
        // yields one piece after each occurrence.
        Assert.Single(output.Split("[EventPush] AD_Recycle_Coin").Skip(1));
        Assert.Contains("[EventPush] Fail_Level (5)", output);
        Assert.Equal("Level 5", GameRun.Shown(output, "GameOver/levelText"));
        Assert.StartsWith("Coins collected: ", GameRun.Shown(output, "GameOver/coinText"));
        Assert.Equal("Level 5", GameRun.Shown(output, "MainView/curPlayingLevel"));
        Assert.Equal("5", GameRun.Pref(prefs, "CURRENT_PLAYING_LEVEL"));
        // Above 3000 with the recovered run coins, while a plain game over in the next test leaves
        // under 2000.
        Assert.True(BigInteger.Parse(GameRun.Pref(prefs, "COIN")) > 3000);
    }

    [Fact]
    public void CountdownEndsInGameOverAndBackReturnsWithoutTheRunsCoins()
    {
        string prefs = Save(5);
        // Nothing is pressed for 600 s, so the run ends by the countdown and no revive is offered.
        string output = GameRun.Run(Start + "wait 600;show;press ButtonGameOverBack;wait 5;show", prefs);
        Assert.DoesNotContain("AD_Revive", output);
        Assert.Equal("Level 5", GameRun.Shown(output, "GameOver/levelText"));
        Assert.Equal("Level 5", GameRun.Shown(output, "MainView/curPlayingLevel"));
        // Without the ad, no gems are ever written.
        Assert.Null(GameRun.Pref(prefs, "GEM"));
        Assert.True(BigInteger.Parse(GameRun.Pref(prefs, "COIN")) < 2000);
    }

    [Fact]
    public void PowerFillsTheRampageSkillOnlyOnceFull()
    {
        // Level 3 shows the power tutorial (closable after 3 s) and scatters power around the player.
        string output = GameRun.Run(Start + "wait 1;press ButtonSkill;wait 2;show;press ButtonClose;wait 3;press ButtonClose;wait 300;"
            + "show;press ButtonSkill;wait 1;show", Save(3));
        Assert.Equal("Collect power to fill the rampage skill", GameRun.Shown(output, "tutorial_power/TutText"));
        // The first ButtonSkill press comes before any power is collected and must not count, so
        // only the press after 300 s does.
        Assert.Single(output.Split("\n"), l => l.Contains("Use_Rampage"));
        // Splitting on the snapshot echo gives the text after each show: shows[^2] runs from the
        // snapshot before the last press up to the final show, and shows[^1] follows the final
        // show.
        string[] shows = output.Split("> show");
        Assert.DoesNotContain("Buff_Rampage", shows[^2]);
        Assert.Contains("Buffs/Buff_Rampage/BuffName: Rampage", shows[^1]);
    }
}
