/*
 * Shows a red-packet reward popup in one of three modes and forwards the player's choice to
 * XSSdkCallback. Init fills the texts from an HBConfig and the current bean balance, and reports
 * the packet as opened once the show animation finishes. The click handlers ask XSSdkCallback for
 * the reward. The GetHbFinish event, listened to only while enabled, hides the popup and runs the
 * close callback.
 */
using System;
using Doozy.Engine.UI;
using UnityEngine;
using UnityEngine.UI;

public class GetAdHongBaoPopup : MonoBehaviour
{
    [SerializeField]
    private UIPopup popup;
    [SerializeField]
    private Text rwdAmount; //红包币数量
    [SerializeField]
    private Text claimText;//领取文本
    [SerializeField]
    private Text adClaimText;//看广告后领取文本
    [SerializeField]
    private Text adClaimText_1;//看广告后领取文本1
    [SerializeField]
    private GameObject doubleRwdInfoObj;//双倍奖励的信息 --不是所有红包都有
    [SerializeField]
    private GameObject ad_get;
    [SerializeField]
    private GameObject ad_claimGet;
    [SerializeField]
    private GameObject claimGet;

    private HBConfig hbConfig;
    private string adGetHbBeansValue;
    private System.Action onClose; //关闭时执行的操作

    private int hbGridIndex;//红包所在格子的index
    private void OnEnable()
    {
        GameEventCenter.AddListener<bool, string>(Event_Type.GetHbFinish, onGetRwdFinish);
    }

    private void OnDisable()
    {
        GameEventCenter.RemoveListener<bool, string>(Event_Type.GetHbFinish, onGetRwdFinish);
    }

    /// <summary>
    /// 初始化界面
    /// </summary>
    /// <param name="type">1.看广告可得 2.直接领取得到 3.看广告后领取得到</param>
    public void Init(HBConfig _hc,int type,System.Action onClosePopup)
    {
        hbConfig = _hc;
        // The scene's claimText and adClaimText hold format strings, read here before they are
        // overwritten with formatted output.
        var claimFormat = claimText.text;
        var adClaimFormat = adClaimText.text;
        int currentBeansAmount = XSSdkCallback.Instance.getBeansAmount();
        // Type picks which button group is active and which amount shows: 1 uses videovalue, 2 and
        // 3 use value; any other number leaves the groups and amount as they were.
        switch (type)
        {
            case 1: //看广告可得
                ad_get.SetActive(true);
                ad_claimGet.SetActive(false);
                claimGet.SetActive(false);
                rwdAmount.text = $"{hbConfig.videovalue}";
                break;
            case 2://直接领取得到
                ad_get.SetActive(false);
                ad_claimGet.SetActive(false);
                claimGet.SetActive(true);
                rwdAmount.text = $"{hbConfig.value}";
                break;
            case 3: //看广告后领取得到
                ad_get.SetActive(false);
                ad_claimGet.SetActive(true);
                claimGet.SetActive(false);
                rwdAmount.text = $"{hbConfig.value}";
                break;
        }

        if (hbConfig.doublevalue > 1 && (type == 1 || type == 3))
        {
            doubleRwdInfoObj.SetActive(true);
            // Converts the bean total with beans2Rmb and truncates, not rounds, to two decimals.
            // With made-up numbers videovalue 300, balance 1000 and beans2Rmb 10000, this gives
            // 130000/10000 = 13, truncated to 13, then 0.13.
            var cash =Math.Truncate((hbConfig.videovalue+ currentBeansAmount) * 100d / XSSdkCallback.beans2Rmb) / 100d;
            string cashText = string.Format("{0:0.00}", cash);
            // Format argument 0 is the multiplier and argument 1 is the cash text.
            claimText.text = string.Format(claimFormat,hbConfig.doublevalue,cashText);
            adGetHbBeansValue = $"{hbConfig.videovalue + currentBeansAmount}";
        }
        else
        {
            adGetHbBeansValue = $"{hbConfig.videovalue}";
            doubleRwdInfoObj.SetActive(false);
            claimText.text = "";
        }

        adClaimText.text = string.Format(adClaimFormat, hbConfig.videovalue);
        adClaimText_1.text = adClaimText.text;

        onClose = onClosePopup;

        // Assigning Action on each Init keeps a single handler, which reports the packet as opened
        // with its configId after the show animation completes.
        popup.ShowBehavior.OnFinished.Action = (a)=>
        {
            Debug.Log("<color=yellow>popup  is Opened</color> ");
            XSSdkCallback.Instance.onRedPacketOpen(hbConfig.configId);
        };
    }

    public void OnClickAD()
    {
        // OnClickAD passes true and OnClickClaim passes false for the same configId.
        XSSdkCallback.Instance.GetHBReward(hbConfig.configId,true);
    }

    public void OnClickClaim()
    {
        XSSdkCallback.Instance.GetHBReward(hbConfig.configId,false);
    }

    /// <summary>
    /// 领取红包完成回调
    /// </summary>
    void onGetRwdFinish(bool finish,string configId)
    {
        // A false result leaves the popup open. On success it hides, runs the callback from Init,
        // and notifies XSSdkCallback only for packets whose sourceId matches REWARD_ID_XianShiHB.
        if (finish)
        {
            popup.Hide(false);
            onClose?.Invoke();
            if (isXianShiHb(hbConfig.sourceId))
                XSSdkCallback.Instance.OnClaimXianshiHbFinished();
        }
    }

    bool isXianShiHb(int sourceId)
    {
        return sourceId == XSSdkCallback.REWARD_ID_XianShiHB;
    }

    bool isZhanweiHb(int sourceId)
    {
        return sourceId == XSSdkCallback.REWARD_ID_ZhanWeiHB;
    }

    public void OnClickClose()
    {
        // Only reports the close with the configId; this method does not hide the popup.
        XSSdkCallback.Instance.onRedPacketClosed(hbConfig.configId);
    }

    /// <summary>
    /// 设置红包的格子index
    /// </summary>
    public void SetHbOriIndex(int selectIndex)
    {
        hbGridIndex = selectIndex;
    }
}
