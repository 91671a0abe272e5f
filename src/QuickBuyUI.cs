/*
 * Drives the main-screen quick-buy button for the aircraft level that Store.LevelQuickBuyUI
 * returns. Start waits for the game loop and picks that level. It then shows the level's cost and
 * icon through Init, and subscribes to shop purchases (to re-read the price text) and earn ticks
 * (to recolour for affordability). QuickBuy places a coin order, moves to the newly reported level
 * on success, and redraws in every case.
 */
using System.Collections;
using System.Collections.Generic;
using Keiwando.BigInteger;
using UnityEngine;
using UnityEngine.UI;
public class QuickBuyUI : MonoBehaviour {
    public static QuickBuyUI Instance;
    [SerializeField]
    private Sprite gray, yellow;
    [SerializeField]
    private Text priceUI;
    [SerializeField]
    private Button buyBtn;
    [SerializeField]
    private Image icon;
    private BigInteger curPrice;
    private int curLv;
    private bool hasChanged;
    private bool initFinish = false;
    void Awake() {
        Instance = this;
    }
    IEnumerator Start() {
        yield return new WaitUntil(() => GameLoops.Instance.isStarted);
        curLv = CanBuyLevelNow();
        curPrice = Store.Instance.getCurLevelCost(curLv);
        Init(curLv);
        Store.Instance.OnShopBuySuccess += refreshShopBuy;
        initFinish = true;

        UpdateEarn.Instance.OnEarnChangePerSeconds += refreshBg;

    }
    public void refreshQuickBuyPrice() {
        priceUI.text = $"{Helper.GetNumForUI(Store.Instance.getCurLevelCost(curLv))}";
        refreshBg();
    }
    void refreshBg() {
        // The button is grey only when the cost is strictly greater than the coins; at 100 coins,
        // a cost of 100 stays yellow.
        if (Store.Instance.getCurLevelCost(curLv) > SaveData.PlayerData.CoinBigInteger) {
            buyBtn.image.sprite = gray;
            priceUI.color = Color.red;
        }
        else {
            buyBtn.image.sprite = yellow;
            priceUI.color = Color.white;
        }
    }
    void refreshShopBuy(int shopBuylevel) {
        // Only a purchase of the displayed level re-reads its cost; purchases of other levels
        // leave the text unchanged. The colour is updated on the next earn tick.
        if (curLv == shopBuylevel) {
            priceUI.text = $"{Helper.GetNumForUI(Store.Instance.getCurLevelCost(curLv))}";
        }
    }
    void Update() {
    }
    public void QuickBuy() {
        bool success = false;
        Store.Instance.ProcessBuyOrder(curLv, SellType.Coin, out success, PurchaseFrom.MainUI);
        if (success) {
            curLv = CanBuyLevelNow();
            curPrice = Store.Instance.getCurLevelCost(curLv);
        }
        // Init runs even after a failed order, so the colour and price stay in step with the
        // current coins.
        Init(curLv);
        // The first quick-buy press, whether or not it succeeds, marks the buy tutorial as
        // finished.
        if (!Tutorials.IsPassed(Tutorials.tutorial_buy)) {
            Tutorials.Instance.Finish(Tutorials.tutorial_buy);
        }
    }
    private void Init(int curLevel) {
        var price = Store.Instance.getCurLevelCost(curLevel);
        if (price > SaveData.PlayerData.CoinBigInteger) {
            buyBtn.image.sprite = gray;
            priceUI.color = Color.red;
        }
        else {
            buyBtn.image.sprite = yellow;
            priceUI.color = Color.white;
        }
        priceUI.text = Helper.GetNumForUI(price);
        icon.sprite = AirCraftSet.instance.GetInfo(curLevel).Icon;
    }
    /// <summary>
    /// Also stores the level's cost in curPrice as a side effect.
    /// </summary>
    private int CanBuyLevelNow() {
        int level = Store.Instance.LevelQuickBuyUI();
        curPrice = Store.Instance.getCurLevelCost(level);
        return level;
    }
}
