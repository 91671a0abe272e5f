/*
 * Shows one BenefitFish privilege item: its price with a gem or coin icon, lock state,
 * description, purchase count and sold-out state. Init stores the item, sets the currency sprites
 * and price, applies the unlocked or locked style, colours the price by affordability and
 * subscribes that colouring to the earn-per-second event. RefreshInfo swaps in a new item and
 * repeats the style and colour steps without subscribing again. OnClickBuy passes the click to the
 * item; it and SellingStyle are virtual.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrivilegeItemUI : MonoBehaviour {
    [SerializeField]
    Sprite sellBygem;
    [SerializeField]
    Sprite sellBycoin;
    [SerializeField]
    Sprite gemBoard;
    [SerializeField]
    Sprite coinBoard;
    [SerializeField]
    Image icon, sellIcon,buttonBg;
    [SerializeField]
    Transform spineParent;
    [SerializeField]
    Text desc, title, percentageAddition, price, Times;
    [SerializeField]
    GameObject buy, sold, locked;
    [SerializeField]
    Text LockedText;
    /// <summary>
    /// Set by Init or RefreshInfo, and read by every other method, so Init must run first.
    /// </summary>
    BenefitFish privilegeEntity;
    internal void Init(BenefitFish _privilegeItem) {
        privilegeEntity = _privilegeItem;
        // For sell types other than GEM and Coin, the sprites and price keep whatever the prefab
        // holds.
        if (privilegeEntity.fishSellType == SellType.GEM) {
            sellIcon.sprite = sellBygem;
            buttonBg.sprite = gemBoard;
            price.text = $"{privilegeEntity.PriceGem()}";
        } else if (privilegeEntity.fishSellType == SellType.Coin) {
            sellIcon.sprite = sellBycoin;
            buttonBg.sprite = coinBoard;
            price.text = Helper.GetNumForUI(privilegeEntity.PriceBigInteger());

        }
        if (!privilegeEntity.IsLocked()) {
            UnLockStyle();
        } else {
            LockStyle();
        }
        setPriceTextColor();
        // The handler reads privilegeEntity at call time, so after RefreshInfo it colours the new
        // item.
        UpdateEarn.Instance.OnEarnChangePerSeconds += setPriceTextColor;
    }
    private void setPriceTextColor() {
        if (privilegeEntity.fishSellType == SellType.GEM) {
            // Red only when the balance is below the price. For example, 30 gems against a price
            // of 50 is red, and 50 against 50 is white.
            if (SaveData.PlayerData.GEMS < privilegeEntity.PriceGem()) {
                price.color = Color.red;
            } else {
                price.color = Color.white;
            }
        } else if (privilegeEntity.fishSellType == SellType.Coin) {
            if (SaveData.PlayerData.CoinBigInteger < privilegeEntity.PriceBigInteger()) {
                price.color = Color.red;
            } else {
                price.color = Color.white;
            }
        }
    }

    private void soldOutStyle() {
        // The Doozy button is disabled as well as hidden, so it cannot fire while the item is sold
        // out.
        buy.GetComponent<Doozy.Engine.UI.UIButton>().DisableButton();
        buy.SetActive(false);
        sold.SetActive(true);
        locked.SetActive(false);
    }
    protected virtual void SellingStyle() {
        buy.SetActive(true);
        sold.SetActive(false);
        locked.SetActive(false);
    }
    /// <summary>
    /// 条件未达成
    /// </summary>
    private void LockStyle() {
        icon.sprite = privilegeEntity.icon;
        // Scaling black by about 0.78 scales alpha too, which gives a translucent black
        // silhouette.
        icon.color = Color.black * 0.784313725f;
        sold.SetActive(false);
        buy.SetActive(false);
        locked.SetActive(true);
        title.text = I2.Loc.LocalizationManager.GetTermTranslation(privilegeEntity.Title);
        // A locked item shows the base value, while the unlocked style also shows Value() in
        // percentageAddition.
        desc.text = string.Format(privilegeEntity.Desc, Mathf.RoundToInt(100 * privilegeEntity.ValueBase));

        // For any other unlock type, LockedText keeps its previous content.
        if (privilegeEntity.unlockType == BenefitFish.UnlockType.challenge) {
            LockedText.text = string.Format(I2.Loc.LocalizationManager.GetTermTranslation("tips_passChallengeWave2Unlock"), privilegeEntity.ChallengeTimes);
        } else if (privilegeEntity.unlockType == BenefitFish.UnlockType.level) {
            LockedText.text = string.Format(I2.Loc.LocalizationManager.GetTermTranslation("tips_passNLevel2Unlock"), privilegeEntity.LevelLimit);
        }


    }
    private void UnLockStyle() {
        if (privilegeEntity.fishSellType == SellType.GEM) {
            sellIcon.sprite = sellBygem;
            price.text = $"{privilegeEntity.PriceGem()}";
        } else if (privilegeEntity.fishSellType == SellType.Coin) {
            sellIcon.sprite = sellBycoin;
            price.text = Helper.GetNumForUI(privilegeEntity.PriceBigInteger());

        }
        // Value() is not rounded here, so 0.25 shows as "25%", while the description rounds
        // ValueBase.
        percentageAddition.text = $"{privilegeEntity.Value() * 100}%";
        desc.text = string.Format( privilegeEntity.Desc, Mathf.RoundToInt(100 * privilegeEntity.ValueBase));
        // For example, 2 purchases out of a limit of 5 shows "2/5".
        Times.text = $"{privilegeEntity.sellTimes}/{privilegeEntity.MaxCount}"; //购买次数显示 销售次数/上限
        icon.sprite = privilegeEntity.icon;
        icon.color = Color.white;
        // Once sellTimes reaches MaxCount, the item switches to the sold-out look.
        if (privilegeEntity.sellTimes >= privilegeEntity.MaxCount) {
            soldOutStyle();
        } else {
            SellingStyle();
        }
        title.text = I2.Loc.LocalizationManager.GetTermTranslation(privilegeEntity.Title);
    }
    public virtual void OnClickBuy() {
        privilegeEntity.OnClickBuy();
    }

    /// <summary>
    /// Unlike Init, this does not reassign buttonBg's sprite, and it does not subscribe to the earn
    /// event again.
    /// </summary>
    internal void RefreshInfo(BenefitFish _privilegeItem) {
        privilegeEntity = _privilegeItem;
        if (!privilegeEntity.IsLocked()) {
            UnLockStyle();
        } else {
            LockStyle();
        }
        setPriceTextColor();
    }
}
