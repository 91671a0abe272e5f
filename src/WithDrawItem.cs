/*
 * Displays one withdrawal tier button: Init paints it from its tier and the currently active tier,
 * and OnClick uses that stored state to warn when a different tier is pressed. Used-up tiers turn
 * gray and hide their remaining-count badge.
 */
using UnityEngine;
using UnityEngine.UI;

public class WithDrawItem : MonoBehaviour
{
    [SerializeField] private Color greenText = default;
    [SerializeField] private Color yellowText = default;
    [SerializeField] private Color grayText = default;
    [SerializeField] private Sprite greenSp = default;
    [SerializeField] private Sprite yellowSp = default;
    [SerializeField] private Sprite graySp = default;
    [SerializeField] private GameObject remnatObj = default;
    [SerializeField] private Text remnantTimes = default;
    [SerializeField] private Image bg = default;
    [SerializeField] private Text amount = default;

    private WithDrawConfig.Item item = default;
    private WithDrawConfig.Item curItem = null;

    private bool isPassed = false;

    public void Init(WithDrawConfig.Item _item, WithDrawConfig.Item curItem)
    {
        item = _item;
        // A tier counts as used up once its remaining count is zero or negative.
        isPassed = _item.residue <= 0;
        // Without a current tier, the tier whose id is 1 is the selected one; e.g. curItem null
        // and _item.id 1 with residue 3 gives a green tile, while id 2 gives a yellow one.
        int id = 1;
        this.curItem = curItem;
        if (curItem != null)
        {
            id = curItem.id;
        }
        bool isSelect = _item.id == id;
        remnatObj.SetActive(!isPassed); 
        remnantTimes.text = string.Format("剩余{0}次", _item.residue);
        amount.text = _item.balance + "元";
        if (!isPassed)
        {
            bg.sprite = isSelect ? greenSp : yellowSp;
            amount.color = isSelect ? greenText : yellowText;
        }
        else
        {
            bg.sprite = graySp;
            amount.color = grayText;
        }
    }

    public void OnClick()
    {
        if (isPassed)
        {
            return;
        }
        
        if (curItem != null)
        {
            // A click on the current tier, or any click when there is no current tier, does
            // nothing.
            if (curItem.id != item.id)
            {
                PopUp.PopUpTips("请先提现" + curItem.balance + "元");
            }
        }
    }
}
