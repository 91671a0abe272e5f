/*
 * Pays the offline coin reward, either plain or doubled after a rewarded video. Closing the popup
 * clears MainUI.HasOfflineUI so that PopUp.PopOutOffLineEarn can show it again.
 */
using UnityEngine;
using Doozy.Engine.UI;
using Doozy.Engine;
using Keiwando.BigInteger;
using Doozy.Engine.Progress;

public class OfflineEarnUI:MonoBehaviour {
	[SerializeField] UIPopup popUp;

	public void Init(BigInteger rwd){
		popUp.Data.SetButtonsCallbacks (() => {
			PopUp.PopOutGetRwd(1,0,()=>{
				// Coins are added only when the reward animation ends, while the popup hides right
				// away.
				SaveData.PlayerData.CoinBigInteger += rwd;
			});
			if (popUp != null) {
				popUp.Hide (false);
				MainUI.HasOfflineUI = false;
			}
		}, () => {
			EventPush.PushEvent ("Gem_2TimesOffLineRwd");
			if (!Mediation.IsRewardVideoVisible()) {
				PopUp.PopUpTips (I2.Loc.LocalizationManager.GetTermTranslation("tips_AdNotPrepared"));
				return;
			}

			Mediation.ShowRewardVideo (new RewardVideoComplete(adFinish=>{
				if (adFinish) {
					PopUp.PopOutGetRwd(1,0,()=>{
						SaveData.PlayerData.CoinBigInteger += 2*rwd;
					});
					popUp.Hide (false);
					MainUI.HasOfflineUI = false;
				}
			}));
		});
		popUp.Data.SetLabelsTexts (Helper.GetNumForUI(rwd));
	}	
}
