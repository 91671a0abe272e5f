/*
 * Drives the main merge-scene HUD. It shows the aircraft in use with its speed and attack, the
 * earning and acceleration buff readouts, daily challenge progress, and various lock icons and tip
 * bubbles. It also routes button clicks to popups, scene graph nodes, tutorials and ads. Start is
 * a coroutine: it waits for GameLoops to start, fills the HUD and subscribes to buffer and grid
 * events, then waits for the graph controller before running the automatic popups and enabling the
 * per-frame countdown. Static counters outlive scene loads, so the automatic speed-up and dial
 * popups are spaced out across returns to this scene, while unlock popups are queued and released
 * one at a time.
 */
using DG.Tweening;
using Doozy.Engine.Nody;
using Doozy.Engine.UI;
using I2.Loc;
using MergeAirCraft;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainUI : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake to the most recent instance, so other scripts reach the HUD through it.
    /// </summary>
    public static MainUI Instance;
    [SerializeField] private UIView levelRwdView;
    [SerializeField] private Image HouseEntry;
    [SerializeField] private Text earning;
    [SerializeField] private Text accelerate;
    [SerializeField] private Text accelerateCountDown;
    [SerializeField] private Text currentUseName;
    [SerializeField] private GraphicRaycaster graphic;
    [SerializeField] private Text curSpecialLevelName;
    [SerializeField] private Text curSpecialProgress;
    [SerializeField] private GraphController gh;
    [SerializeField] private QuickBuyUI quickBuyUI;
    [SerializeField] private Text curPlayingLevel;
    [SerializeField] private GameObject aquariumLock;
    [SerializeField] private GameObject challengeLock;

    /// <summary>
    /// Pending unlock popups, filled by EnquePopUnlock and drained first in first out, one per
    /// PopOutUnlock call.
    /// </summary>
    private Queue<Action> unLockPopUps = new Queue<Action>();
    [SerializeField] Text shootSpeed;
    [SerializeField] Text attack;
    [SerializeField] FloatingTips recycleTips;
    [SerializeField] FloatingTips startGame;
    [SerializeField] FloatingTips aquarium;
    [SerializeField] FloatingTips startChallenge;
    [SerializeField] NewFishBubble newFish;

    [SerializeField] GameObject[] arrows;
    [SerializeField] GameObject leftSlotlock;
    [SerializeField] GameObject rightSlotlock;

    /// <summary>
    /// Incremented each time the normal start path heads into the game scene; static, so it
    /// survives scene reloads.
    /// </summary>
    public static int enterGameTimes = 0;
    public static bool HasOfflineUI { get; set; } = false;
    /// <summary>
    /// Incremented in OnDestroy, so it counts how many times this HUD has been torn down.
    /// </summary>
    public static int LeaveMergeScene { get; set; } = 0;

    /// <summary>
    /// True while the accelerate buffer has time left; used both for the initial and the per-frame
    /// visibility of the countdown label.
    /// </summary>
    bool IfShowCountDown()
    {
        return BufferManager.Instance.GetBuffer(BufferType.Accelerate).remainingTime > 0;
    }

    [SerializeField] WeaponConsoleUI weaponConsoleUI;
    [SerializeField] LevelRwdScrollView levelRwdScroll;

    [Serializable]
    public struct DailyBonus
    {
        public GameObject _GameObject;
        public Text value;
        public GameObject thumb;
        /// <summary>
        /// Stored in PlayerPrefs as 1 once clicked, so the flag outlives the session; the default 0
        /// means not yet clicked.
        /// </summary>
        public static bool IsClicked
        {
            get { return PlayerPrefs.GetInt("DailyBonus_Clicked", 0) == 1; }
        }
        public static void Clicked()
        {
            PlayerPrefs.SetInt("DailyBonus_Clicked", 1);
        }
    }
    [Header("每日分红")]
    [SerializeField] DailyBonus _dailyBonus;

    /// <summary>
    /// Last displayed base values that the tweens in setAttributesText count from; they stay zero
    /// until the first call.
    /// </summary>
    private float recentBaseSpeed;
    private float recentBaseAtt;
    [SerializeField] GUIStyle TestButton;

    private void Awake()
    {
        Instance = this;
        initAutoShowPopup();
    }

    /// <summary>
    /// Resets the static popup counters each time the scene loads. Example with an interval of 2:
    /// on the first load the counter becomes 2, autoPopup shows the popup and decrements to 1. The
    /// next two loads decrement to 0 and then -1. On the load after that, the counter reset here
    /// fires, so the popup shows again every third load.
    /// </summary>
    private static void initAutoShowPopup()
    {
        if (DrawLottery.autoShowed)
        {
            // At or below -1 the interval has run out. Reload it from remote settings, falling
            // back to the FormulaVariable default, and clear the flag so autoPopup may show the
            // popup again.
            if (DrawLottery.back2Main <= -1)
            {
                int _defValue = FormulaVariable.instance.AutoShowDialInterval;
                DrawLottery.back2Main = RemoteSettingHandler.GetRemoteSettingINT(RemoteSettingHandler.AutoShowDialInterval, _defValue);
                DrawLottery.autoShowed = false;
            }
        }
        else
        {
            // Not shown yet, so only the interval is reloaded; the flag stays false.
            int _defValue = FormulaVariable.instance.AutoShowDialInterval;
            DrawLottery.back2Main = RemoteSettingHandler.GetRemoteSettingINT(RemoteSettingHandler.AutoShowDialInterval, _defValue);
        }
        // Same scheme for the speed-up popup, using its own remote key and default.
        if (AccelerateUI.autoShowed)
        {
            if (AccelerateUI.back2Main <= -1)
            {
                int _defValue = FormulaVariable.instance.AutoShowSpeedUpInterval;
                AccelerateUI.back2Main = RemoteSettingHandler.GetRemoteSettingINT(RemoteSettingHandler.AutoShowSpeedUpInterval, _defValue);
                AccelerateUI.autoShowed = false;
            }
        }
        else
        {
            int _defValue = FormulaVariable.instance.AutoShowSpeedUpInterval;
            AccelerateUI.back2Main = RemoteSettingHandler.GetRemoteSettingINT(RemoteSettingHandler.AutoShowSpeedUpInterval, _defValue);
        }
    }

    IEnumerator Start()
    {
        SaveData.StopDirectlyLoadLv1();
        weaponConsoleUI.Initial();
        // The following steps read game loop state, so nothing runs until GameLoops reports it has
        // started.
        yield return new WaitUntil(() => GameLoops.Instance.isStarted);
        SetCurUsingCraftUI(SaveData.PlayerData.CurUsingAirCraftIndex);
        showLvUpArrow(false);
        SetEarnPercentage();
        // SetEarnPercentage runs once directly, then again on every buffer change through this
        // subscription.
        BufferManager.Instance.OnBufferChange += SetEarnPercentage;
        GridManager.Instance.OnGridChange += ShowRecycleTips;
        accelerateCountDown.gameObject.SetActive(IfShowCountDown());
        startGame.hide();
        recycleTips.hide();
        ShowTutMerge();
        ShowTutAccelerate();
        ShowTutStartGame();
        GridManager.Instance.OnGetHigherLevelRefershUI += CheckShowAquariumBubbleTips;
        GridManager.Instance.OnGetHigherLevelRefershUI += update_WeaponUI_LevelRwdUI;
        challengeLock.SetActive(! SaveData.UnlockChallenge());
        CheckShowAquariumBubbleTips();
        update_WeaponUI_LevelRwdUI();
        CheckShowUnlockChallenge();
        CheckShowNewFishBubble();
        // The automatic popups and the Update countdown wait until gh is initialized; startUpdate
        // opens the Update gate only after this point.
        yield return new WaitUntil(() => gh.Initialized);
        autoPopup();
        startUpdate = true;
        if (!Mediation.IsInterstitialVisible(Mediation.config.Slot_ID_Interstitial_1))
        {
            Mediation.LoadInterstitial(Mediation.config.Slot_ID_Interstitial_1);
        }
        if (SaveData.UnlockChallenge())
        {
            // Shows today's special level name and a "( done/total )" counter. For example,
            // CurSpecialLevel 2 with a daily amount of 5 gives "( 2/5 )". At or past the amount,
            // the name is replaced by the finished label.
            curSpecialLevelName.text = (string)KitController.Instance.specialLevels[DailyChallenge.PlayingSpecialLevelIndex()].levelName;
            curSpecialProgress.gameObject.SetActive(true);
            int _remoteDailyLvAmount = RemoteSettingHandler.GetRemoteSettingINT(
                RemoteSettingHandler.DailySpecailAmount,
                FormulaVariable.instance.ChallengeDailyLvAmount
                );
            curSpecialProgress.text = string.Format("( {0}/{1} )", SaveData.PlayerData.CurSpecialLevel, _remoteDailyLvAmount);
            if (SaveData.PlayerData.CurSpecialLevel >= _remoteDailyLvAmount)
            {
                curSpecialLevelName.text = LocalizationManager.GetTermTranslation("label_Finish");
            }
        }
        else
        {
            // While challenges are locked, the label shows how many levels must be passed and the
            // progress counter is hidden.
            curSpecialLevelName.text = string.Format(LocalizationManager.GetTermTranslation("tips_passNLevel2Unlock"), FormulaVariable.instance.UnlockForChallenge);
            curSpecialProgress.gameObject.SetActive(false);
        }

        // Visibility and amount come from the SDK callback; the thumb marker stays visible until
        // the bonus has been clicked once.
        _dailyBonus._GameObject.SetActive(XSSdkCallback.Instance.isBonusShow());
        _dailyBonus.value.text = XSSdkCallback.Instance.getBonusAmount();
        _dailyBonus.thumb.SetActive(!DailyBonus.IsClicked);

        initialized = true;
    }

    /// <summary>
    /// Runs at start and whenever a higher level is reached: rebuilds the level reward list and
    /// toggles the left and right weapon slot lock icons.
    /// </summary>
    private void update_WeaponUI_LevelRwdUI()
    {
        levelRwdScroll.UpdateContent();
        leftSlotlock.SetActive(!WeaponSystem.Instance.IfLeftWeaponSlotUnlocked());
        rightSlotlock.SetActive(!WeaponSystem.Instance.IfRightWeaponSlotUnlocked());
        string _tip = LocalizationManager.GetTermTranslation("tips_unlockSlot");
        string _tips1 = string.Format(_tip, 8);
        string _tips2 = string.Format(_tip, 15);
    }

    /// <summary>
    /// The offline award check always runs. Everything after it runs only from max level 5 upward,
    /// including the counter decrements. The speed-up popup is queued only when no popup is in the
    /// scene, no accelerate buffer is active, and the counter rule from initAutoShowPopup allows
    /// it.
    /// </summary>
    void autoPopup()
    {
        UpdateEarn.Instance.CheckOfflineAward();
        if (SaveData.PlayerData.CurPlayerMaxLevel < 5) return;
        SignIn.Instance.CheckOpenSignIn();
        DrawLottery.Instance.CheckOpenDial();
        if (!PopUp.HasPopupInScene())
        {
            if (!BufferManager.Instance.HasBuffer(BufferType.Accelerate))
            {
                if (AccelerateUI.autoShowed == false || AccelerateUI.back2Main <= -1 )
                {
                    PopUp.PopOutInQueue(PopUp.AccelerateIncome);
                    AccelerateUI.autoShowed = true;
                }
            }
        }
        // Counters tick down only after their popup has been shown; initAutoShowPopup resets them
        // once they reach -1.
        if (AccelerateUI.autoShowed) AccelerateUI.back2Main--;
        if (DrawLottery.autoShowed) DrawLottery.back2Main--;
    }

    static void ShowTutMerge()
    {
        if (!Tutorials.IsPassed(Tutorials.tutorial_merge))
        {
            Tutorials.Instance.Show(Tutorials.tutorial_merge);
        }
    }

    /// <summary>
    /// The start-game hint appears only if its tutorial is unpassed, the player has reached the
    /// ShowStartGame level, and start has never been clicked.
    /// </summary>
    public void ShowTutStartGame()
    {
        if (Tutorials.IsPassed(Tutorials.tutorial_startgame) == false
            && SaveData.PlayerData.CurPlayerMaxLevel >= FormulaVariable.instance.ShowStartGame
            && SaveData.ClickStartGame == 0)
        {
            startGame.Show();
        }
    }

    /// <summary>
    /// Shown only to players who have never clicked accelerate and whose lastTimeQuitGame is still
    /// 0, besides the level and tutorial checks.
    /// </summary>
    public static void ShowTutAccelerate()
    {
        // tut accelerate
        if (!Tutorials.IsPassed(Tutorials.tutorial_speedup)
            && SaveData.PlayerData.CurPlayerMaxLevel >= FormulaVariable.instance.ShowSpeedUpTut
            && SaveData.ClickAccelerate == 0
            && SaveData.lastTimeQuitGame == 0)
        {
            Tutorials.Instance.Show(Tutorials.tutorial_speedup);
        }
    }

    /// <summary>
    /// Updates the icon and the localized name with a coloured level tag such as "Lv.3", saves the
    /// index as the one in use, restarts the attribute tweens and shows the level-up arrows.
    /// </summary>
    public void SetCurUsingCraftUI(int index)
    {
        HouseEntry.sprite = AirCraftSet.instance.data[index].Icon;
        string _name = LocalizationManager.GetTermTranslation(AirCraftSet.instance.data[index].Name);
        currentUseName.text = string.Format(_name + "  <color=#FFA874>Lv.{0}</color>", AirCraftSet.instance.data[index].Level);
        SaveData.PlayerData.CurUsingAirCraftIndex = index;
        setAttributesText();
        showLvUpArrow(true);
    }

    void setAttributesText()
    {
        var _tweenTime = 2f;
        int _curAirIndex = SaveData.PlayerData.CurUsingAirCraftIndex;
        int _level = AirCraftSet.instance.data[_curAirIndex].Level;
        // Level 1 gives 150 speed and 100 attack; level 3 gives (15 + 4) * 10 = 190 speed and (1 +
        // 0.2) * 100 = 120 attack.
        int _baseSpeed = (15 + (_level - 1) * 2) * 10;
        float _baseAttack = (1f + (_level - 1) * 0.1f) * 100;

        // On the first call nothing has been shown yet, so the tween starts at its target instead
        // of counting up from zero.
        if (recentBaseSpeed <= 0) recentBaseSpeed = _baseSpeed;
        if (recentBaseAtt <= 0) recentBaseAtt = _baseAttack;

        var _fishSet = BenefitFishSet.instance;
        // Fish bonuses scale the base values: a valueTotal of 0.2 at base speed 190 adds 38.
        var _bufferSpeed = _fishSet.GetFish(FishType.AddSpeed).valueTotal * _baseSpeed;
        var _bufferAtt = _fishSet.GetFish(FishType.AddAtk).valueTotal * _baseAttack;

        // With a bonus, the label gets a yellow "+bonus" suffix; without one, only the rounded
        // base shows. Each tween counts from the last shown value to the new base over two
        // seconds, and OnComplete snaps the field to the exact target.
        if (_bufferSpeed > 0)
        {
            DOTween.To(() => recentBaseSpeed, x => recentBaseSpeed = x, Mathf.Clamp(_baseSpeed * 1f, 0, Mathf.Infinity), _tweenTime)
                .OnUpdate(() => shootSpeed.text = string.Format("{0}<color=yellow><size=25>+{1}</size></color>", Mathf.RoundToInt(recentBaseSpeed), _bufferSpeed))
                .OnComplete(() => recentBaseSpeed = _baseSpeed);
        }
        else
        {
            DOTween.To(() => recentBaseSpeed, x => recentBaseSpeed = x, Mathf.Clamp(_baseSpeed * 1f, 0, Mathf.Infinity), _tweenTime)
                .OnUpdate(() => shootSpeed.text = string.Format("{0}", Mathf.RoundToInt(recentBaseSpeed), _bufferSpeed))
                .OnComplete(() => recentBaseSpeed = _baseSpeed);
        }

        if (_bufferAtt > 0)
        {
            DOTween.To(() => recentBaseAtt, x => recentBaseAtt = x, Mathf.Clamp(_baseAttack * 1f, 0, Mathf.Infinity), _tweenTime)
                .OnUpdate(() => attack.text = string.Format("{0}<color=yellow><size=25>+{1}</size></color>", Mathf.RoundToInt(recentBaseAtt), _bufferAtt))
                .OnComplete(() => recentBaseAtt = _baseAttack);
        }
        else
        {
            DOTween.To(() => recentBaseAtt, x => recentBaseAtt = x, Mathf.Clamp(_baseAttack * 1f, 0, Mathf.Infinity), _tweenTime)
                .OnUpdate(() => attack.text = string.Format("{0}", Mathf.RoundToInt(recentBaseAtt), _bufferAtt))
                .OnComplete(() => recentBaseAtt = _baseAttack);
        }
    }

    void showLvUpArrow(bool active)
    {
        foreach (GameObject _arrow in arrows)
        {
            _arrow.SetActive(active);
        }
    }

    /// <summary>
    /// 使用梦幻之邀时
    /// 刷新攻速攻击力数值
    /// </summary>
    internal void RefreshAttributeUI()
    {
        setAttributesText();
    }

    private bool startUpdate = false;
    private bool initialized = false;
    void Update()
    {
        // Update stays idle until Start has passed its last wait.
        if (startUpdate == false) return;
        TimeSpan _timeSpan = TimeSpan.FromSeconds(BufferManager.Instance.GetBuffer(BufferType.Accelerate).remainingTime);
        // The remaining accelerate seconds are shown as hours, minutes and seconds; for example,
        // 3725 seconds reads 01:02:05.
        string _time = _timeSpan.ToString(@"hh\:mm\:ss");
        accelerateCountDown.gameObject.SetActive(IfShowCountDown());
        accelerateCountDown.text = _time;
    }


    /// <summary>
    /// Both readouts are 100 times one plus the buffer values. A persistent buffer of 0.5 plus a
    /// double-times buffer of 1 shows 250 for earning, and an accelerate value of 1 shows 200. The
    /// numbers go into localized format templates.
    /// </summary>
    public void SetEarnPercentage()
    {
        BufferManager mgr = BufferManager.Instance;
        float _earnBufferValue = mgr.GetBuffer(BufferType.Persistent).value + mgr.GetBuffer(BufferType.DoubleTimes).value;
        float _accelerateBffValue = mgr.GetBuffer(BufferType.Accelerate).value;
        float _earnValue = 100 * (1 + _earnBufferValue);
        earning.text = string.Format(LocalizationManager.GetTermTranslation("buff_shouyisudu"), _earnValue);
        accelerate.text = string.Format(LocalizationManager.GetTermTranslation("buff_jiasu"), (1 + _accelerateBffValue) * 100);
    }

    public void OnClickLevelRwd()
    {
        // The first click completes the button tutorial, then the view opens and its own tutorial
        // waits for the view to be ready.
        if (!Tutorials.IsPassed(Tutorials.tutorial_LevelRwd_Btn))
        {
            Tutorials.Instance.Finish(Tutorials.tutorial_LevelRwd_Btn);
        }
        gh.GoToNodeByName("LevelRwd");
        StartCoroutine(checkIfShowLevelRwdTut());
        if (Tutorials.IsPassed(Tutorials.tutorial_LevelRwd_View))
        {
            XSSdkCallback.Instance.OpenQuickBuyHB();
        }
    }

    IEnumerator checkIfShowLevelRwdTut()
    {
        // Waits until the view is enabled and the scroll list has built its content. The view
        // tutorial then shows only when the player's max level is exactly 3.
        yield return new WaitUntil(() => levelRwdViewIsActive());
        if (!Tutorials.IsPassed(Tutorials.tutorial_LevelRwd_View) && SaveData.PlayerData.CurPlayerMaxLevel == 3)
        {
            Tutorials.Instance.Show(Tutorials.tutorial_LevelRwd_View);
        }
    }

    bool levelRwdViewIsActive()
    {
        return levelRwdView.enabled == true && levelRwdScroll.InitializedFinished == true;
    }

    public void OnClickStartGame(int _mode)
    {
        // Mode 1 must pass the challenge unlock check and the daily limit before continuing;
        // either failure shows a tip and returns.
        if (_mode == 1) // modes
        {
            int _unlockForChallenge = RemoteSettingHandler.GetRemoteSettingINT(
                RemoteSettingHandler.UNLOCK_FOR_CHALLENGE,
                FormulaVariable.instance.UnlockForChallenge
                );
            if (!SaveData.UnlockChallenge())
            {
                string _tips = LocalizationManager.GetTermTranslation("unlock_for_challenge");
                PopUp.PopUpTips(string.Format(_tips, _unlockForChallenge));
                return;
            }
            int _remoteDailyLvAmount = RemoteSettingHandler.GetRemoteSettingINT(
                RemoteSettingHandler.DailySpecailAmount, 
                FormulaVariable.instance.ChallengeDailyLvAmount
                );
            // The limit is reached once CurSpecialLevel equals the daily amount: with 5 per day, a
            // value of 5 is blocked and 4 may still play.
            if (SaveData.PlayerData.CurSpecialLevel > _remoteDailyLvAmount - 1)
            {
                PopUp.PopUpTips(LocalizationManager.GetTermTranslation("label_dailyChanllengeOut"));
                return;
            }
            PopUp.PopOut("challengeWeaponSelect");
        }
        // The int is cast straight to GameMode. Normal counts the click and the entry; any other
        // mode only logs the event and shows the challenge ad.
        GameDontDestroy.instance.CurrentMode = (GameMode)_mode;
        if (GameDontDestroy.instance.CurrentMode == GameMode.Normal)
        {
            EventPush.PushEventWithLabel("Click_StartGame", SaveData.PlayerData.CurPlayingLevel.ToString());
            SaveData.ClickStartGame++;
            if (ifShowPartner())
            {
                PopUp.PopUpGetPartner(() =>
                {
                    Context.RecentlyUsePartner = true;
                    enterGameTimes++;
                    SceneTransition.Instance.TransformTo("GameScene");
                });
            }
            else
            {
                // Without a partner, the partner index is set to 1 and the entry is counted
                // directly.
                GameDontDestroy.instance.PartnerIndex = 1;
                enterGameTimes++;
            }
            XSSdkCallback.Instance.ShowFullScreenlAd(XSSdkCallback.start_Game);
            PopUp.PopOut("challengeWeaponSelect");
        }
        else
        {
            EventPush.PushEvent("Click_StartChallengeMode");
            XSSdkCallback.Instance.ShowFullScreenlAd(XSSdkCallback.daily_Challenge);
        }
    }

    public void OnClickAccelerate()
    {
        EventPush.PushEvent("Click_Accelerate");
        PopUp.PopOut(PopUp.AccelerateIncome);
        // The click count feeds the speed-up tutorial condition in ShowTutAccelerate.
        SaveData.ClickAccelerate++;
        if (!Tutorials.IsPassed(Tutorials.tutorial_speedup))
        {
            Tutorials.Instance.Finish(Tutorials.tutorial_speedup);
        }
    }

    public void BlockUIClick(bool active)
    {
        // Passing true disables the raycaster, so the whole canvas ignores clicks; PopOutUnlock
        // re-enables it.
        graphic.enabled = !active;
    }

    void giveRwd(bool adFinish, Action finishFun = null)
    {
        // The callback runs only when the ad finished, so a skipped ad gives nothing.
        if (adFinish)
        {
            if (finishFun != null) finishFun();
        }
    }

    private void OnEnable()
    {
        // Refreshed each time the HUD is enabled, so the current level number is up to date after
        // returning.
        curPlayingLevel.text = string.Format(LocalizationManager.GetTermTranslation("label_diNguan"), SaveData.PlayerData.CurPlayingLevel);
    }

    internal void EnquePopUnlock(int index)
    {
        // The closure opens the new-craft popup when dequeued. When that popup starts showing, it
        // also opens a reward popup for the player's max level if the current level has a reward.
        // Assigning Action replaces any start action already set.
        unLockPopUps.Enqueue(() =>
        {
            PopUp.PopUpNewCraft(index).ShowBehavior.OnStart.Action = (a) =>
            {
                if(LevelRwdData.Instance.CurLevelHasRwd())
                {
                    var rwdPopUp = PopUp.PopUpGetNewThings();
                    var levelData = LevelRwdData.Instance.GetItemByLevel(SaveData.PlayerData.CurPlayerMaxLevel);
                    rwdPopUp.Initialize(levelData);
                }
            };
        });
    }

    public void PopOutUnlock()
    {
        // Clicks are restored even when the queue is empty; otherwise exactly one queued popup is
        // released.
        BlockUIClick(false);
        if (unLockPopUps.Count > 0)
            unLockPopUps.Dequeue()();
    }

    public void QuickllyBuy()
    {
        EventPush.PushEvent("Click_QuickllyBuy");
        quickBuyUI.QuickBuy();
        XSSdkCallback.Instance.OpenQuickBuyHB();
        XSSdkCallback.Instance.ShowFullScreenlAd(XSSdkCallback.quickBuy);
    }

    public void OnClickSetting()
    {
        PopUp.PopOut("PopupSetting");
    }

    public void OnClick_SignIn()
    {
        PopUp.PopOutInQueue(PopUp.SignIn);
        XSSdkCallback.Instance.ShowFullScreenlAd(XSSdkCallback.rightUpCornerClaim);
    }

    public void OnclickStore()
    {
        EventPush.PushEvent("Click_Store");
        StoreUI.Instance.OnClickStore();
        XSSdkCallback.Instance.ShowFullScreenlAd(XSSdkCallback.store);
    }

    public void OnClickAquarium()
    {
        EventPush.PushEvent("Click_Aquarium");
        // If locked, a tip names the unlock level and nothing else happens. Otherwise the fish
        // node opens and the button is recorded as entered, so CheckShowAquariumBubbleTips stops
        // showing the bubble.
        if (!SaveData.UnlockAquarium())
        {
            string _tips = LocalizationManager.GetTermTranslation("tips_unlockAquarium");
            PopUp.PopUpTips(string.Format(_tips, FormulaVariable.instance.unlockAquariumLevel));
            return;
        }
        gh.GoToNodeByName("Fish");
        SaveData.EnteredButton(SaveData.AquariumButton);
        aquarium.hide();
    }

    public void ShowRecycleTips()
    {
        // Called on every grid change. The hint appears only inside the ShowRecycleTut to
        // EndRecycleTut max-level range, both ends inclusive, and only when the grid has no empty
        // seat.
        if (SaveData.PlayerData.CurPlayerMaxLevel >= FormulaVariable.instance.ShowRecycleTut
            && SaveData.PlayerData.CurPlayerMaxLevel <= FormulaVariable.instance.EndRecycleTut
            && !GridManager.Instance.HasEmptySeat())
        {
            recycleTips.Show();
        }
    }

    public void OnClickDrawLottery()
    {
        EventPush.PushEvent("Click_DrawLottery");
        DrawLottery.Instance.OpenDial();
    }

    private void CheckShowAquariumBubbleTips()
    {
        // Runs at start and on each higher level: the lock icon follows the unlock state, and the
        // bubble appears until the aquarium button is first entered.
        bool _unLock = SaveData.UnlockAquarium();
        aquariumLock.SetActive(!_unLock);
        if (_unLock && SaveData.NotEntered(SaveData.AquariumButton))
        {
            aquarium.Show();
        }
    }

    private void CheckShowUnlockChallenge()
    {
        if (SaveData.UnlockChallenge() && SaveData.NotEntered(SaveData.ChallengeButton))
        {
            startChallenge.Show();
        }
    }

    private void CheckShowNewFishBubble()
    {
        // The bubble needs both a newly unlocked fish and an unlocked aquarium; its icon is the
        // most recently unlocked fish's sprite.
        if (SaveData.UnlockNewFish() && SaveData.UnlockAquarium())
        {
            newFish.Show();
            FishType _type = SaveData.RecentlyUnlockedFish();
            Sprite _sp = BenefitFishSet.instance.GetFish(_type).icon;
            newFish.SetIcon(_sp);
        }
    }

    void OnDestroy()
    {
        LeaveMergeScene++;
    }

    public void OnClickLeaderBoard()
    {
        EventPush.PushEvent("Click_Rank");
        Singleton<GameCenter>.Instance.OpenLeaderboard();
    }

    string testLevel = "1";
    void OnGUI()
    {
        // A debug panel, drawn only when the remote DEBUG_INFO value, defaulting to
        // FormulaVariable, is above zero. It sets the playing level from the text field, adds 100
        // gems, or clears special mode progress and its random seed.
        if (RemoteSettingHandler.GetRemoteSettingINT(
            "DEBUG_INFO",
            FormulaVariable.instance.DebugInfoType) <= 0)
            return;

        testLevel = GUILayout.TextField(testLevel, GUILayout.Width(200), GUILayout.Height(30));
        if (GUILayout.Button("修改关卡", GUILayout.Width(200), GUILayout.Height(50)))
        {
            SaveData.PlayerData.CurPlayingLevel = int.Parse(testLevel);
        }

        if (GUILayout.Button("钻石", GUILayout.Width(200), GUILayout.Height(150)))
        {
            SaveData.PlayerData.GEMS += 100;
        }
        if (GUILayout.Button("清除特殊模式进度", GUILayout.Width(200), GUILayout.Height(150)))
        {
            SaveData.PlayerData.CurSpecialLevel = 0;
            SaveData.CurrentSpecialLevelRandomSeed = 0;
        }
    }

    public void OnClickDailyBonus()
    {
        // The clicked flag is stored before the thumb refresh, so the thumb hides immediately.
        DailyBonus.Clicked();
        XSSdkCallback.Instance.OpenDailyBonus();
        _dailyBonus.thumb.SetActive(!DailyBonus.IsClicked);
    }

    bool ifShowPartner()
    {
        return false;
    }
}
