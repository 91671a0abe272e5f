/*
 * Checks a clean start: a fresh save loads and enters level 1, and a save with coins shows them in
 * the merge scene and again after a restart, with no error line in any log.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class StartTests
{
    // What the log holds when a script throws or the start misses a scene, prefab, popup or asset.
    static readonly Regex ErrorLine = new Regex(@"^.*(Error|Exception|not found|no popup).*$", RegexOptions.Multiline);

    [Fact]
    public void FreshSaveLoadsThenPlaysTheFirstLevel()
    {
        // 34 snapshots half a second apart cover 17 s of loading and play.
        string output = GameRun.Run(string.Concat(Enumerable.Repeat("wait 0.5;show;", 34)));
        Assert.Contains("Canvas/ProgressText: 100%", output);
        Assert.Equal("1", GameRun.Shown(output, "NormalUI/LevelText"));
        Assert.Empty(ErrorLine.Matches(output).Select(m => m.Value));
    }

    [Fact]
    public void MergeSceneShowsTheSavedCoinsAgainOnTheNextStart()
    {
        string prefs = GameRun.Prefs("FIRST_ENTER_GAME", 1, "COIN", "123456789", "GEM", 42);
        string first = GameRun.Run("wait 12;show", prefs);
        Assert.Contains("UITestScene", first);
        // 123456789 coins show as 123.45M, and only the first seven characters are compared.
        Assert.Equal("123.45M", GameRun.Shown(first, "PlayerAssets/coin").Substring(0, 7));
        Assert.Equal("42", GameRun.Shown(first, "PlayerAssets/diamond"));
        Assert.Equal("1", GameRun.Shown(first, "PlayerAssets/playerLevel"));

        string saved = GameRun.Pref(prefs, "COIN");
        // The first run adds coins, so the stored value grows past the seeded one.
        Assert.True(System.Numerics.BigInteger.Parse(saved) > 123456789);
        string second = GameRun.Run("wait 12;show", prefs);
        // The prefix rebuilds the M format from the saved digits, so 123456789 gives 123.45. This
        // matches while the value stays nine digits long.
        Assert.StartsWith(saved.Substring(0, 3) + "." + saved.Substring(3, 2), GameRun.Shown(second, "PlayerAssets/coin"));
        Assert.Empty(ErrorLine.Matches(first + second).Select(m => m.Value));
    }
}
