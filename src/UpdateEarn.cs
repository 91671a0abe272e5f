/*
 * Tracks idle coin income. LoadEarn subscribes to grid and buffer changes, and each change
 * rebuilds the per-second rate: the sum of all grid earnings, raised first by the permanent and
 * double buffs and then by the accelerate buff. UpdateRevenue must be fed frame time, and it pays
 * one second's income once more than a second has built up. CheckOfflineAward turns the time since
 * the saved exit timestamp into coins, using up stored buff seconds, then either opens an offline
 * popup or credits the coins straight away. Unload removes the handlers that LoadEarn added.
 */
#pragma warning disable 660,661

using System.Globalization;
using Doozy.Engine.UI;
using Keiwando.BigInteger;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UpdateEarn : MonoBehaviour
{
    /// <summary>
    /// Buffed income per second, rebuilt on every grid or buffer change.
    /// </summary>
    private BigInteger earnPerSeconds = new BigInteger(0);
    /// <summary>
    /// Sum of grid earnings before buffs, used as the base rate for offline income. With no grids
    /// it keeps its previous value.
    /// </summary>
    private BigInteger earnOrigi = new BigInteger(0);
    /// <summary>
    /// Seconds built up toward the next one-second payout.
    /// </summary>
    private float t_UpdateUI;

    public static UpdateEarn Instance;

    public event System.Action OnEarnChangePerSeconds;

    void Awake()
    {
        Instance = this;
    }

    public void LoadEarn()
    {
        MergeAirCraft.GridManager.Instance.OnGridChange += OnChange;
        BufferManager.Instance.OnBufferChange += OnChange;
        CalculateCurrentEarnSpeed();
    }

    public void CheckOfflineAward()
    {
        if (SaveData.ExitMergeSceneTimeStamp != string.Empty)
        {
            System.TimeSpan timeSpan = GetOfflineSpan(SaveData.ExitMergeSceneTimeStamp);
            // The cast drops fractional seconds. With a 24-hour cap, the largest value is 86400.
            int seconds = (int)timeSpan.TotalSeconds;
            BigInteger OfflineEarn = AccountBackEarning(seconds);
            
            int offLineTipsMinutes = FormulaVariable.instance.OffLineRwdTipsSpan;
            bool hasOpenOffLinePanel = SaveData.PlayerData.CurPlayerMaxLevel >
                                       FormulaVariable.instance.ShowOfflineRwdPlayerLv;

            // The popup appears only when the player was away longer than the tips span and has a
            // max level above the threshold. Otherwise the coins are credited here.
            if (timeSpan.TotalMinutes > new System.TimeSpan(0,offLineTipsMinutes,0).TotalMinutes & hasOpenOffLinePanel)
            {
                //打开离线收益弹窗
                PopUp.PopOutOffLineEarn(OfflineEarn);
            }
            else
            {
                // Adds the result of MultiplierBigIntByFloat, applied to the amount with the store
                // offline percentage plus the buff percentage summed into one factor.
                OfflineEarn += BigInteger.MultiplierBigIntByFloat(OfflineEarn,SaveData.StoreFish.CurOffLineEarningPercentage + SaveData.Buffer.CurIncreasedPercentage);
                AddCoin(OfflineEarn);
            }
        }
    }

    private static System.TimeSpan GetOfflineSpan(string leaveTimeStamp)
    {
        // The saved timestamp is parsed with the invariant culture and subtracted from
        // TimeValidator's real time.
        System.TimeSpan timeSpan = TimeValidator.Instance.GetRealTime() - System.Convert.ToDateTime(leaveTimeStamp, CultureInfo.InvariantCulture);
        
        // Reads the cap in hours from RemoteSettingHandler, passing the FormulaVariable value as
        // the second argument.
        int maxHours = RemoteSettingHandler.GetRemoteSettingINT(RemoteSettingHandler.OfflineRwdMaxLength,FormulaVariable.instance.OfflineRwdMaxLength_remoteSetting);

        // Clamps the span to between zero and maxHours. A leave time later than now gives zero.
        if (timeSpan > new System.TimeSpan(maxHours, 0, 0))
        {
            timeSpan = new System.TimeSpan(maxHours, 0, 0);
        }
        else if (timeSpan < System.TimeSpan.Zero)
        {
            timeSpan = new System.TimeSpan(0, 0, 0);
        }

        return timeSpan;

    }

    private void OnChange()
    {
        CalculateCurrentEarnSpeed();
    }

    public void Unload()
    {
        MergeAirCraft.GridManager.Instance.OnGridChange -= OnChange;
        BufferManager.Instance.OnBufferChange -= OnChange;
    }

    /// <summary>
    /// Pays the base rate for every offline second, an extra 2x base for seconds covered by the
    /// accelerate buff, and an extra 5x base for seconds covered by the multiplier buff. Each call
    /// also writes the reduced buff timers back to save data. Returns zero when no exit timestamp
    /// is saved.
    /// </summary>
    public BigInteger AccountBackEarning(int offlineSeconds)
    {
        BigInteger AccountedEarn = new BigInteger(0);

        if (SaveData.ExitMergeSceneTimeStamp != string.Empty)
        {
            BigInteger originalNumber = new BigInteger(0);
            originalNumber = GetCurOrigiBenefit();

            int tempSeconds = offlineSeconds;

            // Buff durations are stored as strings of seconds, and the cast drops fractions.
            int accelerateSeconds = (int) System.Convert.ToDouble(SaveData.Buffer.AccelerateTimeSpan);
            int multipleSeconds = (int) System.Convert.ToDouble(SaveData.Buffer.MuiltiEarningTimeSpan);

            int accelerated_seconds = tempSeconds - accelerateSeconds;
            int multipled_seconds = tempSeconds - multipleSeconds;

            // A positive difference means the offline time outlasted the buff, so only the stored
            // seconds count and the store is emptied. Otherwise every offline second counts and
            // the rest is saved back: 150 stored and 100 offline leaves 50. Equal values also take
            // the else branch and leave 0.
            if (accelerated_seconds > 0)
            {
                accelerated_seconds = accelerateSeconds;
                SaveData.Buffer.AccelerateTimeSpan = System.TimeSpan.Zero.TotalSeconds.ToString();
            }
            else
            {
                SaveData.Buffer.AccelerateTimeSpan =
                    new System.TimeSpan(0, 0, accelerateSeconds - tempSeconds).TotalSeconds.ToString();
                accelerated_seconds = tempSeconds;
            }

            if (multipled_seconds > 0)
            {
                multipled_seconds = multipleSeconds;
                SaveData.Buffer.MuiltiEarningTimeSpan = System.TimeSpan.Zero.TotalSeconds.ToString();
            }
            else
            {
                SaveData.Buffer.MuiltiEarningTimeSpan =
                    new System.TimeSpan(0, 0, multipleSeconds - tempSeconds).TotalSeconds.ToString();
                multipled_seconds = tempSeconds;
            }

            // With base 10, 100 seconds offline, 30 accelerate seconds and no multiplier seconds:
            // part1 = 2*10*30 = 600, part2 = 0, so the total is 10*100 + 600 = 1600.
            BigInteger part1 = new BigInteger(2) * originalNumber * new BigInteger(accelerated_seconds);
            BigInteger part2 = new BigInteger(5) * originalNumber * new BigInteger(multipled_seconds);

            originalNumber *= new BigInteger(tempSeconds);

            originalNumber += (part1 + part2);
            
            AccountedEarn = originalNumber;
        }

        return AccountedEarn;
    }

    public void CalculateCurrentEarnSpeed()
    {
        // Resets to zero so each call rebuilds the rate from scratch rather than adding to the
        // previous one.
        earnPerSeconds = new BigInteger(0);

        foreach (var grid in MergeAirCraft.GridManager.Instance.Grids)
        {
            earnPerSeconds += grid.CurEarn();
            
            earnOrigi = earnPerSeconds;
        }
        
        float earnBuffer = BufferManager.Instance.GetBuffer(BufferType.Persistent).value + BufferManager.Instance.GetBuffer(BufferType.DoubleTimes).value;//永久性增益或双倍收益
        float accelerateBuffer = BufferManager.Instance.GetBuffer(BufferType.Accelerate).value;//临时增益或加速

        // The permanent and double buffs are summed into one factor before they are applied.
        earnPerSeconds += BigInteger.MultiplierBigIntByFloat(earnPerSeconds, earnBuffer); 
        // accelerateBuffer is applied to the amount already raised by earnBuffer, so the two boosts
        // compound rather than add.
        earnPerSeconds += BigInteger.MultiplierBigIntByFloat(earnPerSeconds, accelerateBuffer); 
    }

    public void UpdateRevenue(float _timeDelta)
    {
        t_UpdateUI += _timeDelta;

        // Pays one second per threshold crossing and throws away the leftover, so deltas adding up
        // to 1.3 pay once and restart at 0.
        if (t_UpdateUI > 1)
        {
            t_UpdateUI = 0;

            AddCoin(earnPerSeconds);

            OnEarnChangePerSeconds?.Invoke();
        }
    }

    public void AddCoin(BigInteger coin)
    {
        SaveData.PlayerData.CoinBigInteger += coin;
    }

    public void DeductCoin(BigInteger coin)
    {
        SaveData.PlayerData.CoinBigInteger -= coin;
    }

    public void AddGem(int amount)
    {
        SaveData.PlayerData.GEMS += amount;
    }

    public void DeductGem(int amount)
    {
        SaveData.PlayerData.GEMS -= amount;
    }

    public string EarnPerSecondsUI()
    {
        return Helper.GetNumForUI(earnPerSeconds);
    }

    public BigInteger GetCurBenefitPerSeconds()
    {
        return earnPerSeconds;
    }

    public BigInteger GetCurOrigiBenefit()
    {
        return earnOrigi;
    }
}
