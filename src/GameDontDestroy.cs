/*
 * Persistent object that keeps one instance across scenes and starts the game's services and SDKs
 * in a fixed order. It performs the once-per-launch new-day reset of daily limits and picks
 * today's special challenge levels from a saved seed. Its lifecycle handlers store the leave time
 * whenever the app quits, loses focus or pauses. It also saves the merge grid on focus loss and
 * reconnects the Tenjin client on resume.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameDontDestroy : MonoBehaviour
{
    private const string Tag = "OfflineAward::";

    public static GameDontDestroy instance;
    public bool ShowFakeAD = false;
    public bool SyncTime = false;
    public GameMode CurrentMode;
    private const string myAppID = "YOUR_BUGLY_APP_ID";

    private const string myAppID_android = "YOUR_BUGLY_APP_ID";
    private const string ApiKey = "YOUR_TENJIN_API_KEY";
    public int PartnerIndex = 1;

    public List<int> SpecialLevelsIndex;

    private void Awake()
    {
        // A live persistent copy is kept; else FindObjectOfType may return this object or another
        // copy. Any other copy is destroyed immediately, leaving one instance across scenes.
        instance = instance != null ? instance : FindObjectOfType(typeof(GameDontDestroy)) as GameDontDestroy;

        if (instance == null)
        {
            instance = this;
            // DontDestroyOnLoad on a component keeps its GameObject alive across scene loads.
            DontDestroyOnLoad(this);
        }
        else
        {
            if (instance != this)
            {
                // The duplicate's whole GameObject is removed at once, so its Start never runs.
                DestroyImmediate(this.gameObject);
            }
            else
            {
                DontDestroyOnLoad(this);
            }
        }
    }

    private void Start()
    {
        Mediation.Init("MediationConfiguration", null);
        GameNotify.Init();
        RemoteSettingHandler.Init();
        TimeValidator.Init();
        GameCenter.Init();
        AirCraftSet.instance.AssignAllInfo(SaveData.PlayerData.CurPlayerMaxLevel);
        // Comes after TimeValidator.Init and RemoteSettingHandler.Init, whose real time and remote
        // limits the check reads.
        CheckIfNewDay();
        SaveData.InitOwnedFishType();
        // Read after CheckIfNewDay, so on a new day the incremented seed picks a fresh set of
        // special levels.
        int seed = SaveData.CurrentSpecialLevelRandomSeed;
        int count = FormulaVariable.instance.SpecialLevelCount;
        int countRemote = RemoteSettingHandler.GetRemoteSettingINT(RemoteSettingHandler.DailySpecailAmount, FormulaVariable.instance.ChallengeDailyLvAmount);
        SpecialLevelsIndex = DailyChallenge.GetDailyLevel(seed, count, countRemote);
        
        BuglyAgent.ConfigDebugMode (false);
        BuglyAgent.InitWithAppId (myAppID);
        BuglyAgent.EnableExceptionHandler ();
        Tenjin.getInstance(ApiKey).Connect ();
		
        TalkingDataPlugin.SessionStarted ("YOUR_TALKINGDATA_APP_ID", "redpackage");
    }

    /// <summary>
    /// Only calendar dates are compared, so resets happen at most once per new date. A clock moved
    /// back triggers nothing. The timestamp is written with ToString and parsed with
    /// Convert.ToDateTime, both in the invariant culture.
    /// </summary>
    private static void CheckIfNewDay()
    {
        //仅游戏开始的时候单次调用
        if (SaveData.OnlineGameTimeStamp == string.Empty)
        {
            // On the first launch only the timestamp is stored, and no daily reset happens.
            SaveData.OnlineGameTimeStamp = TimeValidator.Instance.GetRealTime().ToString(CultureInfo.InvariantCulture);
        }
        else
        {
            if (TimeValidator.Instance.GetRealTime().Date >
                System.Convert.ToDateTime(SaveData.OnlineGameTimeStamp, CultureInfo.InvariantCulture).Date)
            {
                SaveData.OnlineGameTimeStamp = TimeValidator.Instance.GetRealTime().ToString(CultureInfo.InvariantCulture);
                // Upward counters such as SameDayAd2GemTimes go back to 0, while remaining
                // allowances are refilled from remote settings; GameTimeCounter, for one, runs its
                // timer only while SameDayGetADCraftTimes is above 0.
                SaveData.PlayerData.SameDayGetADCraftTimes =
                    RemoteSettingHandler.GetRemoteSettingINT(RemoteSettingHandler.SameDayGetAdCraftTimes,
                        FormulaVariable.instance.SameDayGetAdCraftTimes_remoteSetting);
                SaveData.FreeAdLvUpLimit = 0;
                SaveData.SameDayAd2CoinsTimes = 0;
                SaveData.SameDayAd2GemTimes = 0;
                SaveData.SameDayAdRWdBoxDropTimes = RemoteSettingHandler.GetRemoteSettingINT(
                    RemoteSettingHandler.SameDayAdBoxDropTimes, FormulaVariable.instance.SameDayAdRWdBoxDropTimes);
                // Advancing the seed changes which special levels Start picks, and the current
                // special level restarts at 0.
                SaveData.CurrentSpecialLevelRandomSeed++;
                SaveData.PlayerData.CurSpecialLevel = 0;
                AdGetExtraWeapon.AssignWeaponForNewDay();
            }
        }
    }

    void OnApplicationQuit()
    {
        // lastTimeQuitGame is counted only when quitting from the scene named UITestScene.
        if (SceneManager.GetActiveScene().name == "UITestScene") SaveData.lastTimeQuitGame++;
        // The same leave timestamp is written on quit, focus loss and pause, so whichever fires
        // last wins.
        SaveData.ExitMergeSceneTimeStamp = TimeValidator.Instance.GetRealTime().ToString(CultureInfo.InvariantCulture);
        Debug.Log("OfflineAward::quit Game" + SaveData.ExitMergeSceneTimeStamp);
    }

    void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus == false)
        {
            SaveData.ExitMergeSceneTimeStamp = TimeValidator.Instance.GetRealTime().ToString(CultureInfo.InvariantCulture);
            Debug.Log("OfflineAward::lost focus" + SaveData.ExitMergeSceneTimeStamp);
            // Grids are saved on focus loss only, and the null-conditional skips the save when no
            // GridManager instance exists.
            MergeAirCraft.GridManager.Instance?.SaveGrids();
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus == true)
        {
            SaveData.ExitMergeSceneTimeStamp = TimeValidator.Instance.GetRealTime().ToString(CultureInfo.InvariantCulture);
            Debug.Log("OfflineAward::pause Game" + SaveData.ExitMergeSceneTimeStamp);
        }

        else
        {
            // On resume the timestamp is left as it is, and only the Tenjin connection is renewed.
            Tenjin.getInstance(ApiKey).Connect();
        }
    }

    private void Update()
    {
    }
}
