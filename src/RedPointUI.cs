/*
 * One badge: Show toggles its red dot and, for a shown Shop badge, first sets the tip label to the
 * free-offer text when the store has enough assets to buy or a free ad item.
 */
using I2.Loc;
using MergeAirCraft;
using UnityEngine;
using UnityEngine.UI;

public class RedPointUI : MonoBehaviour
{
    public RedPointType m_RedPoint;
    public GameObject redPoint;
    public Text tipsText;
    void Start()
    {

    }

    public void Show(bool isShow)
    {
        if (isShow== true) {
            if (m_RedPoint == RedPointType.Shop) {
                
                if (Store.Instance.HasEnoughAssetsBuyFish())
                {
                    tipsText.text = LocalizationManager.GetTermTranslation("tips_free");
                }
                else if (Store.Instance.HasFreeAdCraft())
                {
                    tipsText.text = LocalizationManager.GetTermTranslation("tips_free");
                }
            }
        }
        
        // Other badge types never touch tipsText, and hiding a badge leaves its previous text in
        // place.
        redPoint.SetActive(isShow);
    }
}
