/*
 * Keeps the game's persisted state behind static properties that mostly read and write PlayerPrefs
 * directly, so a read with nothing stored returns the key's default. Nested structs group player
 * progress, buffs and fish-store values, and they share the key constants declared on the outer
 * class. The unlocked aircraft list, the owned fish types and the coin BigInteger are also held in
 * static memory, and they must be loaded or initialized before queries on them answer correctly.
 * Some defaults come from RemoteSettingHandler or FormulaVariable, so those objects must exist
 * before such getters run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using DG.Tweening;
using Keiwando.BigInteger;
using MergeAirCraft;
using Spine;
using Spine.Unity;
using UnityEngine;

public class SaveData
{
    #region
    private static string Online_Drop_TimeStamp = "ONLINE_DROP_TIMESTAMP";
    #endregion

    #region

    private static string storeHasAdCraft = "STORE_HAS_AD_CRAFT";

    #endregion

    #region

    /// <summary>
    /// Returns an empty string until a stamp is written; the stamp is stored as text, and callers
    /// parse it themselves.
    /// </summary>
    public static string WatchedAdTimeStamp
    {
        get => PlayerPrefs.GetString(WATCHED_ADTIME_STAMP, string.Empty);
        set { PlayerPrefs.SetString(WATCHED_ADTIME_STAMP, value); }
    }

    private static string WATCHED_ADTIME_STAMP = "WATCHED_ADTIME_STAMP";

    private static string drawLotteryTimeStamp = "ONLINE_TIME_STAMP";

    private static string PoolSpawnCoinTimeStr = "PoolSpawnCoinTimeStr";
    private static string PoolCoinAmountInt = "PoolCoinAmountInt";

    public static int lastTimeQuitGame
    {
        get => PlayerPrefs.GetInt(LAST_TIME_QUIT_GAME, 0);
        set { PlayerPrefs.SetInt(LAST_TIME_QUIT_GAME, value); }
    }

    /// <summary>
    /// Returns 0 until Finish writes 1 for the same id. The tutorial id itself is the PlayerPrefs
    /// key, so it must not equal any other key used in this class.
    /// </summary>
    public static int IsPassed(String tutorialId)
    {
        return PlayerPrefs.GetInt(tutorialId, 0);
    }

    public static void Finish(string tutorialId)
    {
        PlayerPrefs.SetInt(tutorialId, 1);
    }


    public static string DrawLotteryTimeStamp
    {
        get => PlayerPrefs.GetString(drawLotteryTimeStamp, string.Empty);
        set { PlayerPrefs.SetString(drawLotteryTimeStamp, value); }
    }


    public static string OnlineGameTimeStamp
    {
        get => PlayerPrefs.GetString(onlineGameTimeStamp, string.Empty);
        set { PlayerPrefs.SetString(onlineGameTimeStamp, value); }
    }


    /// <summary>
    /// The setter drops the write while MainUI.HasOfflineUI is true, so the earlier stamp survives;
    /// the getter yields an empty string if nothing was ever written.
    /// </summary>
    public static string ExitMergeSceneTimeStamp
    {
        get => PlayerPrefs.GetString(Exit_Game_Time_Stamp, string.Empty);
        set
        {
            if (!MainUI.HasOfflineUI)
            {
                PlayerPrefs.SetString(Exit_Game_Time_Stamp, value);
            }
        }
    }


    public static string LastPoolSpawnCoinTimeStamp
    {
        get => PlayerPrefs.GetString(PoolSpawnCoinTimeStr, string.Empty);
        set { PlayerPrefs.SetString(PoolSpawnCoinTimeStr, value); }
    }

    public static int PoolCoinAmount
    {
        get => PlayerPrefs.GetInt(PoolCoinAmountInt, 0);
        set { PlayerPrefs.SetInt(PoolCoinAmountInt, value); }
    }

    public static int GetAccelerateTimeUIText
    {
        get { return PlayerPrefs.GetInt(GET_ACCELERATE_TIME, 0); }
        set { PlayerPrefs.SetInt(GET_ACCELERATE_TIME, value); }
    }


    /// <summary>
    /// With nothing stored, this returns DateTime.MinValue formatted in the current culture, unlike
    /// GetOnlineDropTimeStamp, which uses the invariant culture, so parsing this value back depends
    /// on the culture in effect.
    /// </summary>
    public static string OnLineGetDropTimeStamp
    {
        get
        {
            return PlayerPrefs.GetString(OnlineGiveAirDrop, DateTime.MinValue.ToString());
        }
        set { PlayerPrefs.SetString(OnlineGiveAirDrop, value); }
    }

    public static int DropCompensateTimes
    {
        get => PlayerPrefs.GetInt(OnLineDropTimes, 0);

        set { PlayerPrefs.SetInt(OnLineDropTimes, value); }
    }

    public static int RwdBoxCompensateTimes
    {
        get => PlayerPrefs.GetInt("RWD_BOX_COMPENSATE_TIMES", 0);
        set { PlayerPrefs.SetInt("RWD_BOX_COMPENSATE_TIMES", value); }
    }

    #endregion

    #region

    private const string RandomSeed = "RandomSeed";
    private const string SpecialRandomSeed = "SpecialRandomSeed";


    private const string DailyProvideCraftStamp = "DAILY_PROVIDE_CRAFT_STAMP";


    /// <summary>
    /// Filled by LoadHasUnlockedAirCraft, and the only source IsUnlocked reads, so IsUnlocked
    /// answers false for every id until that load has run.
    /// </summary>
    public static List<string> UnlockedNewAirCraft = new List<string>();
    public static List<string> SelledPrivilegeList = new List<string>();
    private const string OnlineGiveAirDrop = "ONLINE_GIVE_AIRDROP";
    
    private const string PRIVILEGE_ITEM_BUYTIMES = "PRIVILEGE_ITEM_BUYTIMES";


    public static int CurrentRandomSeed
    {
        get => PlayerPrefs.GetInt(RandomSeed, 0);
        set { PlayerPrefs.SetInt(RandomSeed, value); }
    }

    public static int CurrentSpecialLevelRandomSeed
    {
        get => PlayerPrefs.GetInt(SpecialRandomSeed, 0);
        set { PlayerPrefs.SetInt(SpecialRandomSeed, value); }
    }

    /// <summary>
    /// Example: with nothing stored the default "1" becomes the list ["1"]; a stored "1;3;" splits
    /// into "1", "3" and "", and the empty piece is skipped. The list is cleared first, so calling
    /// this again does not duplicate entries.
    /// </summary>
    public static void LoadHasUnlockedAirCraft()
    {
        var unlockedLevel = PlayerPrefs.GetString(HAS_UNLOCKED_AIRCRAFT, "1");
        Debug.Log(unlockedLevel);
        var unlockedList = unlockedLevel.Split(';');
        UnlockedNewAirCraft.Clear();
        for (int i = 0; i < unlockedList.Length; i++)
        {
            if (!string.IsNullOrEmpty(unlockedList[i]))
            {
                UnlockedNewAirCraft.Add(unlockedList[i]);
            }
        }
    }

    /// <summary>
    /// Adds only an id not already present, then rebuilds the whole string with a trailing
    /// separator (["1","3"] becomes "1;3;") and flushes it with PlayerPrefs.Save. Because the
    /// rewrite comes from the in-memory list, LoadHasUnlockedAirCraft must run first or the earlier
    /// stored entries are overwritten. A duplicate id writes nothing.
    /// </summary>
    public static void UnlockNewAirCraft(string level)
    {
        if (!UnlockedNewAirCraft.Contains(level))
        {
            UnlockedNewAirCraft.Add(level);
            var str = "";
            for (int i = 0; i < UnlockedNewAirCraft.Count; i++)
            {
                str += UnlockedNewAirCraft[i].ToString();
                str += ";";
            }

            PlayerPrefs.SetString(HAS_UNLOCKED_AIRCRAFT, str);
            PlayerPrefs.Save();
        }
    }

    public static bool IsUnlocked(string id)
    {
        return UnlockedNewAirCraft.Contains(id);
    }

    #endregion

    #region

    /// <summary>
    /// The key is "FishType_" plus the enum member's name, with a default of 0, so renaming a
    /// FishType member makes its stored count read back as 0.
    /// </summary>
    public static int GetFishCount(FishType _type)
    {
        return PlayerPrefs.GetInt("FishType_" + _type.ToString());
    }

    public static void SetFishCount(FishType _type, int num)
    {
        PlayerPrefs.SetInt("FishType_" + _type.ToString(), num);
    }

    private static string Merge_Version = "MERGE_VERSION";

    /// <summary>
    /// Reads as Version_1 until a version string is written.
    /// </summary>
    public static string GameVersion
    {
        get => PlayerPrefs.GetString(Merge_Version, Version_1);
        set { PlayerPrefs.SetString(Merge_Version, value); }
    }

    /// <summary>
    /// Inclusive comparison: if unlockAquariumLevel is 10, a max level of exactly 10 already
    /// unlocks.
    /// </summary>
    public static bool UnlockAquarium()
    {
        return PlayerData.CurPlayerMaxLevel >= FormulaVariable.instance.unlockAquariumLevel;
    }

    /// <summary>
    /// Strict comparison against the remote value, which falls back to
    /// FormulaVariable.UnlockForChallenge: with a target of 5, playing level 5 gives false and
    /// level 6 gives true.
    /// </summary>
    public static bool UnlockChallenge()
    {
        int curLv = PlayerData.CurPlayingLevel;
        int remoteTarget = RemoteSettingHandler.GetRemoteSettingINT(RemoteSettingHandler.UNLOCK_FOR_CHALLENGE,
            FormulaVariable.instance.UnlockForChallenge);
        return curLv > remoteTarget;
    }


    internal static readonly string AquariumButton = "AquariumButton";
    internal static readonly string ChallengeButton = "ChallengeButton";

    internal static readonly string Version_1 = "version_1";
    internal static readonly string Version_2 = "version_2";
    internal static readonly string LevelRwdGetHistory = "Level_Rwd_Get_History";
    internal static readonly string CurrentSpecialLevel = "CurrentSpecialLevel";
    /// <summary>
    /// Held only in memory and never written to PlayerPrefs, so it resets to 0 on each launch.
    /// </summary>
    internal static int CombinedCraftLevel;

    /// <summary>
    /// GetInt defaults to 0 here, so any id reads as not entered until EnteredButton stores 1 under
    /// the same key.
    /// </summary>
    public static bool NotEntered(string id)
    {
        return PlayerPrefs.GetInt(id) == 0;
    }

    public static void EnteredButton(string id)
    {
        PlayerPrefs.SetInt(id, 1);
    }


    /// <summary>
    /// Held only in memory and rebuilt each launch by InitOwnedFishType, which decides what
    /// UnlockNewFish counts as new.
    /// </summary>
    private static List<FishType> OwnedFishType = new List<FishType>();
    private static readonly string OWNED_FISHID = "OWNED_FISHID";

    /// <summary>
    /// Records every currently unlocked fish type without reporting any as new. It must run before
    /// UnlockNewFish; otherwise UnlockNewFish reports fish that were already unlocked as new.
    /// </summary>
    public static void InitOwnedFishType()
    {
        int len = BenefitFishSet.instance.data.Length;
        for (int i = 0; i < len; i++)
        {
            var fish = BenefitFishSet.instance.data[i];
            if (!fish.IsLocked() && !OwnedFishType.Contains(fish.m_fishType))
            {
                OwnedFishType.Add(fish.m_fishType);
            }
        }
    }


    /// <summary>
    /// Scans all fish data and adds each unlocked type not yet owned, returning true if at least
    /// one was added. If several appear in one call, only the last one in data order stays in
    /// recentlyUnlockFishType.
    /// </summary>
    public static bool UnlockNewFish()
    {
        bool ret = false;
        int len = BenefitFishSet.instance.data.Length;
        for (int i = 0; i < len; i++)
        {
            var fish = BenefitFishSet.instance.data[i];
            if (!fish.IsLocked() && !OwnedFishType.Contains(fish.m_fishType))
            {
                recentlyUnlockFishType = fish.m_fishType;
                OwnedFishType.Add(recentlyUnlockFishType);
                ret = true;
            }
        }

        return ret;
    }

    /// <summary>
    /// Holds the FishType default value until UnlockNewFish finds a new fish; it is not persisted.
    /// </summary>
    private static FishType recentlyUnlockFishType;

    public static FishType RecentlyUnlockedFish()
    {
        return recentlyUnlockFishType;
    }

    private static readonly string HAS_SELLED_PRIVILEGEITEM = "HAS_SELLED_PRIVILEGEITEM";

    private static readonly string Muilti_Earning_TimeSpan = "Muilti_Earning_TimeSpan";
    internal static int RepeatRateEarning = 1;
    internal static readonly float AutoOpenInterval = 5f;

    /// <summary>
    /// The time spans are stored as text of a seconds count, defaulting to
    /// TimeSpan.Zero.TotalSeconds as a string, so callers parse them back. The float percentage
    /// reads 0 when unset.
    /// </summary>
    public struct Buffer
    {
        public static string MuiltiEarningTimeSpan
        {
            get => PlayerPrefs.GetString(Muilti_Earning_TimeSpan, TimeSpan.Zero.TotalSeconds.ToString());
            set { PlayerPrefs.SetString(Muilti_Earning_TimeSpan, value); }
        }

        public static float CurIncreasedPercentage
        {
            get => PlayerPrefs.GetFloat(INCREASED_PERCENTAGE);
            set { PlayerPrefs.SetFloat(INCREASED_PERCENTAGE, value); }
        }

        public static string AccelerateTimeSpan
        {
            get => PlayerPrefs.GetString(ACCELERATE_TIMESPAN, TimeSpan.Zero.TotalSeconds.ToString());
            set { PlayerPrefs.SetString(ACCELERATE_TIMESPAN, value); }
        }
    }

    /// <summary>
    /// Player progress and loadout values. Defaults: playing level 1, max level 1, first slot and
    /// first weapon 1, everything else 0. The keys are private constants of the outer class.
    /// </summary>
    public struct PlayerData
    {
        public static int CurSpecialLevel
        {
            get => PlayerPrefs.GetInt(SaveData.CurrentSpecialLevel, 0);
            set { PlayerPrefs.SetInt(SaveData.CurrentSpecialLevel, value); }
        }


        public static int CurPlayingLevel
        {
            get => PlayerPrefs.GetInt(CurrentPlayingLevel, 1);
            set { PlayerPrefs.SetInt(CurrentPlayingLevel, value); }
        }

        public static float CurEXP
        {
            get => PlayerPrefs.GetFloat(CurrentEXP, 0);
            set { PlayerPrefs.SetFloat(CurrentEXP, value); }
        }

        /// <summary>
        /// Stored as a decimal string so the balance can exceed int range; with nothing stored it
        /// reads as FormulaVariable.StartCoin converted to text.
        /// </summary>
        public static string Coins
        {
            get => PlayerPrefs.GetString(Coin, FormulaVariable.instance.StartCoin.ToString());
            set { PlayerPrefs.SetString(Coin, value); }
        }

        private static BigInteger coinBigInteger = null;

        /// <summary>
        /// The getter parses Coins on first access and then keeps returning that cached object; the
        /// setter updates both the cache and the stored string. A later write straight to Coins
        /// does not refresh the cache, so the two agree only while changes go through this setter.
        /// </summary>
        public static BigInteger CoinBigInteger
        {
            get
            {
                if (coinBigInteger == null)
                {
                    coinBigInteger = new BigInteger(Coins);
                    return coinBigInteger;
                }
                else
                {
                    return coinBigInteger;
                }
            }
            set
            {
                coinBigInteger = value;
                Coins = coinBigInteger.ToString();
            }
        }


        public static int GEMS
        {
            get => PlayerPrefs.GetInt(Gem, 0);
            set { PlayerPrefs.SetInt(Gem, value); }
        }

        public static string Language
        {
            get => PlayerPrefs.GetString(LanguageStr, "");
            set { PlayerPrefs.SetString(LanguageStr, value); }
        }

        /// <summary>
        /// Defaults to 1 when nothing has been stored.
        /// </summary>
        public static float Control
        {
            get => PlayerPrefs.GetFloat(ControlStr, 1);
            set { PlayerPrefs.SetFloat(ControlStr, value); }
        }

        public static int BestChallenge
        {
            get => PlayerPrefs.GetInt(BestChallengeStr, 0);
            set { PlayerPrefs.SetInt(BestChallengeStr, value); }
        }

        public static int UseSkillTimes
        {
            get => PlayerPrefs.GetInt(UseSkillTimesStr, 0);
            set { PlayerPrefs.SetInt(UseSkillTimesStr, value); }
        }


        public static int UnlockedSlots1
        {
            get => PlayerPrefs.GetInt(UnlockedSlots_1, 1);
            set { PlayerPrefs.SetInt(UnlockedSlots_1, value); }
        }

        public static int UnlockedSlots2
        {
            get => PlayerPrefs.GetInt(UnlockedSlots_2, 0);
            set { PlayerPrefs.SetInt(UnlockedSlots_2, value); }
        }

        public static int SelectedWeapon1
        {
            get => PlayerPrefs.GetInt(SelectedWeapon_1, 1);
            set { PlayerPrefs.SetInt(SelectedWeapon_1, value); }
        }

        public static int SelectedWeapon2
        {
            get => PlayerPrefs.GetInt(SelectedWeapon_2, 0);
            set { PlayerPrefs.SetInt(SelectedWeapon_2, value); }
        }

        public static int SpeicalSelectedWeapon1
        {
            get => PlayerPrefs.GetInt(Special_SelectedWeapon_1, 0);
            set { PlayerPrefs.SetInt(Special_SelectedWeapon_1, value); }
        }

        public static int SpeicalSelectedWeapon2
        {
            get => PlayerPrefs.GetInt(Special_SelectedWeapon_2, 0);
            set { PlayerPrefs.SetInt(Special_SelectedWeapon_2, value); }
        }


        public static int CurPlayerMaxLevel
        {
            get => PlayerPrefs.GetInt(PlayerLevel, 1);
            set { PlayerPrefs.SetInt(PlayerLevel, value); }
        }


        public static int CurUsingAirCraftIndex
        {
            get => PlayerPrefs.GetInt(curUsingAirCraft, 0);
            set { PlayerPrefs.SetInt(curUsingAirCraft, value); }
        }


        /// <summary>
        /// When the key is unset, each read asks RemoteSettingHandler, falling back to
        /// FormulaVariable's value, so the default can change between reads until a count is
        /// written.
        /// </summary>
        public static int SameDayGetADCraftTimes
        {
            get => PlayerPrefs.GetInt(SameDayGetAdCraftTimes,
                RemoteSettingHandler.GetRemoteSettingINT(RemoteSettingHandler.SameDayGetAdCraftTimes,
                    FormulaVariable.instance.SameDayGetAdCraftTimes_remoteSetting));
            set { PlayerPrefs.SetInt(SameDayGetAdCraftTimes, value); }
        }


        /// <summary>
        /// The history is a comma-terminated list, for example "3,7,". Splitting gives "3", "7" and
        /// "", and the empty piece is skipped. Saving 9 appends "9," to make "3,7,9,", while saving
        /// 7 returns without writing. int.Parse throws on any non-numeric piece.
        /// </summary>
        public static void SaveLevelRwdGetState(int level)
        {
            var levelNumListStr = PlayerPrefs.GetString(LevelRwdGetHistory, string.Empty);
            var levelList = new List<int>();
            var levelArray = levelNumListStr.Split(',');
            int length = levelArray.Length;
            for (int i = 0; i < length; ++i)
            {
                if (levelArray[i] == "," || levelArray[i] == string.Empty)
                {
                    continue;
                }

                levelList.Add(int.Parse(levelArray[i]));
            }

            if (levelList.Contains(level))
            {
                return;
            }
            else
            {
                var newStr = new string(levelNumListStr.Concat(level + ",").ToArray());
                PlayerPrefs.SetString(LevelRwdGetHistory, newStr);
            }
        }


        /// <summary>
        /// Parses the history the same way as SaveLevelRwdGetState; an empty history returns false
        /// without parsing. Example: "3,7," with level 7 gives true.
        /// </summary>
        public static bool IfLevelRwdGot(int level)
        {
            var levelNumListStr = PlayerPrefs.GetString(LevelRwdGetHistory, string.Empty);
            if (levelNumListStr != string.Empty)
            {
                var levelList = new List<int>();
                var levelArray = levelNumListStr.Split(',');
                int length = levelArray.Length;
                for (int i = 0; i < length; ++i)
                {
                    if (levelArray[i] == "," || levelArray[i] == string.Empty)
                    {
                        continue;
                    }

                    levelList.Add(int.Parse(levelArray[i]));
                }

                return levelList.Contains(level);
            }

            return false;
        }
    }
    #endregion

    #region

    /// <summary>
    /// Both percentages read 0 when unset, because GetFloat is called without a default.
    /// </summary>
    public struct StoreFish
    {
        public static float CurOffLineEarningPercentage
        {
            get => PlayerPrefs.GetFloat(OFFLINE_EARNING_PERCENTAGE);
            set { PlayerPrefs.SetFloat(OFFLINE_EARNING_PERCENTAGE, value); }
        }

        public static float CurDiscountPercentage
        {
            get => PlayerPrefs.GetFloat(DISCOUNT_PERCENTAGE);
            set { PlayerPrefs.SetFloat(DISCOUNT_PERCENTAGE, value); }
        }
    }
    #endregion

    #region

    private const string INCREASED_PERCENTAGE = "INCREASED_PERCENTAGE";
    private const string DISCOUNT_PERCENTAGE = "DISCOUNT_PERCENTAGE";
    public const int OnlineDropIntervalTime = 60;
    public const int GiveCraftTimeInterval = 15;

    public const int FiveTimesEarningInterval = 60;
    public const int GiveCraftLevelThreshold = 3;
    public const int AirCraftAmount = 12;


    private const string CurrentEXP = "CURRENTEXP";

    private static string ControlStr = "ControlStr";
    private static string BestChallengeStr = "BestChallengeStr";
    private static string UseSkillTimesStr = "UseSkillTimesStr";

    private const string SelectedWeapon_1 = "SelectedWeapon_1";
    private const string SelectedWeapon_2 = "SelectedWeapon_2";
    private const string Special_SelectedWeapon_1 = "Special_SelectedWeapon_1";
    private const string Special_SelectedWeapon_2 = "Special_SelectedWeapon_2";
    private const string UnlockedSlots_1 = "UnlockedSlots_1";
    private const string UnlockedSlots_2 = "UnlockedSlots_2";

    private const string LAST_TIME_EXIT_MAINMENU = "LAST_TIME_EXIT_MAINMENU";

    private const string HAS_UNLOCKED_AIRCRAFT = "HAS_UNLOCKED_AIRCRAFT";
    private const string Coin = "COIN";
    private const string Gem = "GEM";
    private const string LanguageStr = "LanguageStr";
    private const string PlayerLevel = "PLAYER_LEVEL";

    private const string offLineTimeStamp = "OFF_LINE_TIME_STAMP";

    private const string curUsingAirCraft = "CUR_USING_AIRCRAFT";
    private const string CurrentPlayingLevel = "CURRENT_PLAYING_LEVEL";
    private const string SameDayGetAdCraftTimes = "SAME_DAY_GET_AD_CRAFT_TIMES";
    private const string Exit_Game_Time_Stamp = "EXIT_GAME_TIME_STAMP";
    private const string ACCELERATE_TIMESPAN = "ACCELERATE_TIMESPAN";

    private const string EARN_SPEED = "EARN_SPEED";
    private const string EARN_MULTIPLE = "EARN_MULTIPLE";
    private const string GET_ACCELERATE_TIME = "GET_ACCELERATE_TIME";
    private const string INCREASE_FISHS_ELLTIMES = "INCREASE_FISHS_ELLTIMES";
    private const string DISCOUNT_FISHSELL_TIMES = "DISCOUNT_FISHSELL_TIMES";
    private const string onlineGameTimeStamp = "ONLINE_GAME_TIMESTAMP";
    private const string GAMEVOLUME = "GAMEVOLUME";
    private const string EffectVOLUME = "EffectVOLUME";

    /// <summary>
    /// Both volumes are ints that default to 1 when unset.
    /// </summary>
    public static int GameVolume
    {
        get => PlayerPrefs.GetInt(GAMEVOLUME, 1);
        set { PlayerPrefs.SetInt(GAMEVOLUME, value); }
    }

    public static int EffectVolume
    {
        get => PlayerPrefs.GetInt(EffectVOLUME, 1);
        set { PlayerPrefs.SetInt(EffectVOLUME, value); }
    }

    public static string PrivilegeItemBuyTimes
    {
        get => PlayerPrefs.GetString(PRIVILEGE_ITEM_BUYTIMES, string.Empty);
        set { PlayerPrefs.SetString(PRIVILEGE_ITEM_BUYTIMES, value); }
    }

    private const string CLICK_ACCELERATE = "CLICK_ACCELERATE";
    private static string CLICK_FREEAD_ACCELERATE = "CLICK_FREEAD_ACCELERATE";
    private const string CLICK_GAME = "CLICK_GAME";

    public static int ClickAccelerate
    {
        get => PlayerPrefs.GetInt(CLICK_ACCELERATE, 0);
        set { PlayerPrefs.SetInt(CLICK_ACCELERATE, value); }
    }

    public static int ClickFreeAdAccelerate
    {
        get => PlayerPrefs.GetInt(CLICK_FREEAD_ACCELERATE, 0);
        set { PlayerPrefs.SetInt(CLICK_FREEAD_ACCELERATE, value); }
    }


    private const string OFFLINE_EARNING_PERCENTAGE = "OFFLINE_EARNING_PERCENTAGE";
    private const string OnLineDropTimes = "ONLINE_DROP_TIMES";
    private const string LAST_TIME_QUIT_GAME = "LAST_TIME_QUIT_GAME";
    private const string FREE_AD_CRAFT_COUNT = "FREE_AD_CRAFT_COUNT";
    private const string First_Enter_Game = "FIRST_ENTER_GAME";

    public static int FreeAdLvUpLimit
    {
        get => PlayerPrefs.GetInt(FREE_AD_CRAFT_COUNT, 0);
        set { PlayerPrefs.SetInt(FREE_AD_CRAFT_COUNT, value); }
    }

    public static int ClickStartGame
    {
        get => PlayerPrefs.GetInt(CLICK_GAME, 0);
        set { PlayerPrefs.SetInt(CLICK_GAME, value); }
    }

    #endregion

    /// <summary>
    /// With nothing stored, each read returns the current real time from TimeValidator, formatted
    /// in the invariant culture, so the value keeps moving until the setter stores one.
    /// </summary>
    public static string GetOnlineDropTimeStamp
    {
        get =>
            PlayerPrefs.GetString(Online_Drop_TimeStamp,
                TimeValidator.Instance.GetRealTime().ToString(CultureInfo.InvariantCulture));
        set { PlayerPrefs.SetString(Online_Drop_TimeStamp, value); }
    }

    public static int StoreHasAdCraft
    {
        get => PlayerPrefs.GetInt(storeHasAdCraft, 0);
        set { PlayerPrefs.SetInt(storeHasAdCraft, value); }
    }

    private static readonly string rewardDropAmount = "REWARD_DROP_AMOUNT";

    /// <summary>
    /// Reads 0 when unset, because GetInt is called without a default.
    /// </summary>
    public static int BreakRecordsRewardDropAmount
    {
        get => PlayerPrefs.GetInt(rewardDropAmount);
        set { PlayerPrefs.SetInt(rewardDropAmount, value); }
    }

    public static int BreakRecordsRwdLv
    {
        get => PlayerPrefs.GetInt("BreakRecordsRwdLv");
        set { PlayerPrefs.SetInt("BreakRecordsRwdLv", value); }
    }

    
    public static int SameDayAd2CoinsTimes
    {
        get => PlayerPrefs.GetInt("SAME_AD_2_COINS_TIMES", 0);
        set { PlayerPrefs.SetInt("SAME_AD_2_COINS_TIMES", value); }
    }
    
    public static int SameDayAd2GemTimes
    {
        get => PlayerPrefs.GetInt("SAME_AD_2_GEM_TIMES", 0);
        set { PlayerPrefs.SetInt("SAME_AD_2_GEM_TIMES", value); }
    }

    public static void StopDirectlyLoadLv1()
    {
        PlayerPrefs.SetInt(First_Enter_Game, 1);
    }

    /// <summary>
    /// True until StopDirectlyLoadLv1 stores 1 under the same key; nothing in this class clears the
    /// key again.
    /// </summary>
    public static bool DirectlyLoadLv1
    {
        get => PlayerPrefs.GetInt(First_Enter_Game, 0) == 0;
    }

    /// <summary>
    /// The default follows the same pattern as SameDayGetADCraftTimes: remote setting first, then
    /// the FormulaVariable value, until a count is stored.
    /// </summary>
    public static int SameDayAdRWdBoxDropTimes
    {
        get => PlayerPrefs.GetInt("SAME_DAY_ADRWDBOX_DROPTIMES",
            RemoteSettingHandler.GetRemoteSettingINT(RemoteSettingHandler.SameDayAdBoxDropTimes,
                FormulaVariable.instance.SameDayAdRWdBoxDropTimes));

        set { PlayerPrefs.SetInt("SAME_DAY_ADRWDBOX_DROPTIMES", value); }
    }

    /// <summary>
    /// Delegates to the PropSystem singleton, so these flags share PropSystem's keys and are the
    /// same stored values.
    /// </summary>
    public static bool IfUsedPowerup(int id)
    {
        return PropSystem.Instacne.IfUsedProp(id);
    }

    public static void SaveUsedPowerup(int id)
    {
        PropSystem.Instacne.SetUsed(id);
    }
}
