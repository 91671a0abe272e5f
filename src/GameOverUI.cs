/*
 * Fills the normal-mode failure panel and offers a reward video to keep the coins collected during
 * the run. When there are no coins, the ad button is hidden. Both ways out switch to the menu
 * scene and may show an interstitial.
 */
using MergeAirCraft;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Game over ui.
/// </summary>
public class GameOverUI : MonoBehaviour {

    public Text levelText;
    public Text failTips;
    public GameObject back;
    public Text coinText;

    AudioSource audioSource;

    [SerializeField] private UnityEngine.UI.Button adBtn;
    /// <summary>
    /// Localisation terms; Show picks one by a random index for the failure hint.
    /// </summary>
    string[] tips = new string[] { "fail_tips_1", "fail_tips_2", "fail_tips_3", "fail_tips_4" };


    public void Show()
    {
        EventPush.PushEventWithLabel("Fail_Level", GameController.Instance.level.ToString());

        if (audioSource == null) { audioSource = GetComponent<AudioSource>(); }
        audioSource.Play();

        levelText.text = string.Format( I2.Loc.LocalizationManager.GetTermTranslation("p_lv_num"), GameController.Instance.level);
        failTips.text = I2.Loc.LocalizationManager.GetTermTranslation(tips[Helper.RandomRange(0, tips.Length)]);

        // The run's coin count decides whether there is anything to recover, so the ad button
        // appears only when it is above zero.
        if (PlayerController.Instance.CoinCount > 0)
        {
            coinText.text = string.Format(I2.Loc.LocalizationManager.GetTermTranslation("get_coin_num_label"), Helper.GetNumForUI(PlayerController.Instance.GetCoin()));
            adBtn.gameObject.SetActive(true);
        }
        else
        {
            coinText.text = "";
            adBtn.gameObject.SetActive(false);
        }
            
    }

    public void OnClickBack() {

        BackToMainMenu();
    }

    public void OnClickAd() {
        EventPush.PushEvent("AD_Recycle_Coin");

        if (Mediation.IsRewardVideoVisible())
        {
            // Coins are added to the saved balance only when the video finished, and only after
            // the popup animation ends; otherwise the panel stays open.
            Mediation.ShowRewardVideo((adFinished) => 
            {
                if (adFinished)
                {
                    PopOutGetRwd(PlayerController.Instance.CoinCount, 0, () =>
                    {
                        SaveData.PlayerData.CoinBigInteger += PlayerController.Instance.GetCoin();
                        BackToMainMenu();

                    });
                }
            }, null);
        }
        else
        {
            PopUp.PopADNotPrepared();
        }
    }

    void BackToMainMenu()
    {
        SceneTransition.Instance.TransformTo("UITestScene");
        // Interstitials need both the mediation check and a saved level of 5 or higher.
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
