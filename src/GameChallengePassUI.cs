/*
 * Shows the result panel after a challenge level is cleared and pays out its rewards. Show grants
 * the gem reward and the collected coins straight away, updates the best-wave record and reports
 * the clear. The back button then returns to the menu after a reward popup. After a finished
 * reward video, the same gem amount and the collected coins are added again before returning.
 */
using Coffee.UIExtensions;
using DG.Tweening;
using MergeAirCraft;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 挑战关通过结算界面
/// </summary>
public class GameChallengePassUI : MonoBehaviour
{
    public GameObject rewardBtns;
    public Text waveText;
    public Text rewardGem;
    public GameObject doubleBtn;

    AudioSource audioSource;
    //获得领取奖励，返回到主界面
    public void Show()
    {
        // The same index selects both the analytics label and the level name shown on the panel.
        int levelIndex = Context.curPlayingChallengeLevel;
        //上报通过特殊关卡
        EventPush.PushEventWithLabel("Challenge_Success", KitController.Instance.specialLevels[levelIndex].levelName);


        if (audioSource == null) { audioSource = GetComponent<AudioSource>(); }
        audioSource.Play();

        waveText.text = KitController.Instance.specialLevels[levelIndex].levelName;
        // giveRwd repeats this exact lookup, so both payouts use one gem amount.
        int gemReward = RemoteSettingHandler.GetRemoteSettingINT(RemoteSettingHandler.SpecialLevelGemRwd, FormulaVariable.instance.speicalLevelPassGemRwd);
        SaveData.PlayerData.GEMS += gemReward;

        //float時代 每次挑戰結束均會增加資源
        PlayerController.Instance.GetCoin();
        SaveData.PlayerData.CoinBigInteger += PlayerController.Instance.GetCoin();
        rewardGem.text = string.Format("X{0}", gemReward);

        doubleBtn.SetActive(true);

        //发放超出波次部分奖励
        if (KitSpawner.Instance.CurrentWave() > 4)
        {
            PopUp.PopOutExtraRWD(KitSpawner.Instance.CurrentWave());
        }
        //刷新最高波次记录
        if (KitSpawner.Instance.CurrentWave() > SaveData.PlayerData.BestChallenge)
        {
            SaveData.PlayerData.BestChallenge = KitSpawner.Instance.CurrentWave();
            Singleton<GameCenter>.Instance.ReportChallenge(SaveData.PlayerData.BestChallenge);
        }

        //XSSDK接口 通关关卡
        GartaLioCallback.Instance.PassLevel();
    }

    public void OnClickBackToMenu()
    {
        // Disabling the button group first stops a second tap from starting another popup and
        // payout.
        rewardBtns.GetComponent<CanvasGroup>().interactable = false;
        PopOutGetRwd(0, 1, () => {
            BackToMainMenu();
        });
    }

    public void OnClickDoubleReward()
    {
        EventPush.PushEvent("AD_ChallengeDoubleRwd");

        if (Mediation.IsRewardVideoVisible())
        {
            Mediation.ShowRewardVideo((adFinish) => { giveRwd(adFinish); }, null);
        }
        else
        {
            PopUp.PopUpTips(I2.Loc.LocalizationManager.GetTermTranslation("tips_AdNotPrepared"));
        }
    }

    void giveRwd(bool adFinish)
    {
        // A skipped or failed video grants nothing and leaves the buttons usable.
        if (adFinish)
        {
            rewardBtns.GetComponent<CanvasGroup>().interactable = false;
            PopOutGetRwd(0, 1, () => 
            {
                int rewardNum = RemoteSettingHandler.GetRemoteSettingINT(RemoteSettingHandler.SpecialLevelGemRwd, FormulaVariable.instance.speicalLevelPassGemRwd);
                SaveData.PlayerData.GEMS += rewardNum;
                SaveData.PlayerData.CoinBigInteger += PlayerController.Instance.GetCoin();
                BackToMainMenu();
            });
        }
    }

    void BackToMainMenu()
    {
        SceneTransition.Instance.TransformTo("UITestScene");
        // The scene change is requested before the interstitial check, and interstitials are shown
        // only from saved level 5 upward.
        if (Mediation.IfShowInterstial() && SaveData.PlayerData.CurPlayingLevel >= 5)
        {
            Mediation.ShowInterstitial(Mediation.config.Slot_ID_Interstitial_1);
        }
    }

    /// <param name="coin">金币数量</param>
    /// <param name="gem">钻石数量</param>
    /// <param name="animaFinished">动画结束之后执行的回调</param>
    void PopOutGetRwd(int coin = 0, int gem = 0, UnityAction animaFinished = null) 
    {
        PopUp.PopOutGetRwd(coin, gem, animaFinished);
    }
}
