/*
 * Offers coins for a rewarded video. The amount is ADExchangeCoinsTime times the current base
 * benefit; it is shown on the label and paid after the reward animation.
 */
using UnityEngine;
using Doozy.Engine.UI;
using Doozy.Engine;
using Doozy.Engine.Progress;
using Keiwando.BigInteger;

public class Exchange2CoinUI : MonoBehaviour {
	[SerializeField]UIPopup pop_up;
	 void Start(){
		pop_up.Data.SetLabelsTexts (string.Format("{0}",Helper.GetNumForUI(curBenefitsAd())));
		pop_up.Data.SetButtonsCallbacks( delegate() {
			EventPush.PushEvent ("AD_Add_Coin");
			if (Mediation.IsRewardVideoVisible()) {
				Mediation.ShowRewardVideo (giveCoins ());
			} else {
				PopUp.PopADNotPrepared ();
			}
		});
	}
    RewardVideoComplete giveCoins() {
        return new RewardVideoComplete(adfinished =>
        {
            if (adfinished)
            {
                SaveData.SameDayAd2CoinsTimes++;

                PopUp.PopOutGetRwd(1, 0, () =>
                {
                    pop_up.Hide(false);

                    // The amount is recomputed here instead of reusing the label value, so the
                    // payout follows the benefit at the moment the animation ends.
                    var reward = curBenefitsAd();
                    UpdateEarn.Instance.AddCoin(reward);
                });
                Singleton<PlayerAssetsUI>.Instance.OnAddCoinGemTimesChange();
            }
        });
    }

	BigInteger curBenefitsAd(){
		BigInteger ADTime = new BigInteger (FormulaVariable.instance.ADExchangeCoinsTime);
		BigInteger curBenefit = UpdateEarn.Instance.GetCurOrigiBenefit ();
		// For example, a factor of 30 and a benefit of 100 give 3000 coins.
		return ADTime * curBenefit;
	}
}
