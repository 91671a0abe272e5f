// Stand-in for the red-envelope/ad SDK's Unity callback object XSSdkCallback (native SDK not available here).
using System;
using Doozy.Engine.UI;
using LitJson;
using UnityEngine;

public class XSSdkCallback
{
    public static readonly XSSdkCallback Instance = new XSSdkCallback();

    public const int beans2Rmb = 10000; // beans per yuan
    public const int REWARD_ID_ZhanWeiHB = 1;
    public const int REWARD_ID_XianShiHB = 2;
    // full-screen ad positions
    public const string start_Game = "start_Game", daily_Challenge = "daily_Challenge", quickBuy = "quickBuy",
        rightUpCornerClaim = "rightUpCornerClaim", store = "store";

    const float rewardVideoSeconds = 1f;
    UIPopup hbPopup;

    /// <summary>Set once the first scene is shown; full-screen ads wait for it.</summary>
    public bool StartGame { get; set; }

    static void Log(string msg) { Debug.Log("[XSSdk] " + msg); }

    static void Tip(string msg)
    {
        Log(msg);
        PopUp.PopUpTips(msg);
    }

    // ---- ads ----
    public void showRewardAd(string position, RewardVideoComplete finished)
    {
        if (UnityStandIn.Player.Cover != null)
        {
            Log($"reward video '{position}' not shown: {UnityStandIn.Player.Cover} is playing");
            return;
        }
        UnityStandIn.Player.Cover = $"reward video '{position}'";
        Log($"reward video '{position}' playing");
        // No ad is shown: after one second of frames the callback always gets true, while a real
        // rewarded video can be skipped or fail and report false.
        XSSdkServer.After(rewardVideoSeconds, () =>
        {
            UnityStandIn.Player.Cover = null;
            Log($"reward video '{position}' finished");
            finished?.Invoke(true);
        });
    }

    /// <summary>
    /// Only a log line is written once StartGame is set; no interstitial is displayed.
    /// </summary>
    public void ShowFullScreenlAd(string position)
    {
        if (!StartGame)
            return;
        Log($"full-screen ad '{position}' shown and closed");
    }

    public void onEvent(string name) { Log("event " + name); }

    // ---- red envelopes ----
    internal void OpenHb(JsonData hb)
    {
        var popup = UIPopup.GetPopup("GetAdHongBaoPopup");
        if (popup == null)
        {
            Log("no GetAdHongBaoPopup to show red envelope " + hb.ToJson());
            return;
        }
        hbPopup = popup;
        popup.GetUIController<GetAdHongBaoPopup>().Init(new HBConfig(hb), (int)hb["type"], () => hbPopup = null);
        popup.Show(false);
    }

    void ShowGot(int amount)
    {
        var popup = UIPopup.GetPopup("GetHongBaoPopup");
        if (popup == null)
            return;
        popup.GetUIController<GetHongBaoPopup>().Init(amount.ToString(), null);
        popup.Show(false);
        XSSdkServer.After(2f, () => { if (popup != null) popup.Hide(false); });
    }

    public void onRedPacketOpen(string configId) { Log("red envelope opened " + configId); }

    public void onRedPacketClosed(string configId)
    {
        Log("red envelope closed " + configId);
        if (hbPopup != null)
            hbPopup.Hide(false);
        hbPopup = null;
    }

    public void GetHBReward(string configId, bool throughAd)
    {
        if (XSSdkServer.Find(configId) == null)
        {
            Tip("红包已领取");
            return;
        }
        if (!throughAd)
        {
            ShowGot(XSSdkServer.Claim(configId, false));
            return;
        }
        showRewardAd("hb_" + configId, done =>
        {
            if (done && XSSdkServer.Find(configId) != null)
                ShowGot(XSSdkServer.Claim(configId, true));
        });
    }

    public int getWoodReward() { return UnityEngine.Random.Range(10, 31); }

    public void OpenDropHb()
    {
        var hb = XSSdkServer.Issue(XSSdkServer.REWARD_ID_AirDrop, 2, 100, 300);
        ShowGot(XSSdkServer.Claim((string)hb["configId"], false));
    }

    public void OpenQuickBuyHB()
    {
        if (XSSdkServer.Count("quickBuyCount", XSSdkServer.QuickBuyHbEvery))
            OpenHb(XSSdkServer.Issue(XSSdkServer.REWARD_ID_QuickBuy, 1, 50, 150));
    }

    int xianShiInterval
    {
        get { return RemoteSettingHandler.GetRemoteSettingINT(RemoteSettingHandler.XianShiHBInterval, 180); }
    }

    public bool IfCanClaimXianShiHb() { return XSSdkServer.XianShiLeft(xianShiInterval) <= 0f; }

    public int GetHbCountDownTime() { return Mathf.CeilToInt(XSSdkServer.XianShiLeft(xianShiInterval)); }

    public void OpenXianShiHb()
    {
        if (!IfCanClaimXianShiHb())
            return;
        OpenHb(XSSdkServer.FindBySource(REWARD_ID_XianShiHB) ?? XSSdkServer.Issue(REWARD_ID_XianShiHB, 2, 200, 500));
    }

    public void OnClaimXianshiHbFinished()
    {
        XSSdkServer.RestartXianShi(xianShiInterval);
        Log("timed red envelope claimed, next in " + xianShiInterval + " s");
    }

    // ---- balance, daily bonus, cash-out ----
    public int getBeansAmount() { return XSSdkServer.Beans; }

    public bool isWithdrawRedotShow() { return XSSdkServer.CanWithdraw(); }

    public bool isBonusShow() { return !XSSdkServer.BonusClaimedToday; }

    public string getBonusAmount() { return XSSdkServer.DailyBonusBeans.ToString(); }

    public void OpenDailyBonus()
    {
        if (XSSdkServer.ClaimBonus())
            ShowGot(XSSdkServer.DailyBonusBeans);
        else
            Tip("今日分红已领取");
    }

    public bool isWXBind() { return XSSdkServer.WxBound; }

    public void wxBind()
    {
        XSSdkServer.BindWx();
        Tip("微信绑定成功");
    }

    public WithDrawConfig OpenWithDraw() { return XSSdkServer.Config(); }

    public void withdraw(int id)
    {
        Tip(XSSdkServer.Withdraw(id) ?? "提现申请已提交，等待审核");
    }

    public void OpenWithDrawRecord(int page)
    {
        var popup = UIPopup.GetPopup("WithDrawRecordPopup");
        if (popup == null)
        {
            Log("no WithDrawRecordPopup");
            return;
        }
        var records = popup.GetUIController<WithDrawRecordPopup>();
        records.Init(XSSdkServer.RecordPage(page));
        records.Show();
    }
}
