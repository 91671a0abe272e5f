/*
 * Holds the game's tuning values in a ScriptableObject asset that is loaded from Resources as
 * "Formular" on first use and then cached. Three getters ask RemoteSettingHandler for a named
 * value and pass the serialized field as the fallback. Two lookups map a level to a value through
 * tables of pairs, where x is an upper level bound and y is the result.
 */
using UnityEngine;
using LitJson;
using MergeAirCraft;
[CreateAssetMenu(fileName = "Formular", menuName = "Formular Variable/formular")]
public class FormulaVariable : ScriptableObject
{
    /// <summary>
    /// Cached asset, filled by the first read of instance and reused after that.
    /// </summary>
    private static FormulaVariable _instance;
    #region 试玩设定
    [Header("8级开始出现广告升级")]
    public int AdLevelUpLimit;
    [Header("5级开始出现解锁新车")]
    public int showUnlockNewCar;
    [Header("第一次解锁新潜艇获得的钻石")]
    public int FirstRwdGetNewCraft;
    [Header("通过boss关额外钻石")]
    public int BossLevelGemPlus;
    [Header("n级以上能随机到一天收益或4小时收益")]
    public int DrawLevel;
    [Header("大于n展示加速教程")]
    public int ShowSpeedUpTut;
    [Header("n级后显示回收提示")]
    public int ShowRecycleTut;
    [Header("n级以前显示回收提示")]
    public int EndRecycleTut;
    [Header("n级显示开始游戏")]
    public int ShowStartGame;
    [Header("每日免费广告升级潜艇的次数上限")]
    public int DailyGetFreeLvUpCraftTimes;
    [Header("离线收益花费钻石")]
    public int OffLineRwdGemCost;
    [Header("每日空投花费钻石")]
    public int dailyDropGemCost;
    #endregion
    #region BattleScene数值
    [Header("普通关卡敌人血量系数")]
    public Vector2[] EnemyHealthMultiplier;
    [Header("特殊模式敌人血量系数")]
    [Range(0, 100)]
    public float EnemyChallengeHealthMultiplier;
    /// <summary>
    /// Asks RemoteSettingHandler for "MaxPower", with the serialized MaxPower as the default. The
    /// two getters below work the same way for their own keys.
    /// </summary>
    public float GetMaxPower => RemoteSettingHandler.GetRemoteSettingFLOAT("MaxPower", MaxPower);
    public float GetGlobalDamageMultiply
    {
        get
        {
            return RemoteSettingHandler.GetRemoteSettingFLOAT("GlobalDamageMultiply", GlobalDamageMultiply);
        }
    }
    public float GetHitRedPackageDeltaTime
    {
        get
        {
            return RemoteSettingHandler.GetRemoteSettingFLOAT("HitRedPackageDeltaTime", HitRedPackageDeltaTime);
        }
    }
    [Header("关卡波数设定")]
    public Vector2Int[] LevelsWaveAmount;
    #endregion
    [Header("解锁水族馆级别")]
    public int unlockAquariumLevel;
    [Header("是否开启debug")]
    public int DebugInfoType;
    [Header("显示离线奖励弹窗玩家等级")]
    public int ShowOfflineRwdPlayerLv;
    [Header("钻石兑换金币花费钻石")]
    public int GemExchangeCoins;
    [Header("钻石兑换金币时间/秒")]
    public int GemExchangeCoinsTime;
    [Header("广告兑换金币时间/秒")]
    public int ADExchangeCoinsTime;
    [Header("广告兑换钻石/个")]
    public int AdExchangeGEM;
    [Header("只能点击打开的箱子刷新间隔/s")]
    public int clickedBoxSpawnInterval;
    [Header("广告潜艇n等级之后开始空投")]
    public int AdCraftLevelThreshold;
    [Header("空投奖励飞机数量")]
    public int OnlineDropRwdCraftAmount;
    [Header("当天广告换金币次数")]
    public int SameDayAd2CoinsTimes;
    [Header("当天广告换钻石次数")]
    public int SameDayAd2GemTimes;
    [Header("看宝箱广告获得潜艇倍数")]
    public int RwdBoxAdCraftMulti;
    [Header("当天广告宝箱发放次数")]
    public int SameDayAdRWdBoxDropTimes;
    [Header("弹出僚机关卡限制")]
    public int ShowPartnerLevelLimit;
    [Header("自动弹出转盘间隔")]
    public int AutoShowDialInterval;
    [Header("自动弹出加速间隔")]
    public int AutoShowSpeedUpInterval;
    [Header("自动弹出僚机间隔")]
    public int AutoShowPartnerInterval;
    [Header("转盘每n小时恢复")]
    public int DialRecoverT;
    [Header("特殊关卡钻石奖励")]
    public int speicalLevelPassGemRwd;
    [Header("红包空投间隔")]
    public int HbInterval_remoteSetting;
    /// <summary>
    /// Counts KitController.Instance.specialLevels on every read, so the value is not stored in the
    /// asset.
    /// </summary>
    public int SpecialLevelCount => KitController.Instance.specialLevels.Count;
    [Header("飞机售价1.1")]
    public float originalPrice_b = 1.1f;
    [Header("第一个飞机原价")]
    public int basePrice = 1000;
    [Header("飞机价格增长系数")]
    public float priceModulus = 0.01f;
    [Header("第一个飞机收益")]
    public int baseEarn = 10;
    [Header("飞机收益增长系数")]
    public float earnModulus = 0.1f;
    [Header("飞机钻石售价")]
    public float GemPrice = 1.2f;
    [Header("起始金币")]
    public int StartCoin = 1000;
    [Header("游戏中获得金币系数")]
    public float InGameCoinMultiplier = 1f;
    [Header("普通关卡中能量掉落概率")]
    public float NormalLevelDropPower = 1f;
    [Header("在线空投开始等级")]
    public int OnlineDropThreshold = 8;
    [Header("离线奖励弹窗n分钟之后显示")]
    public int OffLineRwdTipsSpan = 5;
    [Header("解锁挑战模式")]
    public int UnlockForChallenge = 10;
    [Header("关卡模式增加一波敌人关卡上限")]
    public int AddWaveInLevel = 60;
    [Header("炸弹基础伤害")]
    public float BoomBaseDamage = 3f;
    [Header("炸弹伤害增长系数")]
    public float BoomPlusMultipiler = 0.1f;
    [Header("炸弹范围")]
    public float BoomRange = 6.5f;
    [Header("单个金币系数")]
    public float PoolCoinMultipiler = 0.01f;
    [Header("金币上限")]
    public int PoolCoinMax = 1000;
    [Header("生产金币间隔")]
    public float PoolSpawnCoinInterval = 30f;

    [Header("日常空投飞机/秒")]
    public int DailyDropInterval_remoteSetting = 60;
    [Header("日常发放飞机/秒")]
    public int DailyCraftInterval_remoteSetting = 15;
    [Header("离线奖励/小时")]
    public int OfflineRwdMaxLength_remoteSetting = 5;
    [Header("解锁新潜艇奖励/秒")]
    public int NewCraftRwdTimeLength_remoteSetting = 300;
    [Header("插屏广告间隔/秒")]
    public int InterstitialADInterval_remoteSetting = 60;
    [Header("解锁潜艇钻石增加/个")]
    public int GemUnlockNewCraftAdd_remoteSetting = 1;
    [Header("商店免费潜艇时间间隔/秒")]
    public int Turn2AdCraft_remoteSetting = 180;
    [Header("商店每日广告免费获得潜艇次数")]
    public int SameDayGetAdCraftTimes_remoteSetting = 3;
    [Header("武器槽1解锁等级")]
    public int LeftWeaponSlotUnlockLv = 8;
    [Header("武器槽2解锁等级")]
    public int RightWeaponSlotUnlockLv = 15;
    [Header("特殊关卡每日n个")]
    public int ChallengeDailyLvAmount = 3;
    [Header("能量最大值")]
    public float MaxPower = 60f;
    [Header("全局伤害系数")]
    public float GlobalDamageMultiply = 1f;
    [Header("击中章鱼获得红包的间隔")]
    public float HitRedPackageDeltaTime = 0.6f;


    public static FormulaVariable instance
    {
        get
        {
            // Unity's overloaded == also treats a destroyed asset as null, so that case reloads
            // too.
            if (_instance == null)
            {
                // Resources.Load returns null if no asset named "Formular" is found, so instance
                // stays null and the next read tries again.
                _instance = Resources.Load<FormulaVariable>("Formular");
            }
            return _instance;
        }
    }
    /// <summary>
    /// Returns y of the first entry whose x is at least level. For example, with entries (10, 1.5)
    /// and (20, 2), level 5 gives 1.5 and level 15 gives 2. Levels above every bound fall through
    /// to the last entry's y. An empty array makes the final index -1 and throws.
    /// </summary>
    public float GetHealthMultiplier(int level)
    {
        for (int i = 0; i < EnemyHealthMultiplier.Length; i++)
        {
            if (EnemyHealthMultiplier[i].x >= level)
            {
                return EnemyHealthMultiplier[i].y;
            }
        }
        return EnemyHealthMultiplier[EnemyHealthMultiplier.Length - 1].y;
    }
    
    /// <summary>
    /// Returns y of the first entry whose x is at least _level, otherwise the last entry's y. For
    /// example, with entries (5, 3) and (10, 4), level 5 gives 3, and level 7 or level 12 gives 4.
    /// An empty array throws at the fallback.
    /// </summary>
    public int GetWaveAmountFromLevel(int _level)
    {
        int amount = 0;
        for (int i = 0; i < LevelsWaveAmount.Length; i++)
        {
            if (_level <= LevelsWaveAmount[i].x)
            {
                amount = LevelsWaveAmount[i].y;
                break;
            }
        }
        // A matched y of 0 cannot be told apart from no match, so it is also replaced by the last
        // entry's y.
        if (amount == 0)
        {
            amount = LevelsWaveAmount[LevelsWaveAmount.Length - 1].y;
        }
        return amount;
    }
}
