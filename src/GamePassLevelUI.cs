/*
 * Runs the normal-level clear panel. Show reports the clear, advances the saved level and locks
 * the buttons. OnShowGem then counts up bonus gems on boss levels before unlocking them. The plain
 * reward adds rewardGem and the run's coins to the save, while a finished reward video triples
 * both before the same popup and return to the menu.
 */
using DG.Tweening;
using Keiwando;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 普通关卡通过界面
/// </summary>
public class GamePassLevelUI : MonoBehaviour {
    public GameObject rewardBtns;
    public Text levelText;
    public Text reward;
    public Text rewardCoin;
    public Text PassBossLevel;
    public Transform passBossTips;

    /// <summary>
    /// Base gem reward. It is reset in Show, raised by GemPlus and multiplied after a finished
    /// reward video.
    /// </summary>
    private int rewardGem = 2;
    AudioSource audioSource;

    //获得领取奖励，返回到主界面
    public void Show( bool isSuccess) {
        EventPush.PushEventWithLabel("Pass_Level", GameController.Instance.level.ToString());


        if (audioSource == null) { audioSource = GetComponent<AudioSource>(); }
        audioSource.Play();

        //根据关卡奖励金币数量
        rewardGem = 2;
        levelText.text = string.Format(I2.Loc.LocalizationManager.GetTermTranslation("p_lv_num"), GameController.Instance.level);
        reward.text = rewardGem.ToString();
        rewardCoin.text = Helper.GetNumForUI(PlayerController.Instance.GetCoin());
        // The buttons stay locked until GemPlus finishes, so a reward can't be claimed during the
        // count-up.
        GetComponent<CanvasGroup>().interactable = false;

        //XSSDK接口 通关关卡
        GartaLioCallback.Instance.reportLevel(SaveData.PlayerData.CurPlayingLevel);
        // Incremented after the analytics report, so that report gets the level just cleared and
        // GameCenter gets the next one.
        SaveData.PlayerData.CurPlayingLevel++;

        Singleton<GameCenter>.Instance.ReportLevel(SaveData.PlayerData.CurPlayingLevel);
        //通关关卡
        GartaLioCallback.Instance.PassLevel();
    }

    public void OnShowGem()
    {
        //BOSSlv
        if (KitSpawner.Instance.LevelType == 1)
        {
            // On boss levels the tip panel slides 630 units right with an overshoot ease, and the
            // count-up starts only when that tween completes.
            passBossTips.DOBlendableLocalMoveBy(Vector3.right *630, 1f).SetEase(Ease.OutBack).OnComplete(()=> {
                StartCoroutine(GemPlus(FormulaVariable.instance.BossLevelGemPlus));
            });
        }
        else
        {
            StartCoroutine(GemPlus(0));
        }
    }
    /// <summary>
    /// Adds one gem every 0.1 s with a shake and a sound; for example, a bonus of 3 turns 2 into 5
    /// over 0.3 s. A count of 0 unlocks the buttons at once.
    /// </summary>
    System.Collections.IEnumerator GemPlus(int _count)
    {
        if (_count == 0)
        {
            GetComponent<CanvasGroup>().interactable = true;
        }

        for (int i = 0; i < _count;i++)
        {
            rewardGem += 1;
            reward.text = rewardGem.ToString();
            reward.color = new Color(1, 0.941176471f, 0);
            reward.transform.DOShakeScale(0.1f, 1, 2);//震动钻石数
            AudioController.instance.PlayGem();
            yield return new WaitForSeconds(0.1f);
        }
        GetComponent<CanvasGroup>().interactable = true;
    }

    public void OnClickReward() {
        GetComponent<CanvasGroup>().interactable = false;

        PopOutGetRwd(PlayerController.Instance.CoinCount, 1, () =>
        {
            SaveData.PlayerData.GEMS += rewardGem; 
            SaveData.PlayerData.CoinBigInteger += PlayerController.Instance.GetCoin();
            BackToMainMenu();
        });
    }

    public void OnClickDoubleReward()
    {
        EventPush.PushEvent("AD_PassLvDoubleRwd");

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
        if (adFinish)
        {

            // Triples the total including any boss bonus; for example, 5 gems become 15.
            rewardGem *= 3;
            GetComponent<CanvasGroup>().interactable = false;

            PopOutGetRwd(PlayerController.Instance.CoinCount, 1, () =>
            {
                SaveData.PlayerData.GEMS += rewardGem;
                SaveData.PlayerData.CoinBigInteger += PlayerController.Instance.GetCoin() * 3;
                BackToMainMenu();
            });
        }
    }

    void BackToMainMenu()
    {
        SceneTransition.Instance.TransformTo("UITestScene");
        // Unlike the other result panels, this waits until the saved level exceeds 10, checked
        // after Show's increment.
        if (Mediation.IfShowInterstial() && SaveData.PlayerData.CurPlayingLevel > 10)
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
