/*
 * Screen shown when a challenge level is lost. Show logs the failure with the level name, picks a
 * random tip, plays the sound and shows the level name. It offers an extra reward after more than
 * four waves, and saves and reports a new best wave. The double-reward button plays a rewarded
 * video, and a finished video shows a coin popup whose callback adds twice the run's coins before
 * returning to the menu scene.
 */
using I2.Loc;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GameChallengeOverUI : MonoBehaviour
{
    public List<LocalizedString> passLevelTips;
    public Text waveText;
    public Text passLevelTextTips;

    AudioSource audioSource;

    public void Show()
    {
        var level = MergeAirCraft.Context.curPlayingChallengeLevel;
        EventPush.PushEventWithLabel("Challenge_Fail",KitController.Instance.specialLevels[level].levelName);
        passLevelTextTips.text = passLevelTips[Helper.RandomRange(0, passLevelTips.Count)];
        // The AudioSource is fetched on first Show and cached after that.
        if (audioSource == null)
        {
            audioSource = GetComponent<AudioSource>();
        }

        audioSource.Play();
        waveText.text = KitController.Instance.specialLevels[level].levelName;

        // The wave must be more than four, for example 5 or more.
        if (KitSpawner.Instance.CurrentWave() >4)
        {
            PopUp.PopOutExtraRWD(KitSpawner.Instance.CurrentWave());
        }
        // The best wave is saved and reported only when it beats the stored value.
        if (KitSpawner.Instance.CurrentWave() > SaveData.PlayerData.BestChallenge)
        {
            SaveData.PlayerData.BestChallenge = KitSpawner.Instance.CurrentWave();
            GameCenter.Instance.ReportChallenge(SaveData.PlayerData.BestChallenge);
        }
    }

    public void OnClickBackToMenu()
    {
        BackToMainMenu();
    }

    public void OnClickDoubleReward()
    {
        EventPush.PushEvent("AD_ChallengeDoubleRwd");
        if (!Mediation.IsRewardVideoVisible())
        {
            PopUp.PopUpTips(LocalizationManager.GetTranslation("tips_AdNotPrepared"));
            return;
        }

        Mediation.ShowRewardVideo((bool adFinish) =>
        {
            giveRwd(adFinish);
        });
    }

    private void giveRwd(bool adFinish)
    {
        if (adFinish)
        {
            // Coins are added, and the scene left, only in the popup's callback. An unfinished
            // video keeps the player on this screen.
            PopOutGetRwd(PlayerController.Instance.CoinCount, 0, () =>
            {
                SaveData.PlayerData.CoinBigInteger+=(PlayerController.Instance.GetCoin() * 2);
                BackToMainMenu();
            });
        }
    }

    void BackToMainMenu()
    {
        SceneTransition.Instance.TransformTo("UITestScene");
        // The interstitial ad is considered only once the current playing level is 5 or more.
        if (Mediation.IfShowInterstial() && SaveData.PlayerData.CurPlayingLevel >= 5)
            Mediation.ShowInterstitial(Mediation.config.Slot_ID_Interstitial_1);
    }

    void PopOutGetRwd(int coin = 0, int gem = 0, UnityAction animaFinished = null)
    {
        PopUp.PopOutGetRwd(coin, gem, animaFinished);
    }
}
