/*
 * Selectable amount tile that keeps its highlight in step with other tiles through
 * GameEventCenter: a click broadcasts this tile's tier under ChangeZxItem, and each tile listening
 * while enabled compares that tier's id with its own to turn green or yellow.
 */
using UnityEngine;
using UnityEngine.UI;


public class ZxItem : MonoBehaviour
{
    [SerializeField] private Color greenText = default;
    [SerializeField] private Color yellowText = default;
    [SerializeField] private Sprite greenSp = default;
    [SerializeField] private Sprite yellowSp = default;
    [SerializeField] private Image bg = default;
    [SerializeField] private Text amount = default;

    private WithDrawPopup controller = default;
    private WithDrawConfig.Item item = default;
    public void Init(WithDrawPopup _controller, WithDrawConfig.Item _item, WithDrawConfig.Item curItem)
    {
        controller = _controller;
        item = _item;
        amount.text = _item.balance + "元";
        // With no current tier, the tile whose id is 1 starts selected.
        int id = 1;
        if (curItem != null)
        {
            id = curItem.id;

        }
        bool isSelect = _item.id == id;
        bg.sprite = isSelect ? greenSp : yellowSp;
        amount.color = isSelect ? greenText : yellowText;
    }

    public void OnClick()
    {
        GameEventCenter.Broadcast<WithDrawConfig.Item>(Event_Type.ChangeZxItem, item);
    }

    void refreshUI(WithDrawConfig.Item _item)
    {
        bool isSelect = _item.id == item.id;
        bg.sprite = isSelect ? greenSp : yellowSp;
        amount.color = isSelect ? greenText : yellowText;
    }

    /// <summary>
    /// Listening only while enabled, and removing the same handler on disable, keeps inactive or
    /// destroyed tiles from receiving the broadcast.
    /// </summary>
    private void OnEnable()
    {
        GameEventCenter.AddListener<WithDrawConfig.Item>(Event_Type.ChangeZxItem, refreshUI);
    }

    private void OnDisable()
    {
        GameEventCenter.RemoveListener<WithDrawConfig.Item>(Event_Type.ChangeZxItem, refreshUI);
    }
}
