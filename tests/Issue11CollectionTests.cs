/*
 * Checks the collection screen with its level rewards and chosen aircraft, the two weapon slots,
 * and the aquarium's fish purchases and coin pool, all in the merge scene. Save starts from a
 * player who is past the tutorials, with 100M coins and 500 gems. Each test adds its own level,
 * board or item keys, runs a script through GameRun, and checks both the printed dumps and the
 * saved prefs. EmptyBoard makes the board earn nothing, so coin changes in the aquarium tests come
 * only from fish.
 */
using System;
using System.Linq;
using System.Numerics;
using Xunit;

// Issue 11: aircraft collection and level rewards, weapon console, aquarium (merge scene).
public class Issue11CollectionTests
{
    // A player past the first level and the tutorials, with 100M coins and 500 gems.
    static string Save(params object[] more) => GameRun.Prefs(new object[]
    {
        "FIRST_ENTER_GAME", 1, "tutorial_merge", 1, "tutorial_buy", 1, "tutorial_speedup", 1, "tutorial_startgame", 1,
        "tutorial_attributeStep2", 1, "tutorial_LevelRwd_View", 1, "tutorial_WeaponSlot1", 1, "tutorial_Weapon1", 1,
        "COIN", "100000000", "GEM", 500,
    }.Concat(more).ToArray());

    // One empty seat: the board earns nothing, so coin changes come only from the aquarium.
    static readonly string EmptyBoard = GameRun.Board(0);

    [Fact]
    public void NewTopLevelShowsWhatItUnlocksAndItsRewardIsClaimedForGems()
    {
        // Merging seat0 into seat1 raises the top craft level to 2, which shows the Magnet unlock.
        // Claiming that level's reward adds 5 gems (500 to 505) and records "2," in the history.
        string prefs = Save();
        string output = GameRun.Run("wait 12;drag seat0 seat1;wait 3;show;tap MainUI.OnClickLevelRwd;wait 0.5;show;"
            + "press LevelRwdCell1/getBtn/GetButton;wait 3", prefs);
        Assert.Equal("Magnet", GameRun.Shown(output, "UnlockNewThings/UnlockContent/UnlockNewContent(Clone)/_name"));
        Assert.Equal("2", GameRun.Shown(output, "LevelRwdCell1/level_v"));
        Assert.Equal("5", GameRun.Shown(output, "LevelRwdCell1/gemAmount"));
        Assert.Equal("Magnet", GameRun.Shown(output, "LevelRwdCell1/iconsParent/LevelRwdIcon(Clone)/desc"));
        Assert.Equal("505", GameRun.Pref(prefs, "GEM"));
        Assert.Equal("2,", GameRun.Pref(prefs, "Level_Rwd_Get_History"));
    }

    [Fact]
    public void ClaimedAndLockedRewardsCannotBeClaimed()
    {
        // Cell n stands for level n + 1 (cell 1 showed level 2 above). At level 12 with "12,"
        // claimed, cell 11 (level 12) is already claimed and cell 12 (level 13) is locked. Cell 10
        // (level 11) pays 10 gems and appends "11,".
        string prefs = Save("PLAYER_LEVEL", 12, "HAS_UNLOCKED_AIRCRAFT", "1;2;3;4;5;6;7;8;9;10;11;12", "Level_Rwd_Get_History", "12,");
        string output = GameRun.Run("wait 12;tap MainUI.OnClickLevelRwd;wait 0.5;press LevelRwdCell11/getBtn/GetButton;"
            + "press LevelRwdCell12/getBtn/GetButton;press LevelRwdCell10/getBtn/GetButton;wait 3", prefs);
        Assert.Contains("No active button LevelRwdCell11/getBtn/GetButton", output);
        Assert.Contains("No active button LevelRwdCell12/getBtn/GetButton", output);
        Assert.Equal("510", GameRun.Pref(prefs, "GEM"));
        Assert.Equal("12,11,", GameRun.Pref(prefs, "Level_Rwd_Get_History"));
    }

    [Fact]
    public void ChosenCraftBecomesTheOneUsed()
    {
        string prefs = Save("PLAYER_LEVEL", 3, "HAS_UNLOCKED_AIRCRAFT", "1;2;3");
        // JumpTo 2 picks the third craft in the list, which is saved as CUR_USING_AIRCRAFT 2. The
        // main view then shows that craft's name, level and stats.
        string output = GameRun.Run("wait 12;tap MainUI.OnClickLevelRwd;wait 0.5;tap Scroller.JumpTo 2;press ButtonUseCraft;"
            + "press ButtonLevelRwdBack;wait 3;show", prefs);
        Assert.Equal("Aircraft Mk-3  <color=#FFA874>Lv.3</color>", GameRun.Shown(output, "MainView/currentUseName"));
        Assert.Equal("190", GameRun.Shown(output, "MainView/shootSpeed"));
        Assert.Equal("120", GameRun.Shown(output, "MainView/attack"));
        Assert.Equal("2", GameRun.Pref(prefs, "CUR_USING_AIRCRAFT"));
    }

    [Fact]
    public void SelectedWeaponIsSavedAndShown()
    {
        string prefs = Save("PLAYER_LEVEL", 26, "CUR_USING_AIRCRAFT", 2);
        // At level 26 the left slot's list offers weapon 5. Picking it saves it as
        // SelectedWeapon_1 and sets WEAPONDATA5 to 2.
        string output = GameRun.Run("wait 12;press ButtonWeaponLeft;wait 0.5;press WeaponItem(Clone);wait 0.5;show", prefs);
        Assert.Equal("Slows enemies down", GameRun.Shown(output, "WeaponUI/weaponDesc"));
        Assert.Equal("Unlocks at level 26", GameRun.Shown(output, "WeaponUI/unlockAt_Lv"));
        Assert.Equal("5", GameRun.Pref(prefs, "SelectedWeapon_1"));
        Assert.Equal("2", GameRun.Pref(prefs, "WEAPONDATA5"));
    }

    [Fact]
    public void LockedRightSlotOnlyTellsItsLevel()
    {
        // At level 12 the right slot is still locked until 15, so the press shows only a tip and
        // no weapon list.
        string prefs = Save("PLAYER_LEVEL", 12);
        string output = GameRun.Run("wait 12;press ButtonWeaponRight;wait 0.5;show", prefs);
        Assert.Equal("This slot unlocks at level 15", GameRun.Shown(output, "TipsContent"));
        Assert.Null(GameRun.Shown(output, "WeaponItem(Clone)/info"));
    }

    [Fact]
    public void AquariumIsLockedBelowItsLevel()
    {
        // Level 4 is one below the aquarium's unlock level, so only the tip shows and no privilege
        // items are built.
        string output = GameRun.Run("wait 12;tap MainUI.OnClickAquarium;wait 0.5;show", Save("PLAYER_LEVEL", 4));
        Assert.Equal("The aquarium unlocks at level 5", GameRun.Shown(output, "TipsContent"));
        Assert.DoesNotContain("PrivilegeItem", output);
    }

    [Fact]
    public void BuyingAFishTakesItsPriceAndAddsItToThePoolAndToAttack()
    {
        // The attack fish costs 5000 coins (100000000 to 99995000). Owning one raises the attack
        // label by 5, shown as a coloured suffix. Dragging the fish onto itself touches it without
        // a missing-object error.
        string prefs = Save("PLAYER_LEVEL", 12, "GridsData", EmptyBoard);
        string output = GameRun.Run("wait 12;tap MainUI.OnClickAquarium;wait 0.5;press buy;wait 0.5;show;"
            + "drag Fish_AddAtk(Clone) Fish_AddAtk(Clone);press ButtonFishBack;wait 2.5;show", prefs);
        Assert.Equal("1/5", GameRun.Shown(output, "PrivilegeItem(Clone)/Times"));
        Assert.Equal("Attack +5%", GameRun.Shown(output, "Fish/BoardInfo0"));
        Assert.DoesNotContain("No active object", output);
        Assert.Equal("100<color=yellow><size=25>+5</size></color>", GameRun.Shown(output, "MainView/attack"));
        Assert.Equal("99995000", GameRun.Pref(prefs, "COIN"));
        Assert.Equal("1", GameRun.Pref(prefs, "FishType_AddAtk"));
    }

    [Fact]
    public void PoolMakesCoinsOverTimeAndTouchingAFishDropsThemIntoCoins()
    {
        // Two fish, last visit an hour ago: 3600 s / 30 s per coin * 2 fish = 240 coins in the pool.
        string prefs = Save("PLAYER_LEVEL", 12, "GridsData", EmptyBoard, "FishType_AddAtk", 2,
            "PoolSpawnCoinTimeStr", DateTime.Now.AddHours(-1).ToString());
        GameRun.Run("wait 12;tap MainUI.OnClickAquarium;wait 1;drag Fish_AddAtk(Clone) Fish_AddAtk(Clone);wait 2", prefs);
        // The pool starts at 240. Touching the fish drops 1 to 3 coins, leaving 237 to 239.
        int left = int.Parse(GameRun.Pref(prefs, "PoolCoinAmountInt"));
        var gained = BigInteger.Parse(GameRun.Pref(prefs, "COIN")) - 100000000;
        Assert.InRange(left, 237, 239);
        // Each dropped coin is worth 1% of the reward craft's price (level 8 at top level 12: 10).
        Assert.Equal(240 - left, (int)(gained / 10));
        // The coins gained must be a whole multiple of the per-coin value 10.
        Assert.Equal(BigInteger.Zero, gained % 10);
    }

    [Fact]
    public void FishWithoutEnoughGemsShowsATipAndChangesNothing()
    {
        // With 10 gems the gem-priced fish is refused. GEM is unchanged and FishType_AddSpeed is
        // never written.
        string prefs = Save("PLAYER_LEVEL", 12, "CURRENT_PLAYING_LEVEL", 3, "GEM", 10);
        string output = GameRun.Run("wait 12;tap MainUI.OnClickAquarium;wait 0.5;press buy;wait 0.5;show", prefs);
        Assert.Equal("Not enough gems", GameRun.Shown(output, "TipsContent"));
        Assert.Equal("10", GameRun.Pref(prefs, "GEM"));
        Assert.Null(GameRun.Pref(prefs, "FishType_AddSpeed"));
    }
}
