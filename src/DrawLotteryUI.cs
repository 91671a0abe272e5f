/*
 * Panel for the prize wheel that shows either the free-spin button or the gem-spin button, the
 * free-spin count and the refill countdown. It reads all state from DrawLottery and redraws on
 * OnDialChanged and OnDrawLotteryEnd. A gem spin costs 5 gems and draws directly. An ad spin first
 * plays a rewarded video, and only a finished video spends a free spin through
 * DrawLottery.OnClickAdGetfreeDraw.
 */
using Doozy.Engine.UI;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class DrawLotteryUI : MonoBehaviour
{
    [SerializeField] private UnityEngine.Sprite green;
    [SerializeField] private UnityEngine.Sprite gray;

    private DrawLottery drawLottery;
    private readonly int gemCost = 5;
    [SerializeField] private Button freeDrawBtn;
    [SerializeField] private Button gemDraw;
    [SerializeField] private Text rwdContent;
    [SerializeField] private Text remanetTimes;
    [SerializeField] private Text freeTimes;
    private DialUI dialUI;
    [SerializeField] private Doozy.Engine.UI.UIPopup popup;

    // Start is called before the first frame update
    void Awake()
    {
    }

    void Start()
    {
        drawLottery = DrawLottery.Instance;
        Init();
        drawLottery.OnDialChanged += refresh;
        // Init clears the prize text and setRwdContent then fills it. This works only because Init
        // is subscribed first and runs first.
        drawLottery.OnDrawLotteryEnd += Init;
        drawLottery.OnDrawLotteryEnd += setRwdContent;
    }

    void onvisible(float f)
    {
        Debug.Log("onvisible==="+f);
    }
    
    // Update is called once per frame
    void Update()
    {
        // Rewrites the countdown every frame, because DrawLottery updates the string each frame
        // while a refill is pending.
        remanetTimes.text = string.Format(LocalizationManager.GetTranslation("lable_zhuanpanhuifushijian"),
            drawLottery.GetRemanetTimeUI());
    }

    /// <summary>
    /// Has the same signature as OnDrawLotteryEnd so it can subscribe directly, and refresh calls
    /// it with the defaults.
    /// </summary>
    private void Init(string content="",int index=0)
    {
        if (drawLottery.CanFreeDraw())
        {
            freeDrawBtn.gameObject.SetActive(true);
            gemDraw.gameObject.SetActive(false);
        }
        else
        {
            gemDraw.gameObject.SetActive(true);
            freeDrawBtn.gameObject.SetActive(false);
        }

        rwdContent.text = "";
        // The countdown is shown only below the three-spin cap, the same cap DrawLottery uses.
        remanetTimes.gameObject.SetActive(drawLottery.GetRemanetCount() < 3);
        remanetTimes.text = string.Format(LocalizationManager.GetTranslation("lable_zhuanpanhuifushijian"), drawLottery.GetRemanetTimeUI());
        freeTimes.text = string.Format(LocalizationManager.GetTranslation("lable_zhuanpmianfeicishu"),
            drawLottery.GetRemanetCount(), 3);
    }

    private void refresh()
    {
        Init();
    }

    /// <summary>
    /// 点击钻石抽奖按钮
    /// </summary>
    public void OnClickGemDraw()
    {
        Debug.Log("click gem draw");
        EventPush.PushEvent("Gem_DrawLottery");
        // With too few gems, this shows a tip and may offer the ad-for-gems popup if today's limit
        // isn't reached. No draw happens.
        if (SaveData.PlayerData.GEMS < gemCost)
        {
            PopUp.PopUpTips(I2.Loc.LocalizationManager.GetTranslation("tips_zuanshibuzu"));
            if (SaveData.SameDayAd2GemTimes < FormulaVariable.instance.SameDayAd2GemTimes)
            {
                PopUp.PopOutAd2GEM();
            }
            return;
        }

        SaveData.PlayerData.GEMS -= gemCost;
        drawLottery.OnDrawLottery();
    }

    /// <summary>
    /// 点击广告抽奖按钮
    /// </summary>
   public void OnClickAdDraw()
    {
        // Stops early when no rewarded video is ready.
        if (!Mediation.IsRewardVideoVisible())
        {
            PopUp.PopUpTips(I2.Loc.LocalizationManager.GetTranslation("tips_AdNotPrepared"));
            return;
        }

        Mediation.ShowRewardVideo((bool adFinish) =>
        {
            Debug.Log("click ad draw");
            giveRwd(adFinish);
        });
    }

   private void giveRwd(bool adFinish)
   {
       // A skipped or failed video leaves the spin count untouched.
       if (adFinish)
       {
           drawLottery.OnClickAdGetfreeDraw();
       }
   }

    private void setRwdContent(string content,int index=0)
    {
        this.rwdContent.text = content;
    }

    public void OnClickInfo()
    {
        PopUp.PopUpRateInfo();
    }

    private void OnDestroy()
    {
        drawLottery.OnDialChanged -= refresh;
        drawLottery.OnDrawLotteryEnd -= Init;
        drawLottery.OnDrawLotteryEnd -= setRwdContent;
    }
}
