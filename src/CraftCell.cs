/*
 * Shows one craft store item inside a FancyScrollView cell: its icon, level, name and a buy
 * button. UpdateContent stores the item in curData and rebinds the button. It then applies either
 * the unlocked style followed by a style for the sell type (ad, coin or gem), or the locked style.
 * Last, refreshPriceColor recolors the price by whether the player can pay. UpdatePosition pins
 * the animator to the scroll position, and OnClickBuy sends the order to Store and then fires the
 * context's OnCellClicked callback shared with the scroll view.
 */
using DG.Tweening;
using FancyScrollView;
using UnityEngine;
using UnityEngine.UI;

public class CraftCell : FancyScrollViewCell<CraftStoreItem , ShopCraftScrollViewContext> {
    // Animator that plays when added.
    static class AnimatorHash {
        /// <summary>
        /// The state name is hashed once, so Animator.Play in UpdatePosition takes an int instead
        /// of hashing a string on every scroll step.
        /// </summary>
        public static readonly int Scroll = Animator.StringToHash("CraftShopCell");
    }
    /// <summary>
    /// Components are written on a 0–255 scale and divided by 255 to reach Unity's 0–1 range; for
    /// example 254 becomes about 0.996.
    /// </summary>
    Color coinColorText = new Color(254, 247, 207, 255) / 255F;
    Color diamondColorText = new Color(199, 254, 198, 255) / 255F;
    Color coinShadowColor = new Color(153, 51, 14, 255) / 255F;
    Color diamondShadowColor = new Color(18 / 255F, 81 / 255F, 21 / 255F, 255F);

    [SerializeField]
    Sprite ADBtnIcon,
                ADBtnBg,
                GemBtnIcon,
                GemBtnBg,
                CoinBtnIcon,
                CoinBtnBg,
                Locked;
    [SerializeField]
    Image BtnBg,
            BtnIcon; // 按钮背景图
    StoreUI m_storeUI;
    // Text that displays the cell's message.
    [SerializeField]
    Text level;
    [SerializeField]
    Text price;
    [SerializeField]
    Outline priceOutLine;
    [SerializeField]
    Shadow priceShadow;
    // Image that displays the Cell's icon.
    [SerializeField]
    Image icon;
    [SerializeField]
    GameObject lockedText;
    [SerializeField]
    Text Name;
    [Space(20)]
    [SerializeField]
    Animator animator;
    [SerializeField]
    Button buy;
    [SerializeField]
    GameObject disountObj;
    [SerializeField]
    Text discountV;
    CraftStoreItem curData;
    float currentPosition = 0;
    public override void UpdateContent(CraftStoreItem itemData) {
        curData = itemData;

        icon.sprite = AirCraftSet.instance.GetInfo(itemData.Level).Icon;
        level.text = itemData.Level.ToString();
        Name.text = itemData.Name;
        //按钮点击事件绑定
        buy.onClick.RemoveAllListeners();
        buy.onClick.AddListener(()=>OnClickBuy());

        // UnlockedUIStyle runs before the sell-type style because it turns back on the icon, price
        // and input that LockedUIStyle may have turned off on this cell. The sell-type style then
        // overrides the discount badge; ADUIStyle, for instance, hides it again.
        if (itemData.Unlocked2Buy()) {
            UnlockedUIStyle();
            switch (itemData.M_SellType) {
                case SellType.AD:
                    ADUIStyle();
                    break;
                case SellType.Coin:
                    CoinUIStyle(itemData);
                    break;
                case SellType.GEM:
                    GEMUIStyle(itemData);
                    break;
                default:break;
            }
        } else {
            LockedUIStyle();
        }
        // Resizes the button icon to the pixel size of whichever sprite the style just assigned.
        BtnIcon.SetNativeSize();
        // Runs last so that the affordability colour (red when the player lacks funds) overrides
        // the colour set by the style methods.
        refreshPriceColor();
    }
    /// <summary>
    /// 选择时缩放
    /// </summary>
    /// <param name="position"></param>
    public override void UpdatePosition(float position) {
        currentPosition = position;
        // The normalized time of the animation is set to the scroll position, and speed 0 freezes
        // it there. A position of 0.5, for example, shows the pose halfway through the clip.
        animator.Play(AnimatorHash.Scroll, -1, position);
        animator.speed = 0;
    }
    private void ADUIStyle() {
        BtnBg.sprite = ADBtnBg;
        BtnIcon.sprite = ADBtnIcon;
        // Ad items show the localized term "label_free" in place of a number, in the coin colours.
        price.text = I2.Loc.LocalizationManager.GetTermTranslation("label_free");
        price.color = coinColorText;
        priceOutLine.effectColor = coinShadowColor;
        priceShadow.effectColor = coinShadowColor;
        disountObj.SetActive(false);
    }
    private void CoinUIStyle(CraftStoreItem _item) {
        BtnBg.sprite = CoinBtnBg;
        BtnIcon.sprite = CoinBtnIcon;
        price.gameObject.SetActive(true);
        price.text = Helper.GetNumForUI(_item.CurCoinPrice);
        price.color = coinColorText;
        priceOutLine.effectColor = coinShadowColor;
        priceShadow.effectColor = coinShadowColor;
        // The badge shows only for a positive discount. The value is a fraction, so 0.2 gives
        // "-20%". The text is written even while the badge is hidden.
        disountObj.SetActive(SaveData.StoreFish.CurDiscountPercentage > 0);
        discountV.text = string.Format("-{0}%", SaveData.StoreFish.CurDiscountPercentage * 100);
    }
    private void GEMUIStyle(CraftStoreItem _item) {
        BtnBg.sprite = GemBtnBg;
        BtnIcon.sprite = GemBtnIcon;
        price.gameObject.SetActive(true);
        // Gem prices are plain integers, while coin prices go through Helper.GetNumForUI.
        price.text = _item.GemPrice.ToString();
        price.color = diamondColorText;
        priceOutLine.effectColor = diamondShadowColor;
        priceShadow.effectColor = diamondShadowColor;
        disountObj.SetActive(SaveData.StoreFish.CurDiscountPercentage > 0);
        discountV.text = string.Format("-{0}%", SaveData.StoreFish.CurDiscountPercentage * 100);
    }
    private void LockedUIStyle() {
        BtnBg.sprite = Locked;
        // The background graphic stops receiving pointer raycasts while the item is locked.
        BtnBg.raycastTarget = false;
        BtnIcon.gameObject.SetActive(false);
        price.gameObject.SetActive(false);
        lockedText.SetActive(true);
        // Multiplying by (1,1,1,200/255) keeps black but sets alpha to about 0.78, which shows the
        // icon as a dark silhouette.
        icon.color = Color.black * new Color(1, 1, 1, 200f / 255f);
        disountObj.SetActive(false);
    }
    private void UnlockedUIStyle() {
        BtnBg.raycastTarget = true;
        BtnIcon.gameObject.SetActive(true);
        price.gameObject.SetActive(true);
        lockedText.SetActive(false);
        icon.color = Color.white;
        disountObj.SetActive(SaveData.StoreFish.CurDiscountPercentage > 0);
        discountV.text = string.Format("-{0}%", SaveData.StoreFish.CurDiscountPercentage * 100);
    }
    public void OnClickBuy() {
        bool success = false;
        // The success flag from the out parameter is not read here.
        Store.Instance.ProcessBuyOrder(curData.Level, curData.M_SellType, out success, PurchaseFrom.StoreUI, true);
        
        Debug.LogFormat("<color=red>{0}</color>", "点击购买");
        // The null-conditional call does nothing when no one has subscribed; CraftShopScrollView
        // subscribes its RefreshUI here.
        Context.OnCellClicked?.Invoke();
    }
    /// <summary>
    /// Compares the player's balance with the price. For example, 500 coins against a price of 800
    /// turns the text red, and 800 against 800 keeps the normal colour.
    /// </summary>
    void refreshPriceColor() {
        if (curData.M_SellType == SellType.Coin) {
            // The coin price text is written again here, so it reflects the current CurCoinPrice
            // each time the colour is refreshed.
            price.text = Helper.GetNumForUI(curData.CurCoinPrice);
            if (SaveData.PlayerData.CoinBigInteger >= curData.CurCoinPrice) {
                price.color = coinColorText;
            }
            else {
                price.color = Color.red;
            }
        } else if (curData.M_SellType == SellType.GEM) {
            if (SaveData.PlayerData.GEMS >= curData.GemPrice) {
                price.color = diamondColorText;
            }
            else {
                price.color = Color.red;
            }
        } else if (curData.M_SellType == SellType.AD) {
            price.color = coinColorText;
        }
    }
}
