using Xunit;

public class StartTests
{
    [Fact]
    public void FreshSaveLoadsThenPlaysTheFirstLevel()
    {
        string output = GameRun.Run("wait 3;show;wait 14;show");
        Assert.Contains("ProgressText: ", output);
        Assert.Equal("1", GameRun.Shown(output, "LevelText"));
    }

    [Fact]
    public void MergeSceneShowsTheSavedCoinsAgainOnTheNextStart()
    {
        string prefs = GameRun.Prefs("FIRST_ENTER_GAME", 1, "COIN", "123456789");
        string first = GameRun.Run("wait 12;show", prefs);
        Assert.Contains("UITestScene", first);
        Assert.Equal("123.45M", GameRun.Shown(first, "PlayerAssets/coin").Substring(0, 7));
        Assert.NotNull(GameRun.Shown(first, "PlayerAssets/diamond"));
        Assert.Equal("1", GameRun.Shown(first, "PlayerAssets/playerLevel"));

        string saved = GameRun.Pref(prefs, "COIN");
        Assert.True(System.Numerics.BigInteger.Parse(saved) > 123456789);
        string second = GameRun.Run("wait 12;show", prefs);
        Assert.StartsWith(saved.Substring(0, 3) + "." + saved.Substring(3, 2), GameRun.Shown(second, "PlayerAssets/coin"));
    }
}
