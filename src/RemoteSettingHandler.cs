/*
 * Wraps Unity RemoteSettings. Init creates one persistent GameObject with this component, and its
 * Start subscribes to RemoteSettings.Updated. Each update starts a coroutine that waits one frame
 * and then raises the static OnRemoteSettingsUpdated event. The static string fields are the keys
 * for the typed getters, which are static, work without the GameObject, and return the given
 * default when a key is absent.
 */
using System.Collections;
using UnityEngine;

public class RemoteSettingHandler : MonoBehaviour
{
    public delegate void OnUpdated();
    public static event OnUpdated OnRemoteSettingsUpdated;
    private const string ObJ_NAME = "REMOTESETTINGS_UNDESTROY_GAMEOBJECT";

    /// <summary>
    /// These keys are passed to the getters below; for example, Mediation passes
    /// InterstitialADInterval to GetRemoteSettingINT. They are static and not readonly, so
    /// assigning one elsewhere changes which key is read.
    /// </summary>
    public static string DailyDropInterval = "DAILY_DROP_INTERVAL";
    public static string DailyCraftInterval = "DAILY_CRAFT_INTERVAL";
    public static string OfflineRwdMaxLength = "OFF_LINE_RWD_MAX_LENGTH";
    public static string UnLockNewCraftRwdTimeLength = "UNLOCK_NEWCRAFT_RWD_TIMELENGTH";
    public static string InterstitialADInterval = "INTERSTITIAL_AD_INTERVAL";
    public static string GemUnlockNewCraftAdd = "GEM_UNLOCK_NEW_CRAFT_ADD";
    public static string Turn2AdCraft = "TURN2_AD_CRAFT";
    public static string SameDayGetAdCraftTimes = "SameDay_GetAdCraftTimes";
    public static string SameDayFreeLvUpTimes = "SameDay_FreeLvUpTimes";
    public static string SameDayAdBoxDropTimes = "SameDay_AdBoxDropTimes";
    public static string InGameCoinMultiplier = "InGameCoinMultiplier";
    public static string UNLOCK_FOR_CHALLENGE = "UNLOCK_FOR_CHALLENGE";
    public static string Popup_Partner = "SHOW_POPUP_PARTNER_LV";
    internal static string AutoShowDialInterval = "AUTO_SHOWDIAL_INTERVAL";
    internal static string AutoShowSpeedUpInterval = "AUTO_SHOWSPEEDUP_INTERVAL";
    internal static string AutoShowPartnerInterval = "AUTO_SHOW_PARTNER_INTERVAL";
    internal static string DialRecover = "DIAL_RECOVER_INTERVAL";
    internal static string ClickOnlyBoxSpawnInterval = "CLICK_ONLY_BOX_SPAWN_INTERVAL";
    internal static string SpecialLevelGemRwd = "Special_Level_Gem_Rwd";
    internal static string DailySpecailAmount = "Daily_Specail_Amount";
    internal static string HbInterval = "HB_Drop_Interval";
    internal static string XianShiHBInterval = "XianShi_HB_Interval";
    
    public const string DEBUG_INFO = "DEBUG_INFO";

    public static void Init()
    {
        CreateDelegateObj();
    }

    /// <summary>
    /// Like Mediation's creator, a second call finds the existing component and throws, so Init
    /// must run only once.
    /// </summary>
    static void CreateDelegateObj()
    {
        if(FindObjectOfType<RemoteSettingHandler>()==null)
        {
            GameObject obj = new GameObject(ObJ_NAME);
            obj.AddComponent<RemoteSettingHandler>();
            DontDestroyOnLoad(obj);
        }
        else
        {
            throw new System.Exception("Already have RemoteSettings Gameobject");
        }
    }

    void Awake()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
        // This also keeps an instance that was placed directly in a scene, not only the one
        // created by CreateDelegateObj.
        DontDestroyOnLoad(gameObject);
        RemoteSettings.Updated += HandleRemoteSettings;
    }

    void HandleRemoteSettings()
    {
        StartCoroutine(ExcuteUpdate());
    }

    IEnumerator ExcuteUpdate()
    {
        // Waiting one frame means OnRemoteSettingsUpdated listeners run from the coroutine on the
        // next frame, not inside the RemoteSettings.Updated callback.
        yield return null;
        if(OnRemoteSettingsUpdated!=null)
        {
            OnRemoteSettingsUpdated();
        }
    }

    /// <summary>
    /// RemoteSettings returns defult when the key is not present, which is how the fallback values
    /// for each key take effect.
    /// </summary>
    public static int GetRemoteSettingINT(string key, int defult)
    {
        return RemoteSettings.GetInt(key, defult);
    }
    public static float GetRemoteSettingFLOAT(string key, float defult)
    {
        return RemoteSettings.GetFloat(key, defult);
    }
    public static string GetRemoteSettingSTRING(string key, string defult)
    {
        return RemoteSettings.GetString(key, defult);
    }
    public static bool GetRemoteSettingBOOL(string key, bool defult)
    {
        return RemoteSettings.GetBool(key, defult);
    }
}
