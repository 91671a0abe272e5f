/*
 * Lets the player pick a wingman before entering the game. If WingmanSystem reports the partner as
 * already used, an ad is required and the ad icon and close button appear; otherwise the partner
 * is applied for free and saved. A successful pick invokes the caller's finishedAD action, while
 * the second button enters GameScene without a partner.
 */
using UnityEngine;
using Doozy.Engine.UI;
using Doozy.Engine;
using Keiwando.BigInteger;
using Doozy.Engine.Progress;
using System;

public class GetPartnerUI:MonoBehaviour {
	[SerializeField] UIPopup popup;
	[SerializeField] GameObject p1, p2,adIcon,closeBtn;

    public void Init (System.Action finishedAD) {
		// The reset leaves no partner selected unless a pick succeeds.
		GameDontDestroy.instance.PartnerIndex = 0;

		int partnerId = WingmanSystem.GetPartnerID ();

		adIcon.SetActive (WingmanSystem.IfUsedWingman(partnerId));
		closeBtn.SetActive (WingmanSystem.IfUsedWingman(partnerId));
		p1.SetActive (partnerId == 1);
		p2.SetActive (partnerId == 2);

		popup.Data.SetButtonsCallbacks (() => {
			EventPush.PushEvent ("Click_Partner");
			if (WingmanSystem.IfUsedWingman (partnerId)) {
				adGetWingman (finishedAD, partnerId);
			} else {
				applyWingman (finishedAD, partnerId);
			}
		},()=>{
			SceneTransition.Instance.TransformTo("GameScene");
			Context.RecentlyUsePartner = false;
			MainUI.enterGameTimes++;
		});
    }

	/// <summary>
	/// Only the free path calls WingmanSystem.Save.
	/// </summary>
	void applyWingman(System.Action finishedAD,int partnerId){
		WingmanSystem.Save ();
		GameDontDestroy.instance.PartnerIndex = partnerId;
		finishedAD.Invoke ();
		popup.Hide (false);
	}

	void adGetWingman(System.Action finishedAD,int partnerId){
		if (Mediation.IsRewardVideoVisible ()) {
			EventPush.PushEvent ("AD_Partner");
			Mediation.ShowRewardVideo (new RewardVideoComplete(adfinished=>{
				if (adfinished) {
					GameDontDestroy.instance.PartnerIndex = partnerId;
					finishedAD.Invoke();
					popup.Hide(false);
				}
			}));
		} else {
			PopUp.PopADNotPrepared ();
		}
	}

}
