/*
 * Fills a popup about a higher-level craft for level lv and wires its button to a rewarded video;
 * when the video finishes, the ad box reward is granted. Initialze must run before the button is
 * pressed.
 */
using Doozy.Engine.UI;
using UnityEngine;
using Doozy.Engine;
using Keiwando.BigInteger;
using Doozy.Engine.Progress;

public class AdGetMoreCraftUI:MonoBehaviour {
	[SerializeField]UIPopup pop_up;
    public void Initialze(int lv){
		pop_up.Data.SetButtonsCallbacks (()=>{
			EventPush.PushEvent("AD_GetMoreCrafts");
			if(Mediation.IsRewardVideoVisible()){
				Mediation.ShowRewardVideo(new RewardVideoComplete(adFinish=>{
					if (adFinish) {
						SaveData.SameDayAdRWdBoxDropTimes--;
						MergeAirCraft.DailyDrop.Instance.DeliverAdBoxRwd ();
						pop_up.Hide(false);
					}
				}));
			}else{
				PopUp.PopADNotPrepared ();
			}
		});

		var info = AirCraftSet.instance.GetInfo(lv);
        var title = string.Format("{0}", lv);
		var name = info.Name;
        // The localized template receives lv, lv + 1 and lv + 2; for lv 5 those are 5, 6 and 7.
        var desc = string.Format (I2.Loc.LocalizationManager.GetTermTranslation ("label_getHigherLevelCraft"), lv, lv + 1, lv + 2);
        var img = info.Icon;
        pop_up.Data.SetImagesSprites (img);
        pop_up.Data.SetLabelsTexts (title, name, desc);

    }
	
}
