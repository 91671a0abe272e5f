/*
 * A static front end for ads. Init loads a MediationConfiguration from Resources and creates one
 * persistent GameObject carrying this component, whose instance methods handle ad callbacks. The
 * Show methods send analytics events, store the current real time in SaveData.WatchedAdTimeStamp
 * and keep the caller's callbacks in static delegates and events. When
 * GameDontDestroy.instance.ShowFakeAD is set, they hand the callback to PseduoAd instead. Several
 * handlers clear a delegate after invoking it, so that callback fires once per show.
 * IfShowInterstial reads back the stored time to space interstitials by a remotely configured
 * interval.
 */
using System;
using System.Reflection;
using System.Globalization;
using UnityEngine;

public class Mediation : Singleton<Mediation>
{
    public static int RewardVideoCount = 0;
    /// <summary>
    /// Starts as a fresh instance with default field values, so code that reads config before Init
    /// does not hit null; GetProjectConfig replaces it with the loaded asset.
    /// </summary>
    public static MediationConfiguration config = ScriptableObject.CreateInstance<MediationConfiguration>();
    private static AndroidJavaClass unityPlayer = null;
    private static AndroidJavaClass adUnityWrapper = null;
    public static System.Action<bool> onSdkInit = null;
    public static System.Action onInterstitialLoaded = null;
    public static System.Action onInterstitialLoadFailed = null;
    public static System.Action onInterstitialPresented = null;
    public static System.Action onInterstitialClosed = null;
    public static System.Action onInterstitialClicked = null;
    public static System.Action onInterstitialClickClosed = null;
    public static System.Action onRewardVideoLoaded = null;
    public static System.Action onRewardVideoLoadFailed = null;
    public static System.Action onRewardVideoPresented = null;
    public static System.Action onRewardVideoSkipped = null;
    public static System.Action onRewardVideoFinished = null;
    public static System.Action onSplashAdClicked = null;
    public static System.Action onSplashAdClosed = null;
    public static System.Action onSplashPresented = null;
    public static System.Action onSplashPresentFailed = null;
    public static System.Action onBannerLoaded = null;
    public static System.Action onBannerPresented = null;
    public static System.Action onNativeAdLoaded = null;
    public static System.Action onNativeAdClicked = null;

    private const string ObJ_NAME = "MEDIATION_UNDESTROY_GAMEOBJECT";
    private const string Tag = "interstitial::";

    /// <summary>
    /// ShowRewardVideo assigns this event, which replaces any earlier subscriber, while the
    /// interstitial event below is added to with +=.
    /// </summary>
    public static event RewardVideoComplete onCompleteEvent = null;
    /// <summary>
    /// Interstitial callbacks pile up on this event across ShowInterstitial calls until a dismiss
    /// or non-rewarded handler invokes them all and clears them.
    /// </summary>
    public static event RewardVideoComplete onInterstitialCompleteEvent = null;

    /// <summary>
    /// Creates the Java class handle lazily on first use and returns the cached handle afterwards;
    /// getUnityPlayer below follows the same pattern.
    /// </summary>
    static AndroidJavaClass getADUnityWrapper()
    {
        if (adUnityWrapper == null) adUnityWrapper = new AndroidJavaClass("com.easy.ad.AdUnityWrapper");
        return adUnityWrapper;
    }

    static AndroidJavaClass getUnityPlayer()
    {
        if (unityPlayer == null) unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        return unityPlayer;
    }

    static AndroidJavaObject getCurrentActivity()
    {
        return getUnityPlayer().GetStatic<AndroidJavaObject>("currentActivity");
    }

    #region mono
    void Awake()
    {
    }

    void Start()
    {
    }

    void OnEnable()
    {
        SetupDelegates();
    }

    void Update()
    {
    }

    void OnDisable()
    {
        RemoveDelegates();
    }
    #endregion

    #region delegates from sdk

    #region General
    //必须在使用之前调用，callback：初始化结果回调
    public static void Init(string assetpath, System.Action<bool> callback)
    {
        // The callback is added with +=, so every callback passed to Init stays subscribed and is
        // told about every later init result.
        if (callback != null)
        {
            onSdkInit += callback;
        }

        // If the config asset is missing, GetProjectConfig throws before the GameObject is
        // created, but the callback is already subscribed.
        GetProjectConfig(assetpath);
        CreateDelegateObj();
    }

    /// <summary>
    /// onSdkInit is not cleared here, so the same subscribers can be invoked again by a later
    /// success or failure.
    /// </summary>
    public void OnSdkInitSucceed()
    {
        if (onSdkInit != null)
        {
            onSdkInit(true);
        }
    }

    public void OnSdkInitFailed()
    {
        if (onSdkInit != null)
        {
            onSdkInit(false);
        }
    }
    #endregion

    #region 插屏广告
    public static void InitInterstitial()
    {
    }
    #endregion

    #region 视频广告
    public static void InitRewardVideo()
    {
    }
    #endregion

    #region 原生广告
    public static void InitNativeAd()
    {
    }
    #endregion

    #region Banner
    public void InitBanner()
    {
    }
    #endregion

    #endregion

    #region unity 调用sdk
    public static void LoadInterstitial(string slotID)
    {
        Debug.Log("loading interstitial ad; slot Id==" + slotID);

        GetMethodInfo();
    }

    public static bool IsInterstitialVisible(string slotID)
    {
        GetMethodInfo();

        if (GameDontDestroy.instance.ShowFakeAD)
        {
            return true;
        }

        return true;
    }

    //Splash
    public static void ShowSplash()
    {
        GetMethodInfo();
    }

    public static void ShowInterstitial(string slotID, RewardVideoComplete onInterstitialCompleted = null, System.Action showCallback = null)
    {
        EventPush.PushEvent("ShowInterstitial");
        EventPush.PushEventAdjust("n15tib");
        // The time is written with the invariant culture so that IfShowInterstial can parse it
        // back with the same culture.
        SaveData.WatchedAdTimeStamp = TimeValidator.Instance.GetRealTime().ToString(CultureInfo.InvariantCulture);
        GetMethodInfo();

        if (onInterstitialCompleted != null)
        {
            // With += the callback joins any that are still pending; it runs, along with the
            // others, when a dismiss (true) or non-rewarded (false) handler fires.
            onInterstitialCompleteEvent += onInterstitialCompleted;
        }
        if (showCallback != null)
        {
            // The show callback replaces the earlier one instead of being added to it.
            onInterstitialPresented = showCallback;
        }

        // In fake-ad mode, the same completion callback also goes to PseduoAd, which reports
        // completion itself.
        if (GameDontDestroy.instance.ShowFakeAD)
        {
            Singleton<PseduoAd>.Instance.PlayAd(PseduoAd.AdType.Interstitial, onInterstitialCompleted);
            return;
        }

    }

    //Banner
    public static void ShowBanner()
    {
        GetMethodInfo();
    }

    public static void HideBanner()
    {
        GetMethodInfo();
    }

    //Reward Video
    public static void LoadRewardVideo()
    {
        GetMethodInfo();
    }

    public static bool IsRewardVideoVisible()
    {
        GetMethodInfo();
        if (GameDontDestroy.instance.ShowFakeAD)
        {
            return true;
        }

        return true;
    }

    public static void ShowRewardVideo(RewardVideoComplete videoCompleted, System.Action videoShown = null)
    {
        EventPush.PushEvent("AD_PlayRewardVideo_Start");
        EventPush.PushEventAdjust("upadu3");
        SaveData.WatchedAdTimeStamp = TimeValidator.Instance.GetRealTime().ToString(CultureInfo.InvariantCulture);
        GetMethodInfo();

        if (videoCompleted != null)
        {
            // A null videoCompleted leaves the previous reward callback in place; a non-null one
            // replaces it.
            onCompleteEvent = videoCompleted;
        }

        if (videoShown != null)
        {
            onRewardVideoPresented = videoShown;
        }

        // The fake-ad path returns early, so XSSdkCallback is only called in real-ad mode.
        if (GameDontDestroy.instance.ShowFakeAD)
        {
            Singleton<PseduoAd>.Instance.PlayAd(PseduoAd.AdType.RewardAd, videoCompleted);
            return;
        }

        // The completion callback goes both to XSSdkCallback and, through onCompleteEvent above,
        // to the reward handlers of this class.
        XSSdkCallback.Instance.showRewardAd("otherAD", videoCompleted);
    }
    #endregion

    #region private
    static void CreateDelegateObj()
    {
        // A second call finds the existing instance and throws, so Init can succeed only once per
        // run.
        if (FindObjectOfType<Mediation>() == null)
        {
            GameObject obj = new GameObject(ObJ_NAME);
            obj.AddComponent<Mediation>();
            // Keeping the object across scene loads means the handler methods stay available after
            // a scene change.
            DontDestroyOnLoad(obj);
        }
        else
        {
            throw new Exception("Already have Mediation Gameobject");
        }
    }

    private void SetupDelegates()
    {
    }

    private void RemoveDelegates()
    {
    }

    #region delegates from sdk
    /// <summary>
    /// Unlike most handlers here, load success does not clear its delegate, so listeners stay
    /// subscribed for later loads.
    /// </summary>
    private void interstitialLoadSuccess(string slotID)
    {
        GetMethodInfo();
        if (onInterstitialLoaded != null)
        {
            onInterstitialLoaded();
        }
    }

    private void interstitialADClick(string slotID)
    {
        GetMethodInfo();
        // InvokeDelegate runs every subscriber and then unsubscribes them all, so click,
        // load-failed and presented callbacks each fire once.
        InvokeDelegate(ref onInterstitialClicked);
    }

    private void interstitialLoadFailed(string slotID, string reason)
    {
        GetMethodInfo();
        InvokeDelegate(ref onInterstitialLoadFailed);
    }

    private void interstitialADPresent(string slotID)
    {
        GetMethodInfo();
        InvokeDelegate(ref onInterstitialPresented);
    }

    /// <summary>
    /// A non-rewarded interstitial reports false and a dismissed one reports true; both then empty
    /// the event.
    /// </summary>
    private void interstitialADNonRewarded(string slotID)
    {
        GetMethodInfo();
        if (onInterstitialCompleteEvent != null)
        {
            onInterstitialCompleteEvent(false);
        }
        clear_event(ref onInterstitialCompleteEvent);
    }

    private void interstitialADDismiss(string slotID)
    {
        GetMethodInfo();
        if (onInterstitialCompleteEvent != null)
        {
            onInterstitialCompleteEvent(true);
        }
        clear_event(ref onInterstitialCompleteEvent);
    }

    private void splashADClick(string slotID)
    {
        GetMethodInfo();
        if (onSplashAdClicked != null)
        {
            onSplashAdClicked();
            // Delegate.RemoveAll with the list as both arguments removes each of its entries,
            // which leaves the field null.
            onSplashAdClicked = (Action)Delegate.RemoveAll(onSplashAdClicked, onSplashAdClicked);
        }
    }

    private void splashDismiss(string slotID)
    {
        GetMethodInfo();
        if (onSplashAdClosed != null)
        {
            onSplashAdClosed();
        }
    }

    private void splashPresentFail(string slotID, string reason)
    {
        GetMethodInfo();
        if (onSplashPresentFailed != null)
        {
            onSplashPresentFailed();
        }
    }

    private void splashPresentSuccess(string slotID)
    {
        GetMethodInfo();
    }

    /// <summary>
    /// The success analytics event is sent only when a reward callback was registered.
    /// </summary>
    private void rewardVideoPresentComplete()
    {
        GetMethodInfo();
        if (onCompleteEvent != null)
        {
            onCompleteEvent(true);
            EventPush.PushEvent("AD_PlayRewardVideo_Success");
        }
        clear_event(ref onCompleteEvent);
    }

    private void rewardVideoADPresentFail(string reason)
    {
        GetMethodInfo();

        if (onCompleteEvent != null)
        {
            onCompleteEvent(false);
        }
        clear_event(ref onCompleteEvent);
    }

    private void rewardVideoADPresentSkip()
    {
        GetMethodInfo();
        if (onCompleteEvent != null)
        {
            onCompleteEvent(false);
        }
    }

    private void rewardVideoADPresentSuccess()
    {
        GetMethodInfo();
        if (onRewardVideoPresented != null)
        {
            onRewardVideoPresented();
        }
    }

    private void bannerBeClicked(string slotID)
    {
        GetMethodInfo();
    }

    private void bannerLoadFailed(string slotID, string reason)
    {
        GetMethodInfo();

    }

    private void bannerLoadComplete(string slotID)
    {
        GetMethodInfo();
    }

    private void bannerPresentScreenDismissed(string slotID)
    {
        GetMethodInfo();
    }

    #endregion

    #endregion

    public static void GetProjectConfig(string assetPath)
    {
        config = Resources.Load<MediationConfiguration>(assetPath);

        if (config == null)
        {
            throw new System.SystemException("Failed to load project config file:" + assetPath);
        }
    }

    /// <summary>
    /// Because the parameter is ref, the caller's static field itself ends up null. For example,
    /// with subscribers A and B, both run and then both are removed. If a subscriber throws, the
    /// removal loop is not reached.
    /// </summary>
    static void InvokeDelegate(ref Action action)
    {
        if (action != null)
        {
            action();
            foreach (Delegate d in action.GetInvocationList())
            {
                action -= (d as Action);
            }
        }
    }

    static void clear_event(ref RewardVideoComplete clearEvent)
    {
        if (clearEvent != null)
        {
            foreach (Delegate d in clearEvent.GetInvocationList())
            {
                // Reflection reads each delegate's Method and its Name, only for the log line,
                // before removing that delegate from the event passed by ref.
                object method = d.GetType().GetProperty("Method").GetValue(d, null);
                string funcName = (string)method.GetType().GetProperty("Name").GetValue(method, null);

                Debug.Log("clear_event" + funcName);
                clearEvent -= d as RewardVideoComplete;
            }
        }
    }

    // Log the method that has been called for ad logging methodss
    public static string GetMethodInfo()
    {
        string msgString = Tag + "Method Called:";

        // Frame 1 is the method that called GetMethodInfo, so a call from ShowBanner logs
        // "interstitial::Method Called:Mediation->ShowBanner".
        MethodBase methodBase = new System.Diagnostics.StackTrace(true).GetFrame(1).GetMethod();

        string funcName = msgString + methodBase.DeclaringType.FullName + "->" + methodBase.Name;
        Debug.Log(funcName);

        return funcName;
    }

    public static bool RewardADIsLoaded()
    {
        return false;
    }

    public static bool IfShowInterstial()
    {
        bool ifshow = true;

        // With no stored timestamp, ifshow stays true and only the visibility check below decides.
        if (SaveData.WatchedAdTimeStamp != string.Empty)
        {
            // Parses the string written by DateTime.ToString(); both sides use the invariant
            // culture.
            TimeSpan timedifference = TimeValidator.Instance.GetRealTime() - Convert.ToDateTime(SaveData.WatchedAdTimeStamp, CultureInfo.InvariantCulture);
            // The interval in seconds comes from remote settings, falling back to
            // FormulaVariable's value when the key is absent.
            int intervalSeconds = RemoteSettingHandler.GetRemoteSettingINT(RemoteSettingHandler.InterstitialADInterval, FormulaVariable.instance.InterstitialADInterval_remoteSetting);
            // For example, with a 60-second interval, an ad 45 s ago gives false and one 90 s ago
            // gives true; exactly 60 s also gives false because the comparison is strict. A
            // timestamp that cannot be parsed makes Convert.ToDateTime throw FormatException.
            if (timedifference > new TimeSpan(0, 0, intervalSeconds))
            {
                ifshow = true;
            }
            else
            {
                ifshow = false;
            }
        }
        return ifshow && IsInterstitialVisible(config.Slot_ID_Interstitial_1);
    }
}
