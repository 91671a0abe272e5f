/*
 * Shows the reward popup for a newly unlocked craft and pays its unlock coins and gems, either
 * once for free or twice after a rewarded video. A local clicked flag is shared by both button
 * callbacks; once one path has started paying out, it stops a second claim. Both paths mark the
 * craft as in use and play the reward animation. Only when the animation ends do they credit the
 * player, hide the popup and clear showGetNewCraftState.
 */
using Doozy.Engine.UI;
using UnityEngine;

using I2.Loc;
using Doozy.Engine;
using Doozy.Engine.Progress;
using Keiwando.BigInteger;

public class GetNewCraftUI : MonoBehaviour {

    [SerializeField] UIPopup popup;

    public void Init(int index)
    {
        var info = AirCraftSet.instance.data[index];
        bool clicked = false;
        var lv = string.Format(I2.Loc.LocalizationManager.GetTermTranslation("label_craftPrefixLv"), info.Level);
        var name = info.Name;

        int _baseLV = AirCraftSet.instance.data[index].Level;
        // These bonus figures are only displayed. For level 3, coins are (15 + 2 * 2) * 10 = 190
        // and gems are (1 + 0.2) * 100 = 120.
        int extraCoin = (15 + (_baseLV - 1) * 2) * 10;
        float extraGEM = (1.0f + (_baseLV - 1) * 0.1f) * 100;
        string gemStr = string.Format("{0}", extraGEM);
        string coninStr = string.Format("{0}", extraCoin);

        BigInteger coinNum = info.UnlockBenefit().Item1;
        int gemNum = info.UnlockBenefit().Item2;

        string coinNumStr = Helper.GetNumForUI(coinNum);
        popup.Data.SetLabelsTexts(name, coinNumStr,string.Format("{0}",gemNum), lv, gemStr, coninStr);
        // The sprite comes from the player's highest reached level, not from the craft at index.
        popup.Data.SetImagesSprites(AirCraftSet.instance.GetInfo(SaveData.PlayerData.CurPlayerMaxLevel).Icon);

        popup.Data.SetButtonsCallbacks(() =>
        {
            if (clicked) return;
            clicked = true;
            MainUI.Instance.SetCurUsingCraftUI(index);
            
            PopUp.PopOutGetRwd(1, 1, ()=>{
                SaveData.PlayerData.GEMS += gemNum;
                SaveData.PlayerData.CoinBigInteger += coinNum;
                popup.Hide(false);                      
                checkIfShowLevelRwdTut();
                MergeAirCraft.Context.showGetNewCraftState = false;
            });

            MainUI.Instance.ShowTutStartGame();
        },() => {
            if (clicked) return;
			EventPush.PushEvent ("AD_DoubleGetNewCraftRwd");
			if (!Mediation.IsRewardVideoVisible ()) {
				PopUp.PopUpTips (I2.Loc.LocalizationManager.GetTermTranslation ("tips_AdNotPrepared"));
				return;
			}

			Mediation.ShowRewardVideo (new RewardVideoComplete (adFinish => {
				if (adFinish) {
					// The flag is set only once the ad finishes, so a skipped ad leaves both
					// buttons usable.
					clicked = true;
					MainUI.Instance.SetCurUsingCraftUI(index);
					PopUp.PopOutGetRwd(1, 1, ()=>{
						SaveData.PlayerData.CoinBigInteger += 2*coinNum;
						SaveData.PlayerData.GEMS += 2*gemNum;
						popup.Hide (false);
						checkIfShowLevelRwdTut();
						MergeAirCraft.Context.showGetNewCraftState = false;
					});

					MainUI.Instance.ShowTutStartGame();
				}
			}));
		});
    }

    private void checkIfShowLevelRwdTut() {
        Tutorials.Instance.OnCloseNewCraftView();
    }

}
