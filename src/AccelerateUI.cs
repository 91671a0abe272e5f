/*
 * Shows and extends the Accelerate buffer. Start and OnBufferCountDown redraw a countdown text and
 * a fill bar from the buffer's remaining seconds. Three buttons each add 150 seconds: one paid
 * with gems, one earned by a rewarded video, and one given free once.
 * SaveData.ClickFreeAdAccelerate picks which buttons show; the free button sets it to 1, after
 * which the gem and ad buttons replace it. Each grant also stores the expected new total in
 * SaveData.GetAccelerateTimeUIText, and the countdown handler is added in Start and removed in
 * OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class AccelerateUI : MonoBehaviour
{
    /// <summary>
    /// Full-bar length in seconds. The fill is remaining / 1800, so 900 seconds left draws a half
    /// bar.
    /// </summary>
    const int accelerateMaxTimeLength = 1800;
    [SerializeField] Text countTime;
    [SerializeField] Image fill;

    [SerializeField] GameObject gemSpeedUp;
    [SerializeField] GameObject adSpeedUp;
    [SerializeField] GameObject firtTimeSpeedUp;

    [SerializeField] AudioSource rewardAudio;

    public static bool autoShowed = false;

    public static int back2Main;
    readonly int GemCost = 3;
    
    void Start()
    {
        BufferManager.Instance.OnBufferCountDown += UpdateBufferTime;

        TimeSpan t = System.TimeSpan.FromSeconds(BufferManager.Instance.GetBuffer(BufferType.Accelerate).remainingTime);
        // The hh\:mm\:ss format turns 3750 seconds into 01:02:30.
        string remainTime = t.ToString(@"hh\:mm\:ss");
        countTime.text = remainTime;

        fill.fillAmount = ((float)BufferManager.Instance.GetBuffer(BufferType.Accelerate).remainingTime / accelerateMaxTimeLength);
        
        SetStyle();
    }

    void SetStyle()
    {
        // 0 means the free boost has not been taken, so only the first-time button shows.
        if (SaveData.ClickFreeAdAccelerate == 0)
        {
            gemSpeedUp.SetActive(false);
            adSpeedUp.SetActive(false);
            firtTimeSpeedUp.SetActive(true);
        }
        else 
        {
            gemSpeedUp.SetActive(true);
            adSpeedUp.SetActive(true);
            firtTimeSpeedUp.SetActive(false);
        }
    }

    float redrawTimer;
    void UpdateBufferTime(float _t)
    {
        // Ticks add up and the text and bar redraw only once the sum passes 1 second. With 0.4
        // second ticks that is the third tick, at 1.2, and the reset to 0 drops the extra 0.2.
        redrawTimer += _t;
        if (redrawTimer > 1)
        {
            redrawTimer = 0;
            TimeSpan ts = System.TimeSpan.FromSeconds(BufferManager.Instance.GetBuffer(BufferType.Accelerate).remainingTime);
            string remainTime = ts.ToString(@"hh\:mm\:ss");
            countTime.text = remainTime ;

            fill.fillAmount = ((float)BufferManager.Instance.GetBuffer(BufferType.Accelerate).remainingTime/ accelerateMaxTimeLength);
        }
    }

    private void OnEnable()
    {
        // Re-runs the button choice each time the panel is shown, since the free boost may have
        // been used since Start.
        SetStyle();
    }

    public void OnClickBuy()
    {
        // The event is sent before the gem check, so it counts attempts as well as purchases.
        EventPush.PushEvent( "Gem_SpeedUp");

        if (SaveData.PlayerData.GEMS < GemCost)
        {
            PopUp.PopUpTips(I2.Loc.LocalizationManager.GetTermTranslation("tips_zuanshibuzu"));
            // The ad-for-gems offer follows only while today's count is below the limit in
            // FormulaVariable.
            if(SaveData.SameDayAd2GemTimes < FormulaVariable.instance.SameDayAd2GemTimes)
            {
                PopUp.PopOutAd2GEM();
            }
        }
        else
        {
            rewardAudio.Play();
            SaveData.PlayerData.GEMS -= GemCost;
            Singleton<PlayerAssetsUI>.Instance.RefreshAsset();

            // Remaining time is read before AddBuffer is called, so with 600 seconds left this
            // stores 750, which is 150 plus the time read.
            SaveData.GetAccelerateTimeUIText = (int)new TimeSpan(0, 2, 30).TotalSeconds + (int)BufferManager.Instance.GetBuffer(BufferType.Accelerate).remainingTime;

            BufferManager.Instance.AddBuffer(BufferType.Accelerate, 0, new TimeSpan(0, 2, 30).TotalSeconds);

            TimeSpan t = System.TimeSpan.FromSeconds(BufferManager.Instance.GetBuffer(BufferType.Accelerate).remainingTime);
            string remainTime = t.ToString(@"hh\:mm\:ss");
            countTime.text = remainTime;
            fill.fillAmount = ((float)BufferManager.Instance.GetBuffer(BufferType.Accelerate).remainingTime / accelerateMaxTimeLength);
        }
    }

    public void OnClickWatchAD()
    {
        EventPush.PushEvent("AD_SpeedUp" );
        if (!Mediation.IsRewardVideoVisible())
        {
            PopUp.PopUpTips(I2.Loc.LocalizationManager.GetTermTranslation("tips_AdNotPrepared"));
            return;
        }

        // The sound plays whenever the video callback fires, but giveRwd adds time only when
        // adFinish is true. This path does not redraw the text or bar; the next countdown redraw
        // does.
        Mediation.ShowRewardVideo(adFinish => {
            rewardAudio.Play();
            giveRwd(adFinish);
        }, null);

        
    }

    void giveRwd(bool adFinish)
    {
        if (adFinish)
        {
            SaveData.GetAccelerateTimeUIText = (int)new TimeSpan(0, 2, 30).TotalSeconds + (int)BufferManager.Instance.GetBuffer(BufferType.Accelerate).remainingTime;
            BufferManager.Instance.AddBuffer(BufferType.Accelerate, 0, new TimeSpan(0, 2, 30).TotalSeconds);
        }
    }

    public void OnClickFreeSpeedUp()
    {
        // Set first, so SetStyle on any later enable keeps the free button hidden.
        SaveData.ClickFreeAdAccelerate = 1;

        SaveData.GetAccelerateTimeUIText = (int)new TimeSpan(0, 2, 30).TotalSeconds + (int)BufferManager.Instance.GetBuffer(BufferType.Accelerate).remainingTime;
        BufferManager.Instance.AddBuffer(BufferType.Accelerate, 0, new TimeSpan(0, 2, 30).TotalSeconds);

        gemSpeedUp.SetActive(true);
        adSpeedUp.SetActive(true);
        firtTimeSpeedUp.SetActive(false);
    }

    private void OnDestroy()
    {
        BufferManager.Instance.OnBufferCountDown -= UpdateBufferTime;
    }
}
