/*
 * Static entry point for the game's popups. Each method fetches a named Doozy UIPopup, shows it
 * directly or through the UIPopupManager queue, and passes parameters to the controller component
 * found in its children. A single PopUp instance is created from Resources when the first tip is
 * shown, and its Update drives the timer that throttles tips. Reward flows in other classes call
 * PopOutGetRwd and credit the player in its animaFinished callback.
 */
using UnityEngine;
using Spine.Unity;
using Doozy.Engine;
using Doozy.Engine.UI;
using UnityEngine.Events;
using Doozy.Engine.Progress;
using Keiwando.BigInteger;

public class PopUp:MonoBehaviour {
    /// <summary>
    /// Set only by PopUpTips; it holds the object whose counter throttles tips.
    /// </summary>
    public static PopUp Instance;
    public static string AccelerateIncome = "AccelerateIncome";
    public static string DrawLottery = "DrawLottery";
    public static string SignIn = "SignIn";
    static bool popOutAd2Coin;

    public static void PopUpTips(string message){
        if (Instance == null) {
            PopUp inst = Instantiate(Resources.Load<PopUp> ("PopUp/popUp"));
            inst.gameObject.name = "PopUp";
            Instance = inst;
        }

        // A new tip is dropped while the timer is still non-negative, so at most one tip appears
        // per second. The counter starts at -1, so the first call passes.
        if (Instance.counter >= 0) {
            return;
        }
        Instance.counter = 1f;
        var tips = Instantiate (Resources.Load<PopUpTipsUI> ("PopUp/Tips"));
        // The tip stretches to fill the AirCraft canvas because both offsets are zeroed.
        tips.transform.SetParent (UICanvas.GetUICanvas("AirCraft").transform);
        var rect = tips.GetComponent<RectTransform> ();
        rect.localScale = Vector3.one;
        rect.offsetMin = Vector2.zero;
        rect.offsetMax = Vector2.zero;

        tips.setMessage (message);
    }


    internal static GameObject ShowBubble(string desc, Transform parent, Vector3 position) {
        var bubble = Instantiate(Resources.Load("PopUp/Bubble")) as GameObject;
        bubble.GetComponent<BubbleUI> ().Initialze (desc, parent, position);
        return bubble;
    }

    /// <summary>
    /// coin and gem go to the CoinGenerator, which calls animaFinished when its animation ends and
    /// then the closing callback. If the PopUp_GetRwd popup cannot be found, nothing is shown and
    /// animaFinished is never called.
    /// </summary>
    public static void PopOutGetRwd(int coin = 0,int gem = 0,UnityAction animaFinished = null,bool rayCast=false){
        var _popUpGetRwd = UIPopup.GetPopup ("PopUp_GetRwd");
        if (_popUpGetRwd == null) {
            return;
        }

        _popUpGetRwd.Show ();
        // The overlay catches touches unless rayCast is true, so by default input behind the popup
        // is blocked.
        _popUpGetRwd.Overlay.RectTransform.GetComponent<UnityEngine.UI.Image> ().raycastTarget = !rayCast;

        var generator = _popUpGetRwd.GetComponentInChildren<CoinGenerator> (true);
        generator.Init(coin,gem,animaFinished,()=>{
            _popUpGetRwd.Hide(false);
            MainUI.ShowTutAccelerate();
        });
    }

    /// <summary>
    /// Seconds left before another tip may show; Update lowers it every frame.
    /// </summary>
    float counter = -1;
    void Update(){
        if (Instance) {
            Instance.counter -= Time.deltaTime;
        }
    }

    //* popUp window group control
    public static bool HasPopupInScene(){
        // Looks only at the popup manager's current visible queue popup.
        return UIPopupManager.CurrentVisibleQueuePopup != null;
    }

    internal static void PopOutGetFish(SkeletonDataAsset _skeletonData, params string []info) {
        var pop = UIPopup.GetPopup ("NewFish");
        pop.GetComponentInChildren<SkeletonGraphic>(true).skeletonDataAsset = _skeletonData;
        // Expects at least two strings; the first two fill the labels.
        pop.Data.SetLabelsTexts (info[0], info[1]);
        pop.Show ();
    }

    internal static void PopOutGetMoreIncome() {
        showAd2Coin ();
    }
 
    static void showAd2Coin() {
        var pop = UIPopup.GetPopup ("ExchangeCoins");
        // The popup's own AddToPopupQueue setting is passed, so that setting decides whether it
        // waits in the queue.
        UIPopupManager.ShowPopup (pop, pop.AddToPopupQueue);
    }


    public static void PopOutExtraRWD(int lv){
        var pop = UIPopup.GetPopup ("BreakRecords");
        pop.Show ();
        pop.GetUIController<BreakRecordsUI> ().Init (lv);
    }

    public static void PopUpADGetMoreCraft(int lv){
        var pop = UIPopup.GetPopup ("ADGetMoreCraft");
        pop.Show ();
        pop.GetUIController<AdGetMoreCraftUI> ().Initialze (lv);
    }

    #region payment dependency
    /// <summary>
    /// Coin value of a gem exchange: GemExchangeCoinsTime times the current base benefit. For
    /// example, 60 and 50 give 3000.
    /// </summary>
    static BigInteger curBenefitsUseGem(){
        BigInteger minuteTime = new BigInteger(FormulaVariable.instance.GemExchangeCoinsTime);
        BigInteger curBenefit = UpdateEarn.Instance.GetCurOrigiBenefit();
        return minuteTime * curBenefit;
    }
    #endregion

    public static void PopADNotPrepared(){
        PopUpTips ( I2.Loc.LocalizationManager.GetTermTranslation ("tips_AdNotPrepared"));
    }
    internal static void PopOutAd2GEM() {
        var pop = UIPopup.GetPopup ("AD2Gems");
        pop.Show ();
    }

    internal static UIPopup PopOutInQueue(string popupName) {
        var pop = UIPopup.GetPopup (popupName);
        UIPopupManager.ShowPopup (pop, pop.AddToPopupQueue);
        return pop;
    }

    internal static void PopOut(string popupName) {
        var pop = UIPopup.GetPopup (popupName);
        pop.Show ();
    }

    internal static void PopUpFreeLevelUp(int level,System.Action<bool,int>callback) {
        var pop = UIPopup.GetPopup ("FreeLevelUp");
        pop.Show ();
        pop.transform.GetComponentInChildren<FreeADLevelUp> (true).Init (level,callback);
    }

    public static void PopUpDropPackage(string desc, string content, PackageType _type) {
        var pop = UIPopup.GetPopup ("DropPackage");
        pop.Show ();
        pop.transform.GetComponentInChildren<DropPackageUI> (true).Init (desc, content, _type);
    }

    public static void PopOutOffLineEarn(BigInteger rwd){
        // The flag blocks a second offline popup until OfflineEarnUI clears it on close.
        if (MainUI.HasOfflineUI) return;

        var pop =  UIPopup.GetPopup("OffLineEarning");
        UIPopupManager.ShowPopup (pop, pop.AddToPopupQueue);
        // Init runs right after queuing, so the buttons and label are set even while the popup
        // waits.
        pop.GetComponentInChildren<OfflineEarnUI> (true).Init (rwd);
        MainUI.HasOfflineUI = true;
    }

    public static void PopUpRateInfo() {
        var _popUp =UIPopup.GetPopup("UIPopup_RateInfo");
        if (_popUp == null) {
            return;
        }

        _popUp.Data.SetButtonsCallbacks(() => {
            if(_popUp!=null) _popUp.Hide(false);
        });
        _popUp.Show ();
    }

    public static UIPopup PopUpNewCraft(int index) {
        var pop =  UIPopup.GetPopup("GetaNewAirCraft");
        UIPopupManager.ShowPopup (pop, pop.AddToPopupQueue);
        pop.GetComponentInChildren<GetNewCraftUI> (true).Init (index);
        return pop;
    }

    public static void PopUpCongraRwd(Sprite content,string desc, System.Action get) {
        var _popUpCongraRwd = UIPopup.GetPopup ("PopUp_CongraGetRwd");
        if (_popUpCongraRwd == null) {
            return;
        }

        _popUpCongraRwd.Show();
        // The popup hides before get is called, and a null get is skipped.
        _popUpCongraRwd.Data.SetButtonsCallbacks (() => {
            if (_popUpCongraRwd != null) {
                _popUpCongraRwd.Hide (false);
                get?.Invoke();
            }
        });
        _popUpCongraRwd.Data.SetImagesSprites(content);
        _popUpCongraRwd.Data.SetLabelsTexts(desc);
    }

    public static void PopUpGetPartner(System.Action finishedAD){
        var pop = UIPopup.GetPopup ("AdGetPartner");
        pop.Show ();
        pop.GetComponentInChildren<GetPartnerUI> (true).Init (finishedAD);
    }

    public static void PopUpGetWeaponInQueue(){
        // Queued without initializing its controller; PopUpGetNewThings returns the controller for
        // callers that need to fill it.
        UIPopupManager.ShowPopup (UIPopup.GetPopup("UnlockNewThings"),true);
    }

    /// <summary>
    /// Returns the instance of UnlockedNewThings's PopUp
    /// </summary>
    /// <returns></returns>
    public static PopupUnlockNewThings PopUpGetNewThings() {
        var pop = UIPopup.GetPopup("UnlockNewThings");
        UIPopupManager.ShowPopup(pop, false, true);
        return pop.GetUIController<PopupUnlockNewThings>();
    }
}

public static class UIPopExtension {
    /// <summary>
    /// Inactive children are searched too, so controllers on hidden popup content are found.
    /// </summary>
    public static T GetUIController<T>(this UIPopup pop) {
        return pop.GetComponentInChildren<T> (true);
    }
}
