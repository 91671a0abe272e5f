/*
 * Shows the sign-in calendar and lets the player claim today's reward, either plainly or doubled
 * after a rewarded video. Setup waits in a coroutine until the game loop has started. It then
 * subscribes refresh to SignIn.OnSignIn, which redraws the days after a claim, and OnDestroy
 * removes that handler. Both claim paths first require TimeValidator to report a validated time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Doozy.Engine.UI;
using Doozy.Engine;
using Doozy.Engine.Progress;

public class SignInUI : MonoBehaviour {
    SignIn signIn;

    [SerializeField] List<DayUI> daysUI;
    [SerializeField] GameObject adGetBtn;
	[SerializeField] GameObject todayHasSignedText;
    [SerializeField] CanvasGroup buttonCanvasGroup;
	[SerializeField] UIPopup popup;

    private void Awake() {
        
    }

    private IEnumerator Start() {
		yield return new WaitUntil (() => {
			return GameLoops.Instance.isStarted;
		});

        signIn = SignIn.Instance;
        signIn.OnSignIn += refresh;
        signIn.CheckTime();

        // Counts the signed days. When signed days come first, the count is the first unsigned
        // slot; with days 1 and 2 signed, the index is 2.
        int firstNotSignedIndex = 0;
        for (int i = 0; i < daysUI.Count; i++) {
            daysUI[i].Init(signIn.Records[i]);
            if (signIn.Records[i].signed) {
                firstNotSignedIndex++;
            }
        }

        adGetBtn.SetActive(!signIn.HasSignedToday());
		todayHasSignedText.SetActive (signIn.HasSignedToday ());

        int index = firstNotSignedIndex;
        // Only an unclaimed day, when today is not yet signed, gets the claimable style.
        if (signIn.HasSignedToday() == false && signIn.Records[index].signed == false) {
            daysUI[index].SetCanSignStyle();
        }
    }

    public void OnClickGetSignInRwd() {
        EventPush.PushEvent("Normal_SignIn");

		if (!TimeValidator.Instance.IsValidated) {
			EventPush.PushEvent ("UnValidated_SignIn");
			PopUp.PopUpTips (I2.Loc.LocalizationManager.GetTermTranslation ("tips_checkNetWork"));
			return;
		}

        signIn.DeliverSignInRwd();    
    }

    public void OnClickDoubleGet() {
        EventPush.PushEvent("AD_SignIn");
		if (!TimeValidator.Instance.IsValidated) {
			EventPush.PushEvent ("UnValidated_SignIn");
			PopUp.PopUpTips (I2.Loc.LocalizationManager.GetTermTranslation ("tips_checkNetWork"));
			return;
		}


        if (!Mediation.IsRewardVideoVisible()) {
            PopUp.PopUpTips(I2.Loc.LocalizationManager.GetTermTranslation("tips_AdNotPrepared"));
            return;
        }

        // The success event is pushed whenever the callback runs, but giveRwd doubles the reward
        // only if the ad finished.
        Mediation.ShowRewardVideo (new RewardVideoComplete(adFinish => {
            EventPush.PushEvent("AD_SignIn_Success");
            giveRwd(adFinish);
        })) ;
    }


    private void giveRwd(bool adFinish) {
		if (adFinish) {
            signIn.DoubleGet();
        }
	}

    void refresh() {
        Singleton<PlayerAssetsUI>.Instance.RefreshAsset();

        #region reset canvasGroup
        // Hides and disables the button group after a claim; nothing here restores it.
        buttonCanvasGroup.alpha = 0f;
        buttonCanvasGroup.interactable = false;
        #endregion

        for (int i = 0; i < daysUI.Count; i++) {
            daysUI[i].Init(signIn.Records[i]);
        }

        todayHasSignedText.SetActive(signIn.HasSignedToday());
    }

    void OnApplicationFocus(bool focusStatus) {
       
        // Losing application focus hides the enclosing popup, if there is one.
        if (focusStatus == false) {
			var pop = GetComponentInParent<UIPopup>();
            if (pop) pop.Hide(false);
            Debug.Log("close sign in");
        }
    }

    private void OnDestroy()
    {
        signIn.OnSignIn -= refresh;
    }
}
