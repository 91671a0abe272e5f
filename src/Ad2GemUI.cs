/*
 * Offers gems for watching a rewarded video. The popup shows the gem amount, and its button plays
 * the ad when one is ready or shows the not-prepared tip otherwise.
 */
using UnityEngine;
using Doozy.Engine.UI;
using Doozy.Engine;
using Keiwando.BigInteger;
using Doozy.Engine.Progress;
using UnityEngine.Events;

public class Ad2GemUI : MonoBehaviour {

	[SerializeField]UIPopup pop_up;

    // Use this for initialization
    void Start () {
		int gem = FormulaVariable.instance.AdExchangeGEM;
		pop_up.Data.SetLabelsTexts (string.Format ("{0}", gem));

		pop_up.Data.SetButtonsCallbacks( delegate() {
			EventPush.PushEvent ("AD_Add_Gem");
			if (Mediation.IsRewardVideoVisible()) {
				Mediation.ShowRewardVideo (new RewardVideoComplete((bool adfinished) => {
					if (adfinished) {
						// The daily count rises as soon as the ad finishes. The gems themselves
						// are added only in the animation callback.
						SaveData.SameDayAd2GemTimes++;
						
						PopUp.PopOutGetRwd(0, 1,()=>{
							pop_up.Hide(false);
							UpdateEarn.Instance.AddGem(gem);
						});
						Singleton<PlayerAssetsUI>.Instance.OnAddCoinGemTimesChange ();
					}
				}));
			} else {
				PopUp.PopADNotPrepared ();
			}
		});
    }
}
