/*
 * Shows one craft shop row from a CraftStoreItem and forwards its buy click to Store. Init first
 * applies the look for the sell type (AD, coin or gem) and then the lock look. The lock look can
 * replace the button background with the Locked sprite and turn off raycasts, so a locked row
 * ignores taps. The row keeps its list index, and the store level it buys is index + 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreItemUI : MonoBehaviour
{
    [SerializeField] Sprite ADBtnIcon;
    [SerializeField] Sprite ADBtnBg;
    [SerializeField] Sprite GemBtnIcon;
    [SerializeField] Sprite GemBtnBg;
    [SerializeField] Sprite CoinBtnIcon;
    [SerializeField] Sprite CoinBtnBg;
    [SerializeField] Sprite Locked;
    [SerializeField] Image BtnBg;
    [SerializeField] Image BtnIcon;
    StoreUI m_storeUI;
    [SerializeField] Text level;
    [SerializeField] Text price;
    [SerializeField] Image icon;
    [SerializeField] GameObject lockedText;
    [SerializeField] Text Name;
    private int index;
    private SellType m_SellType;

    public void Init(CraftStoreItem _item, int _index)
    {
        // _index must match the item's position in both Store.CraftItemList and AirCraftSet.data.
        index = _index;
        icon.sprite = AirCraftSet.instance.data[_index].Icon;
        level.text = AirCraftSet.instance.data[_index].Level.ToString();
        // The sell type is captured here and stays until Init runs again, even if Store changes
        // the item's type later.
        m_SellType = _item.M_SellType;
        Name.text = _item.Name;
        switch (_item.M_SellType)
        {
            case SellType.AD:
                ADUIStyle();
                break;
            case SellType.Coin:
                CoinUIStyle(_item);
                break;
            case SellType.GEM:
                GEMUIStyle(_item);
                break;
            default:
                break;
        }
        if (_item.Unlocked2Buy())
        {
            UnlockedUIStyle();
        }
        else
        {
            LockedUIStyle();
        }
    }

    private void LockedUIStyle()
    {
        // The lock look runs after the type look, so its Locked background replaces the type's
        // background.
        BtnBg.sprite = Locked;
        BtnBg.raycastTarget = false;
        BtnIcon.gameObject.SetActive(false);
        price.gameObject.SetActive(false);
        lockedText.SetActive(true);
        icon.color = Color.black;
    }

    private void UnlockedUIStyle()
    {
        BtnBg.raycastTarget = true;
        BtnIcon.gameObject.SetActive(true);
        price.gameObject.SetActive(true);
        lockedText.SetActive(false);
        icon.color = Color.white;
    }

    private void GEMUIStyle(CraftStoreItem _item)
    {
        BtnBg.sprite = GemBtnBg;
        BtnIcon.sprite = GemBtnIcon;
        price.gameObject.SetActive(true);
        price.text = _item.GemPrice.ToString();
    }

    private void CoinUIStyle(CraftStoreItem _item)
    {
        BtnBg.sprite = CoinBtnBg;
        BtnIcon.sprite = CoinBtnIcon;
        price.gameObject.SetActive(true);
        price.text = Helper.GetNumForUI(_item.CurCoinPrice);
    }

    private void ADUIStyle()
    {
        BtnBg.sprite = ADBtnBg;
        BtnIcon.sprite = ADBtnIcon;
        price.text = "免费";
    }

    public void OnClickBuy()
    {
        bool successBuy = false;
        // Buys with the sell type captured at Init, then re-reads the coin price, which a
        // successful purchase raises.
        Store.Instance.ProcessBuyOrder(index + 1, m_SellType, out successBuy);
        Debug.LogFormat("<color=red>{0}</color>", "点击购买");
        RefreshPrice();
    }

    public void RefreshPrice()
    {
        // Only coin rows show a price that changes. Gem and AD rows keep the text set in Init.
        if (m_SellType == SellType.Coin)
        {
            price.text = Helper.GetNumForUI(Store.Instance.CraftItemList[index].CurCoinPrice);
        }
    }
}
