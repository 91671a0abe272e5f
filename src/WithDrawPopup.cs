/*
 * Builds the withdraw page from a WithDrawConfig. Init and the RefreshWithDrawPage event both
 * rebuild it: they destroy the old rows, create one row per config entry in either the type-1 list
 * or the other list, and enable the two withdraw buttons only when a matching item exists. The
 * bean balance, its cash estimate and the bind label update on later events. The buttons send the
 * chosen item's id to XSSdkCallback.withdraw, and state remembers which of the two tabs is shown
 * across rebuilds.
 */
using System;
using System.Collections.Generic;
using Doozy.Engine.UI;
using UnityEngine;
using UnityEngine.UI;

public class WithDrawPopup : MonoBehaviour
{
    [SerializeField]
    private Sprite grayBtnSp;
    [SerializeField]
    private Sprite greenBtnSp;
    [SerializeField]
    private WithDrawItem itemPrefab;
    [SerializeField]
    private ZxItem zxItemPrefab;
    [SerializeField]
    private Transform itemsParent;
    [SerializeField]
    private Transform zxParent;
    [SerializeField]
    private Text fjNeed;
    [SerializeField]
    private Text fjAmount;
    [SerializeField]
    private Text hbBeansAmount;
    [SerializeField]
    private Text txCash;
    [SerializeField]
    private Text iswxBind;
    [SerializeField]
    private GameObject fjNeedObjs;
    [SerializeField]
    private Outline txBtnOutline;
    [SerializeField]
    private GameObject xrTxObj;
    [SerializeField]
    private GameObject zxTxObj;
    [SerializeField]
    private Button xsTxBtn;
    [SerializeField]
    private Button zxTxBtn;
    [SerializeField]
    private Button wxBindBtn;

    private List<WithDrawItem> WithDrawItems;
    private List<ZxItem> WithDrawZXItems;
    /// <summary>
    /// Set by the ChangeZxItem event or by the first OnClickZxTx; once set, it overrides the
    /// default type-2 item in every later rebuild.
    /// </summary>
    private WithDrawConfig.Item CurZxTxItem { get; set; } //当前专享体现项目
    private WithDrawConfig curWithDrawConfig;
    /// <summary>
    /// Tab index: 0 shows xrTxObj, 1 shows zxTxObj.
    /// </summary>
    int state = 0;

    public void Init(WithDrawConfig config)
    {
        refreshUI(config);
    }

    void onChangeZxTxItems(WithDrawConfig.Item _item)
    {
        CurZxTxItem = _item;
    }

    private void OnEnable()
    {
        GameEventCenter.AddListener<WithDrawConfig>(Event_Type.RefreshWithDrawPage, refreshUI);
        GameEventCenter.AddListener<int, int>(Event_Type.HbBeanChange, hbBeanChange);
        GameEventCenter.AddListener(Event_Type.BindWxSuccess, bindWxSuccess);
        GameEventCenter.AddListener<WithDrawConfig.Item>(Event_Type.ChangeZxItem, onChangeZxTxItems);
        // Opening and closing are each reported to XSSdkCallback as a named event.
        XSSdkCallback.Instance.onEvent("cashPopOpen");
    }

    private void OnDisable()
    {
        GameEventCenter.RemoveListener<WithDrawConfig>(Event_Type.RefreshWithDrawPage, refreshUI);
        GameEventCenter.RemoveListener<int, int>(Event_Type.HbBeanChange, hbBeanChange);
        GameEventCenter.RemoveListener(Event_Type.BindWxSuccess, bindWxSuccess);
        GameEventCenter.RemoveListener<WithDrawConfig.Item>(Event_Type.ChangeZxItem, onChangeZxTxItems);
        XSSdkCallback.Instance.onEvent("cashPopClose");
    }

    /// <summary>
    /// Returns the first type-1 item whose residue is above zero, or null when there is none.
    /// </summary>
    WithDrawConfig.Item findCurXinShouTx(WithDrawConfig wc)
    {
        WithDrawConfig.Item result = null;
        for (int i = 0; i < wc.withdrawConfigs.Length; i++)
        {
            if (wc.withdrawConfigs[i].residue > 0 && wc.withdrawConfigs[i].type == 1)
            {
                result = wc.withdrawConfigs[i];
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Unlike the type-1 search, residue is not checked: the first type-2 item is returned, or
    /// null.
    /// </summary>
    WithDrawConfig.Item findCurZhuanXiangTx(WithDrawConfig wc)
    {
        WithDrawConfig.Item result = null;
        for (int i = 0; i < wc.withdrawConfigs.Length; i++)
        {
            if (wc.withdrawConfigs[i].type == 2)
            {
                result = wc.withdrawConfigs[i];
                break;
            }
        }
        return result;
    }

    void refreshUI(WithDrawConfig wc)
    {
        // With no config only the buttons are disabled; existing rows and texts stay as they were.
        if (wc==null)
        {
            xsTxBtn.interactable = false;
            zxTxBtn.interactable = false;
            wxBindBtn.interactable = false;
            return;
        }
        if (WithDrawItems != null && WithDrawItems.Count > 0)
        {
            // The i--, i++ pair leaves i at 0, so each pass removes the current first row: three
            // rows go at Count 3, 2 and 1, and the loop ends at 0.
            for (int i = 0; i < WithDrawItems.Count; i--, i++)
            {
                GameObject obj = WithDrawItems[i].gameObject;
                WithDrawItems.RemoveAt(i);
                Destroy(obj);
            }
        }

        if (WithDrawZXItems != null && WithDrawZXItems.Count > 0)
        {
            for (int i = 0; i < WithDrawZXItems.Count; i--, i++)
            {
                GameObject obj = WithDrawZXItems[i].gameObject;
                WithDrawZXItems.RemoveAt(i);
                Destroy(obj);
            }
        }

        curWithDrawConfig = wc;
        WithDrawItems = new List<WithDrawItem>();
        WithDrawZXItems = new List<ZxItem>();

        int itemCounts = wc.withdrawConfigs.Length;
        WithDrawConfig.Item xsTx = findCurXinShouTx(wc);
        WithDrawConfig.Item zxTx = null;
        if (CurZxTxItem == null)
        {
            zxTx = findCurZhuanXiangTx(wc);
        }
        else
        {
            zxTx = CurZxTxItem;
        }

        // A missing item grays its button and makes it unclickable.
        var xsTx_isEmpty = xsTx != null ? false : true;
        var zxTx_isEmpty = zxTx != null ? false : true;
        xsTxBtn.interactable = !xsTx_isEmpty;
        zxTxBtn.interactable = !zxTx_isEmpty;
        xsTxBtn.image.sprite = xsTx_isEmpty ? grayBtnSp : greenBtnSp;
        zxTxBtn.image.sprite = zxTx_isEmpty ? grayBtnSp : greenBtnSp;

        for (int i = 0; i < itemCounts; i++)
        {
            // Type 1 rows go under itemsParent; every other type, not only 2, becomes a ZxItem
            // under zxParent.
            if (wc.withdrawConfigs[i].type == 1)
            {
                WithDrawItem tmpItem = Instantiate(itemPrefab, itemsParent);
                tmpItem.gameObject.SetActive(true);
                tmpItem.Init(wc.withdrawConfigs[i],xsTx);
                WithDrawItems.Add(tmpItem);
            }
            else
            {
                ZxItem tmpItem = Instantiate(zxItemPrefab, zxParent);
                tmpItem.gameObject.SetActive(true);
                tmpItem.Init(this,wc.withdrawConfigs[i],zxTx);
                WithDrawZXItems.Add(tmpItem);
            }
        }

        // Reapplies the remembered tab so a rebuild does not switch it.
        xrTxObj.SetActive(state==0);
        zxTxObj.SetActive(state == 1);

        var currentBeansAmount = XSSdkCallback.Instance.getBeansAmount();
        curWithDrawConfig = wc;

        fjAmount.text = wc.fjAccount ?? "";
        if (!xsTx_isEmpty)
        {
            fjNeed.text = $"{xsTx.fjBeans}";
        }
        else
        {
            // Without a type-1 item, the bean requirement block and the button outline are turned
            // off.
            fjNeedObjs.SetActive(false);
            txBtnOutline.enabled = false;
        }
        // Truncates to two decimals. With a made-up beans2Rmb of 10000, 12399 beans give 123.99,
        // which truncates to 123 and shows as 1.23.
        var cash = Math.Truncate((double)currentBeansAmount * 100 / XSSdkCallback.beans2Rmb) / 100;
        string cashText= string.Format("{0:0.00}", cash);
        txCash.text = "约：" + cashText + "元";

        hbBeansAmount.text = $"{currentBeansAmount}";

        var isBinded = XSSdkCallback.Instance.isWXBind();
        iswxBind.text = isBinded ? "已绑定" : "去绑定";
    }

    public void OnClickWeixin()
    {
        if (!XSSdkCallback.Instance.isWXBind())
            XSSdkCallback.Instance.wxBind();
    }

    public void OnClickXinRen()
    {
        state = 0;
        xrTxObj.SetActive(true);
        zxTxObj.SetActive(false);
    }

    public void OnClickZhuanXiang()
    {
        state = 1;
        xrTxObj.SetActive(false);
        zxTxObj.SetActive(true);
    }

    public void OnClickXsTx()
    {
        // Looks the item up again from the stored config at click time rather than reusing the
        // rebuild result.
        XSSdkCallback.Instance.withdraw(findCurXinShouTx(curWithDrawConfig).id);
    }

    public void OnClickZxTx()
    {
        // Falls back to the first type-2 item and keeps it, so later rebuilds use the same one.
        if (CurZxTxItem == null)
        {
            CurZxTxItem = findCurZhuanXiangTx(curWithDrawConfig);
        }
        Debug.Log($"<color=green>提现{CurZxTxItem.id}</color>");
        XSSdkCallback.Instance.withdraw(CurZxTxItem.id);
        Debug.Log("clicked zx tx");
    }

    public void OnClickTxJilu()
    {
        XSSdkCallback.Instance.OpenWithDrawRecord(0);
    }

    /// <summary>
    /// Updates only the balance and cash texts, with the same truncation as refreshUI; the rows are
    /// not rebuilt.
    /// </summary>
    void hbBeanChange(int addAmount,int userAmount)
    {
        hbBeansAmount.text = $"{userAmount}";

        var cash = Math.Truncate((double)userAmount * 100 / XSSdkCallback.beans2Rmb) / 100;
        string cashText = string.Format("{0:0.00}", cash);
        txCash.text = "约：" + cashText + "元";
    }

    void bindWxSuccess()
    {
        iswxBind.text = "已绑定";
    }


}
