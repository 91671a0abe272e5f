using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityStandIn;
using Xunit;

// The data the game loads. The engine stand-in keeps its state in statics, so the tests that run the player
// in this process stay in this class (xunit runs one class's tests one after another).
public class Issue06DataTests
{
    static readonly Regex ErrorLine = new Regex(@"^.*(Error|Exception|not found|no popup).*$", RegexOptions.Multiline);

    // Popups the code opens by name (PopUp.cs, MainUI, Tutorials, KitSpawner, HbTXUI, the SDK), with the script each holds.
    static readonly string[] MergePopups =
    {
        "PopUp_GetRwd:CoinGenerator", "NewFish:SkeletonGraphic", "ExchangeCoins:Exchange2CoinUI", "BreakRecords:BreakRecordsUI",
        "ADGetMoreCraft:AdGetMoreCraftUI", "AD2Gems:Ad2GemUI", "FreeLevelUp:FreeADLevelUp", "DropPackage:DropPackageUI",
        "OffLineEarning:OfflineEarnUI", "UIPopup_RateInfo:UIPopup", "GetaNewAirCraft:GetNewCraftUI", "PopUp_CongraGetRwd:UIPopup",
        "AdGetPartner:GetPartnerUI", "UnlockNewThings:PopupUnlockNewThings", "AccelerateIncome:AccelerateUI", "DrawLottery:DialUI",
        "SignIn:SignInUI", "PopupSetting:SettingUI", "challengeWeaponSelect:ChallengeWeaponUI", "WithDrawPopup:WithDrawPopup",
        "WithDrawRecordPopup:WithDrawRecordPopup", "GetAdHongBaoPopup:GetAdHongBaoPopup", "GetHongBaoPopup:GetHongBaoPopup",
        "tutorial_merge:TutUI", "tutorial_buy:TutUI", "tutorial_speedup:TutUI", "tutorial_attributeStep2:TutUI", "tutorial_LevelRwd_View:TutUI",
    };

    static Issue06DataTests() =>
        Environment.SetEnvironmentVariable("GAME_PREFS", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json"));

    static bool Holds(GameObject go, string script) =>
        go != null && go.GetComponentsInChildren<Component>(true).Any(c => c.GetType().Name == script || c.GetType().BaseType.Name == script || c is Enemy && script == "Enemy");

    static void Popup(string entry)
    {
        string[] p = entry.Split(':');
        GameObject popup = SceneBuilder.BuildPopup(p[0]);
        Assert.True(Holds(popup, p[1]), entry);
        UnityEngine.Object.Destroy(popup);
        Player.Step();
    }

    static GameObject Pool(string pool, string script)
    {
        GameObject prefab = SceneBuilder.BuildPrefab(SceneBuilder.PoolPrefab(pool));
        Assert.True(Holds(prefab, script), pool);
        return prefab;
    }

    [Fact]
    public void EveryPopupViewPoolAndPrefabTheCodeNamesIsThereWithItsScript()
    {
        var log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        try
        {
            Player.Boot();
            Player.Wait(20);
            Assert.Equal("GameScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Array.ForEach(new[] { "BossWarning:WarningUI", "NextWaveWarning:WarningUI", "tutorial_firstgame:TutPopUpUI", "tutorial_power:TutPopUpUI" }, Popup);
            foreach (string pool in new[] { "Bullet:Bullet", "Coin:Coin", "Power:Power", "RedPackage:RedPackage", "CoinPlus:Text", "Warning:Warning",
                "DeadEffect:SkeletonAnimater", "BoomEffect:SkeletonAnimater", "CoinInPool:Transform", "PlayerDead:Transform" })
                Pool(pool.Split(':')[0], pool.Split(':')[1]);
            KitController kits = KitController.Instance;
            var enemies = new Queue<string>(kits.centerKitData.Concat(kits.roundKitData).Concat(kits.fillKitData).Concat(kits.bossKitData)
                .SelectMany(k => k.kits).Concat(kits.bossData).Append(kits.coinEnemyKit)
                .Concat(kits.specialLevels.SelectMany(l => l.levelWaves).SelectMany(w => w.kitData)).Select(k => k.prefabStr));
            for (var seen = new HashSet<string>(); enemies.Count > 0;)
            {
                string name = enemies.Dequeue();
                if (!seen.Add(name))
                    continue;
                Enemy enemy = Pool(name, "Enemy").GetComponent<Enemy>();
                foreach (string field in new[] { "splitEnemy", "shootType" })
                    if (enemy.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(enemy) is string s && s != "")
                        enemies.Enqueue(s);
            }
            AirCraftSet set = AirCraftSet.instance;
            set.AssignAllInfo(set.data.Length);
            Assert.All(set.allWeapons, w => Assert.True(Holds(w.prefab, "Weapon")));
            Assert.All(set.allWingmans, w => Assert.True(Holds(w.prefab, "WingMan")));
            Assert.All(set.allPowerups, p => Assert.True(Holds(p.prefab, "PowerUp")));

            UnityEngine.SceneManagement.SceneManager.LoadScene("UITestScene");
            Player.Wait(12);
            Array.ForEach(MergePopups, Popup);
            Assert.Subset(UnityEngine.Object.FindObjectsOfType<Doozy.Engine.UI.UIView>().Select(v => v.ViewName).ToHashSet(),
                new HashSet<string> { "Main", "LevelRwd", "Fish", "WeaponUI" });
            Assert.All(new[] { "popUp:PopUp", "Tips:PopUpTipsUI", "Bubble:BubbleUI", "PseduoAd:Ad" },
                r => Assert.True(Holds(Resources.Load("PopUp/" + r.Split(':')[0]) as GameObject, r.Split(':')[1]), r));
            var prefabs = JsonNode.Parse(File.ReadAllText(Path.Combine(SceneBuilder.ResourceDir, "Scenes.json")))["prefabs"].AsObject();
            Assert.All(prefabs, p => Assert.NotNull(SceneBuilder.BuildPrefab(p.Key)));
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Empty(ErrorLine.Matches(log.ToString()).Select(m => m.Value));
    }

    // Through the start: a fresh save goes SplashScene -> StartScene -> GameScene, a seeded one reaches UITestScene.
    [Fact]
    public void EachSceneBuildsWithoutErrorLines()
    {
        string fresh = GameRun.Run("wait 3;show;wait 17;show");
        Assert.Contains("Canvas/ProgressText: ", fresh);
        Assert.Equal("1", GameRun.Shown(fresh, "NormalUI/LevelText"));
        string merge = GameRun.Run("wait 12;show", GameRun.Prefs("FIRST_ENTER_GAME", 1));
        Assert.Equal("1", GameRun.Shown(merge, "PlayerAssets/playerLevel"));
        Assert.Equal("Level 1", GameRun.Shown(merge, "MainView/curPlayingLevel"));
        Assert.Empty(ErrorLine.Matches(fresh + merge).Select(m => m.Value));
    }

    [Fact]
    public void AssetsHoldWhatTheCodeReads()
    {
        FormulaVariable f = FormulaVariable.instance;
        Assert.Equal(1f, f.GetHealthMultiplier(1));
        Assert.True(f.GetHealthMultiplier(1000) > f.GetHealthMultiplier(30));
        Assert.True(f.GetWaveAmountFromLevel(1) > 0 && f.GetWaveAmountFromLevel(1000) > f.GetWaveAmountFromLevel(1));
        AirCraftSet set = AirCraftSet.instance;
        Assert.Equal(Enumerable.Range(1, 50), set.data.Select(d => d.Level));
        set.AssignAllInfo(f.RightWeaponSlotUnlockLv - 1);
        Assert.Single(set.appearSlots);
        set.AssignAllInfo(f.RightWeaponSlotUnlockLv);
        Assert.Equal(2, set.appearSlots.Count);
        Assert.Equal(3, set.allPowerups.Count);
        KitController kits = KitController.Instance;
        var random = new System.Random(1);
        foreach (int level in new[] { 1, 5, 10, 25, 50, 500 })
        {
            kits.ReSelectEnmeies(level, random);
            foreach (EnemysKit kit in new[] { kits.SelectKitToSpawn(random), kits.SelectAroundKitToSpawn(random), kits.SelectFillKitToSpawn(random),
                kits.SelectBossKitToSpawn(random), kits.SelectBossToSpawn(level, random) })
                Assert.NotEmpty(kit.enemyList);
        }
        Assert.True(kits.specialLevels.Count >= f.ChallengeDailyLvAmount);
        Assert.All(kits.specialLevels, l => Assert.NotEmpty(l.levelWaves));
        Assert.All(Enum.GetValues<FishType>(), t => Assert.True(BenefitFishSet.instance.GetFish(t).Price > 0));
        Assert.NotEmpty(Resources.Load<MediationConfiguration>("MediationConfiguration").Slot_ID_RewardVideo);
    }

    // Every term the code or the data names: literal terms in the calls, the fail tips, LocalizedString and
    // Localize terms, fish titles and descriptions, and "AirCraft" + level.
    [Fact]
    public void EveryTermTheCodeNamesHasEnglishAndChinese()
    {
        string src = Path.Combine(Path.GetDirectoryName(Here()), "..", "src");
        var terms = new HashSet<string>();
        foreach (string file in Directory.GetFiles(src, "*.cs", SearchOption.AllDirectories))
            foreach (Match m in Regex.Matches(File.ReadAllText(file), @"(?:GetTermTranslation|GetTranslation|SetTerm)\s*\(([^;]*)|tips\s*=\s*new string\[\]\s*\{([^}]*)\}"))
                terms.UnionWith(Regex.Matches(m.Value, "\"(\\w+)\"").Select(t => t.Groups[1].Value));
        foreach (string file in Directory.GetFiles(Path.Combine(src, "Resources"), "*.json").Where(f => !f.EndsWith("I2Terms.json")))
            terms.UnionWith(Regex.Matches(File.ReadAllText(file), "\"(?:\\w+\\.)?(?:mTerm|Title|descTerm)\"\\s*:\\s*\"(\\w+)\"").Select(t => t.Groups[1].Value));
        terms.UnionWith(AirCraftSet.instance.data.Select(d => "AirCraft" + d.Level));
        Assert.True(terms.Count > 130, terms.Count.ToString());

        var cjk = new Regex(@"\p{IsCJKUnifiedIdeographs}");
        foreach (string language in new[] { "Chinese", "English" })
        {
            I2.Loc.LocalizationManager.CurrentLanguage = language;
            foreach (string term in terms)
            {
                string text = I2.Loc.LocalizationManager.GetTermTranslation(term);
                Assert.True(text != term && cjk.IsMatch(text) == (language == "Chinese"), language + " " + term + ": " + text);
            }
        }
    }

    static string Here([CallerFilePath] string path = null) => path;
}
