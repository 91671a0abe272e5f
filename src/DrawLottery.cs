/*
 * Runs the prize wheel. It keeps a stock of free spins in PlayerPrefs, capped at three, and
 * refills them one per recovery period, measured from a saved timestamp against TimeValidator's
 * corrected time. A draw picks a weighted random prize, enqueues that prize's action from
 * deliverActions and raises OnDrawLotteryEnd. DialUI then spins to that index, and when its tween
 * ends it raises OnDeliverRwd, which dequeues and runs the oldest action. Each prize action shows
 * a congratulation popup and passes the real grant to it as a callback. deliverActions is filled
 * by OpenDial, so a dial must be opened before any draw.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class DrawLottery : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts should read it in Start or later.
    /// </summary>
    public static DrawLottery Instance;
    private string[] rwdContent = new string[]
    {"一天金币收益", "4小时金币收益", "钻石20", "5倍收益60秒", "收益加速150秒", "4架当前日常赠送潜水艇"};

    /// <summary>
    /// Weights per prize index. They sum to 100, matching the draw range 0–99, so each weight is a
    /// percentage.
    /// </summary>
    private readonly int[] rate = {1, 2, 2, 30, 30, 35};
    private readonly int gemCost = 5;
    /// <summary>
    /// DrawLotteryUI also writes the literal 3 for this cap, so the two must change together.
    /// </summary>
    private readonly int freeDrawLotteryLimit = 3;//完整恢复次数
    private string remanentFreeDrawTimes = "REMANENT_FREE_DRAW_TIMES";
    [SerializeField] private List<UnityEngine.Sprite> DialRwdIcons;
    private int remanentFreeDraw;
    /// <summary>
    /// One pending grant per draw, kept in draw order, so back-to-back draws are delivered in the
    /// order they were drawn.
    /// </summary>
    private Queue<Action> deliverRwdAction=new Queue<Action>();
    /// <summary>
    /// Index-aligned with rwdContent, rate and DialRwdIcons, since a prize type indexes all of
    /// them.
    /// </summary>
    private List<Action> deliverActions=new List<Action>();
    public event Action<string,int> OnDrawLotteryEnd;
    /// <summary>
    /// Formatted as hh:mm:ss. Update changes it only while a refill timer is running below the cap,
    /// so it keeps its last value once the stock is full.
    /// </summary>
    public string freeDrawCountDown;
    /// <summary>
    /// Raised when Update refills a spin and when an ad spin is used. DrawLotteryUI listens to it
    /// to redraw its buttons.
    /// </summary>
    public Action OnDialChanged;
    private DialUI dialUI;

    // Start is called before the first frame update
    void Awake()
    {
        Instance = this;
        Init();
    }

    void Update()
    {
        // There is nothing to recover when the stock is full, or when no timer has started.
        if(remanentFreeDraw>=freeDrawLotteryLimit || SaveData.DrawLotteryTimeStamp==string.Empty)
            return;

        var defaultRecoverHours = FormulaVariable.instance.DialRecoverT;
        var recoverHours = RemoteSettingHandler.GetRemoteSettingINT(RemoteSettingHandler.DialRecover, defaultRecoverHours);
        // Example: stamp 10:00, recoverHours 4, real time 12:30 gives a positive t of 3:30:00,
        // shown as "03:30:00".
        TimeSpan t = Convert.ToDateTime(SaveData.DrawLotteryTimeStamp, CultureInfo.InvariantCulture).AddHours((recoverHours)) - TimeValidator.Instance.GetRealTime();
        if (t.TotalSeconds > 0)
        {
            freeDrawCountDown = t.ToString("hh\\:mm\\:ss");
            return;
        }
        // Once the period has passed, one spin is added and the stamp restarts from now, so any
        // overshoot is dropped, unlike the catch-up in CheckGetDrawTime.
        increaseFreeDraw(1);
        OnDialChanged?.Invoke();
        SaveData.DrawLotteryTimeStamp = TimeValidator.Instance.GetRealTime().ToString(CultureInfo.InvariantCulture);
    }

    private void Init()
    {
        // With no saved value, the stock starts full.
        remanentFreeDraw = PlayerPrefs.GetInt(remanentFreeDrawTimes, freeDrawLotteryLimit);
        if (remanentFreeDraw<freeDrawLotteryLimit)
        {
            // Credits refills that came due while the game was closed.
            CheckGetDrawTime();
        }
    }

    /// <summary>
    /// 点击看广告转盘免费次数
    /// </summary>
    public void OnClickAdGetfreeDraw()
    {
        // Spends a free spin and draws. The recovery timer starts if none is running, or anew
        // when this spin leaves the full count.
        OnDialChanged?.Invoke();
        DecreaseFreeDraw();
        OnDrawLottery();
        if (SaveData.DrawLotteryTimeStamp == string.Empty || remanentFreeDraw == freeDrawLotteryLimit - 1)
        {
            SaveData.DrawLotteryTimeStamp = TimeValidator.Instance.GetRealTime().ToString(CultureInfo.InvariantCulture);
        }
    }

    private void CheckGetDrawTime()
    {
        if (SaveData.DrawLotteryTimeStamp == string.Empty)
            return;
        var defaultRecoverHours = FormulaVariable.instance.DialRecoverT;
        var recoverHours = RemoteSettingHandler.GetRemoteSettingINT(RemoteSettingHandler.DialRecover, defaultRecoverHours);
        // Whole elapsed periods only. With recoverHours 4 and 9 hours elapsed, 9 / 4 = 2.25 floors
        // to 2.
        var periods = Mathf.FloorToInt((float)((TimeValidator.Instance.GetRealTime() - Convert.ToDateTime(SaveData.DrawLotteryTimeStamp, CultureInfo.InvariantCulture)).TotalHours / recoverHours));
        if (periods > 0)
        {
            increaseFreeDraw(periods);
            // The stamp moves on by the whole periods credited, keeping the part of a period run.
            SaveData.DrawLotteryTimeStamp=Convert.ToDateTime(SaveData.DrawLotteryTimeStamp, CultureInfo.InvariantCulture).AddHours(periods * recoverHours).ToString(CultureInfo.InvariantCulture);
        }
    }
    
    /// <summary>
    /// Clamps to the cap before persisting, so a large catch-up can't exceed three.
    /// </summary>
    private void increaseFreeDraw(int count)
    {
        remanentFreeDraw += count;
        if (remanentFreeDraw > freeDrawLotteryLimit)
        {
            remanentFreeDraw = freeDrawLotteryLimit;
        }
        PlayerPrefs.SetInt(remanentFreeDrawTimes,remanentFreeDraw);
    }

    /// <summary>
    /// Clamps at zero before persisting.
    /// </summary>
    private void DecreaseFreeDraw()
    {
        remanentFreeDraw--;
        if (remanentFreeDraw <= 0)
        {
            remanentFreeDraw = 0;
        }
        PlayerPrefs.SetInt(remanentFreeDrawTimes,remanentFreeDraw);
    }

    public bool CanFreeDraw()
    {
        return remanentFreeDraw > 0;
    }

    public string GetRemanetTimeUI()
    {
        return freeDrawCountDown;
    }

    public static bool autoShowed;
    public static int back2Main;
    
    /// <summary>
    /// autoShowed is static, so it survives scene loads. The dial opens by itself only once per
    /// run, unless back2Main has gone negative, and only when a free spin exists and no popup is
    /// showing.
    /// </summary>
    internal void CheckOpenDial()
    {
        if (CanFreeDraw() && !PopUp.HasPopupInScene())
        {
            if (!autoShowed || back2Main < 0)
            {
                OpenDial();
                autoShowed = true;
            }
        }
    }

    public void OnDrawLottery()
    {
        string rwdContent = "";
        int rwdType = -1;
        // Integer Range excludes the upper bound, so rand is 0–99.
        int rand = UnityEngine.Random.Range(0, 100);
        // The cumulative bounds are 1, 3, 5, 35 and 65. For example, rand 4 falls in 3 ≤ 4 < 5 and
        // picks type 2, and rand 70 falls through to type 5.
        if (rand >= 0 && rand < rate[0])
        {
            // Types 0 and 1 need the player's max level to reach DrawLevel. Below that they are
            // replaced by a uniform pick from types 2–5.
            if (SaveData.PlayerData.CurPlayerMaxLevel>=FormulaVariable.instance.DrawLevel)
                rwdType = 0;
            else
            {
                rwdType = UnityEngine.Random.Range(0, 4) + 2;
            }
        }
        else if (rand >= rate[0] && rand < (rate[0] + rate[1]))
        {
            if (SaveData.PlayerData.CurPlayerMaxLevel>=FormulaVariable.instance.DrawLevel)
                rwdType = 1;
            else
            {
                rwdType = UnityEngine.Random.Range(0, 4) + 2;
            }
        }
        else if (rand >= (rate[0] + rate[1]) && rand < (rate[0] + rate[1] + rate[2]))
        {
            rwdType = 2;
        }
        else if (rand >= (rate[0] + rate[1] + rate[2]) && rand < (rate[0] + rate[1] + rate[2] + rate[3]))
        {
            rwdType = 3;
        }
        else if (rand >= (rate[0] + rate[1] + rate[2] + rate[3]) &&
                 rand < (rate[0] + rate[1] + rate[2] + rate[3] + rate[4]))
        {
            rwdType = 4;
        }
        else
        {
            rwdType = 5;
        }

        // Reads deliverActions by index, so OpenDial must have run first or this index is out of
        // range.
        deliverRwdAction.Enqueue(deliverActions[rwdType]);
        rwdContent = this.rwdContent[rwdType];
        // Listeners receive the display label and the index the dial spins to.
        OnDrawLotteryEnd?.Invoke(rwdContent,rwdType);
    }

    void _4CraftCurLevel()
    {
        Action deliver = () =>
        {
            var craftLevel = AirCraftSet.instance.GetInfo(SaveData.PlayerData.CurPlayerMaxLevel).RewardCraftLevel;
            for (int i = 0; i < FormulaVariable.instance.OnlineDropRwdCraftAmount; i++)
            {
                // When the grid has no empty seat, the compensation counter goes up instead of
                // dropping a package.
                if (MergeAirCraft.GridManager.Instance.HasEmptySeat() == false)
                {
                    SaveData.DropCompensateTimes++;
                }
                else
                {
                    MergeAirCraft.GridManager.Instance.DropBox(new MergeAirCraft.Content() {level = craftLevel,type = MergeAirCraft.ContentType.Package},0,false);
                }
            }
        };
        // The icon index matches the prize type, here 5.
        PopUp.PopUpCongraRwd(DialRwdIcons[5],string.Format(I2.Loc.LocalizationManager.GetTranslation("info_kongtouqianting"), FormulaVariable.instance.OnlineDropRwdCraftAmount),deliver);
    }

    void _150SecondsAccelerate()
    {
        Action deliver = () =>
        {
            BufferManager.Instance.AddBuffer(BufferType.Accelerate, 0,new TimeSpan(0,0,150).TotalSeconds);
        };
        PopUp.PopUpCongraRwd(DialRwdIcons[4],I2.Loc.LocalizationManager.GetTranslation("info_jiasu"),deliver);
    }

    void _5TimesEarn60Seconds()
    {
        Action deliver = () =>
        {
            // The length comes from SaveData.FiveTimesEarningInterval, not from a constant.
            BufferManager.Instance.AddBuffer(BufferType.DoubleTimes, 0,new TimeSpan(0,0,SaveData.FiveTimesEarningInterval).TotalSeconds);
        };
        PopUp.PopUpCongraRwd(DialRwdIcons[3],I2.Loc.LocalizationManager.GetTranslation("info_5beishouyi"),deliver);
    }

    void _20Gem()
    {
        Action deliver = () =>
        {
            // Plays the gem popup, and adds the 20 gems in its completion callback.
            PopUp.PopOutGetRwd(0, 1, () =>
            {
                SaveData.PlayerData.GEMS += 20;
            });
        };
        PopUp.PopUpCongraRwd(DialRwdIcons[2],I2.Loc.LocalizationManager.GetTranslation("lable_20zuanshi"),deliver);
    }

    void _4HourEarn()
    {
        var timeSpan = new TimeSpan(4, 0, 0);
        // Four hours is 14400 seconds, multiplied by GetCurOrigiBenefit. The amount is fixed when
        // the prize is drawn, not when it is delivered.
        var seconds = new Keiwando.BigInteger.BigInteger( Convert.ToInt32(timeSpan.TotalSeconds));
        var coinRwd = (seconds * UpdateEarn.Instance.GetCurOrigiBenefit());
        Action deliver = () =>
        {
            PopUp.PopOutGetRwd(1, 0, () =>
            {
                SaveData.PlayerData.CoinBigInteger += coinRwd;
            });
        };
        PopUp.PopUpCongraRwd(DialRwdIcons[1],I2.Loc.LocalizationManager.GetTranslation("lable_zhuanpan4xiaoshishouyi"),deliver);
        
    }

    void oneDayEarn()
    {
        // This span is 5 hours, 18000 seconds, so the reward is 18000 × GetCurOrigiBenefit, fixed
        // at draw time.
        var timeSpan = new TimeSpan(5, 0, 0);
        var seconds = new Keiwando.BigInteger.BigInteger(Convert.ToInt32(timeSpan.TotalSeconds));
        var coinRwd = (seconds * UpdateEarn.Instance.GetCurOrigiBenefit());
        Action deliver = () =>
        {
            PopUp.PopOutGetRwd(1, 0, () =>
            {
                SaveData.PlayerData.CoinBigInteger += coinRwd;
            });
        };
        PopUp.PopUpCongraRwd(DialRwdIcons[0],I2.Loc.LocalizationManager.GetTranslation("lable_zhuanpanyitianshouyi"),deliver);
    }

    void DeliverRwd()
    {
        // Does nothing when no draw is pending.
        if (deliverRwdAction.Count > 0)
        {
            deliverRwdAction.Dequeue().Invoke();
        }
    }

    public int GetRemanetCount()
    {
        return remanentFreeDraw;
    }

    public void OpenDial()
    {
        // Searches inactive children too, since the dial may not be active yet.
        var p=PopUp.PopOutInQueue(PopUp.DrawLottery);
        dialUI = p.GetComponentInChildren<DialUI>(true);
        dialUI.OnDeliverRwd += DeliverRwd;
        // Appends six entries on each call. Draws only read indices 0–5, so they always use the
        // first six entries.
        deliverActions.Add(oneDayEarn);
        deliverActions.Add(_4HourEarn);
        deliverActions.Add(_20Gem);
        deliverActions.Add(_5TimesEarn60Seconds);
        deliverActions.Add(_150SecondsAccelerate);
        deliverActions.Add(_4CraftCurLevel);
    }
    private void OnDestroy()
    {
        // Unsubscribes only if a dial was ever opened.
        if(dialUI)
            dialUI.OnDeliverRwd -= DeliverRwd;
    }
}
