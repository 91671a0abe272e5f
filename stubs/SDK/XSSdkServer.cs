// Stand-in for the red-envelope SDK's server (no network here): beans, envelopes, cool-downs, cash-out and records.
using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;
using UnityEngine;

/// <summary>
/// Beans, counters, cool-downs and records live in the device's PlayerPrefs under the prefix, and
/// issued envelopes live only in memory, so unclaimed ones are gone after a restart, where a server
/// would keep them.
/// </summary>
internal static class XSSdkServer
{
    const string P = "XSSdk.";
    // The server's configuration.
    public const int FloatRewardCD = 30, ZhanWeiPerDay = 20, DailyBonusBeans = 500, MergeHbEvery = 20, QuickBuyHbEvery = 10;
    public const int REWARD_ID_AirDrop = 3, REWARD_ID_Merge = 4, REWARD_ID_QuickBuy = 5;
    // id, type (1 newcomer, 2 exclusive), amount in fen, times allowed
    static readonly int[][] options =
    {
        new[] { 1, 1, 30, 1 }, new[] { 2, 1, 50, 1 }, new[] { 3, 1, 100, 1 },
        new[] { 4, 2, 500, 10 }, new[] { 5, 2, 1000, 10 }, new[] { 6, 2, 2000, 10 }
    };

    // Red envelopes handed out and not yet claimed (the board clears its own at each start).
    static readonly Dictionary<string, JsonData> issued = new Dictionary<string, JsonData>();
    // Pending delayed answers (reward videos, result popups): seconds left and the action.
    class Timer { public float Left; public Action Done; }
    static readonly List<Timer> timers = new List<Timer>();
    static readonly Action<float> tick = Tick;

    /// <summary>Seconds of game time the SDK has seen, over all runs.</summary>
    public static float Clock
    {
        get { Hook(); return PlayerPrefs.GetFloat(P + "clock", 0f); }
    }

    static void Hook()
    {
        if (!UnityStandIn.Player.FrameHooks.Contains(tick))
            UnityStandIn.Player.FrameHooks.Add(tick);
    }

    static void Tick(float dt)
    {
        PlayerPrefs.SetFloat(P + "clock", PlayerPrefs.GetFloat(P + "clock", 0f) + dt);
        timers.ForEach(t => t.Left -= dt);
        var due = timers.FindAll(t => t.Left <= 0f);
        timers.RemoveAll(t => t.Left <= 0f);
        due.ForEach(t => t.Done());
    }

    public static void After(float seconds, Action action)
    {
        Hook();
        timers.Add(new Timer { Left = seconds, Done = action });
    }

    static int Get(string key, int def = 0) { return PlayerPrefs.GetInt(P + key, def); }
    static void Set(string key, int value) { PlayerPrefs.SetInt(P + key, value); }
    static string Today { get { return DateTime.Now.ToString("yyyy-MM-dd"); } }

    // ---- beans ----
    public static int Beans { get { return Get("beans"); } }

    public static void AddBeans(int amount)
    {
        Set("beans", Beans + amount);
        GameEventCenter.Broadcast<int, int>(Event_Type.HbBeanChange, amount, Beans);
        GameEventCenter.Broadcast<bool>(Event_Type.WithDrawRedDotShow, CanWithdraw());
    }

    // ---- red envelopes ----
    public static JsonData Issue(int sourceId, int type, int min, int max)
    {
        int seq = Get("hbSeq") + 1;
        Set("hbSeq", seq);
        int value = UnityEngine.Random.Range(min, max + 1);
        int times = type == 2 ? 1 : 2;
        var hb = new JsonData();
        hb["configId"] = "hb" + seq;
        hb["sourceId"] = sourceId;
        hb["type"] = type;
        hb["rid"] = seq;
        hb["value"] = value;
        hb["doublevalue"] = times;
        hb["videovalue"] = value * times;
        hb["closeable"] = true;
        issued["hb" + seq] = hb;
        return hb;
    }

    public static JsonData Find(string configId)
    {
        JsonData hb;
        return configId != null && issued.TryGetValue(configId, out hb) ? hb : null;
    }

    public static JsonData FindBySource(int sourceId)
    {
        foreach (var hb in issued.Values)
            if ((int)hb["sourceId"] == sourceId)
                return hb;
        return null;
    }

    /// <summary>Claims an issued envelope once: adds its beans and tells the game. Returns the beans, 0 if unknown.</summary>
    public static int Claim(string configId, bool throughAd)
    {
        var hb = Find(configId);
        if (hb == null)
            return 0;
        issued.Remove(configId);
        int amount = (int)hb[throughAd ? "videovalue" : "value"];
        AddBeans(amount);
        GameEventCenter.Broadcast<bool, string>(Event_Type.GetHbFinish, true, configId);
        return amount;
    }

    /// <summary>Board envelope for DailyDrop, or null once today's share is given out.</summary>
    public static JsonData NextZhanWei()
    {
        if (PlayerPrefs.GetString(P + "zwDay", "") != Today)
        {
            PlayerPrefs.SetString(P + "zwDay", Today);
            Set("zwCount", 0);
        }
        if (Get("zwCount") >= ZhanWeiPerDay)
            return null;
        Set("zwCount", Get("zwCount") + 1);
        return Issue(XSSdkCallback.REWARD_ID_ZhanWeiHB, 3, 100, 300);
    }

    /// <summary>Counts a trigger (merge, quick buy); true on every n-th.</summary>
    public static bool Count(string key, int every)
    {
        int n = Get(key) + 1;
        Set(key, n);
        return n % every == 0;
    }

    // ---- cool-downs (SDK clock) ----
    /// <summary>Seconds until the air-drop; a new wait of intervalSeconds starts once the last one is over.</summary>
    public static float AirdropCD(int intervalSeconds)
    {
        float next = PlayerPrefs.GetFloat(P + "airdropAt", 0f);
        if (next <= Clock)
        {
            next = Clock + Math.Max(1, intervalSeconds);
            PlayerPrefs.SetFloat(P + "airdropAt", next);
        }
        return next - Clock;
    }

    public static float XianShiLeft(int intervalSeconds)
    {
        if (PlayerPrefs.GetFloat(P + "xianShiAt", -1f) < 0f)
            RestartXianShi(intervalSeconds);
        return Math.Max(0f, PlayerPrefs.GetFloat(P + "xianShiAt", 0f) - Clock);
    }

    public static void RestartXianShi(int intervalSeconds)
    {
        PlayerPrefs.SetFloat(P + "xianShiAt", Clock + Math.Max(1, intervalSeconds));
    }

    // ---- daily bonus ----
    public static bool BonusClaimedToday { get { return PlayerPrefs.GetString(P + "bonusDay", "") == Today; } }

    public static bool ClaimBonus()
    {
        if (BonusClaimedToday)
            return false;
        PlayerPrefs.SetString(P + "bonusDay", Today);
        AddBeans(DailyBonusBeans);
        return true;
    }

    // ---- WeChat and cash-out ----
    public static bool WxBound { get { return Get("wxBind") == 1; } }

    public static void BindWx()
    {
        Set("wxBind", 1);
        GameEventCenter.Broadcast(Event_Type.BindWxSuccess);
    }

    static int Cost(int[] o) { return o[2] * XSSdkCallback.beans2Rmb / 100; }
    static int Residue(int[] o) { return o[3] - Get("used." + o[0]); }
    static string Yuan(int[] o) { return (o[2] / 100m).ToString("0.##", CultureInfo.InvariantCulture); }

    public static bool CanWithdraw()
    {
        foreach (var o in options)
            if (Residue(o) > 0 && Beans >= Cost(o))
                return true;
        return false;
    }

    public static WithDrawConfig Config()
    {
        var list = new JsonData();
        list.SetJsonType(JsonType.Array);
        foreach (var o in options)
        {
            var item = new JsonData();
            item["id"] = o[0];
            item["type"] = o[1];
            item["balance"] = Yuan(o);
            item["fjBeans"] = Cost(o);
            item["residue"] = Residue(o);
            list.Add(item);
        }
        var data = new JsonData();
        data["fjAccount"] = Beans.ToString();
        data["withdrawConfigs"] = list;
        return new WithDrawConfig(data);
    }

    /// <summary>Takes the option's beans and files a pending record; returns null or the reason it is refused.</summary>
    public static string Withdraw(int id)
    {
        var o = Array.Find(options, x => x[0] == id);
        if (o == null)
            return "没有该提现档位";
        if (!WxBound)
            return "请先绑定微信";
        if (Residue(o) <= 0)
            return "该档位提现次数已用完";
        if (Beans < Cost(o))
            return $"红包币不足，还差{Cost(o) - Beans}";
        // No payment is made and nothing reviews the request: the record keeps status 6 with its
        // pending message for good, and only the local beans and counters change.
        Set("used." + id, Get("used." + id) + 1);
        var records = Records();
        var r = new JsonData();
        r["id"] = records.Count + 1;
        r["date"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        r["amount"] = Yuan(o);
        r["status"] = 6;
        r["msg"] = "待审核";
        r["info"] = "微信提现";
        records.Add(r);
        PlayerPrefs.SetString(P + "records", records.ToJson());
        AddBeans(-Cost(o));
        GameEventCenter.Broadcast<WithDrawConfig>(Event_Type.RefreshWithDrawPage, Config());
        return null;
    }

    static JsonData Records()
    {
        var records = JsonMapper.ToObject(PlayerPrefs.GetString(P + "records", "[]"));
        records.SetJsonType(JsonType.Array);
        return records;
    }

    /// <summary>One page (20) of records, newest first.</summary>
    public static withDrawRecord RecordPage(int page)
    {
        var all = Records();
        var data = new JsonData();
        data.SetJsonType(JsonType.Array);
        for (int i = all.Count - 1 - page * 20; i >= 0 && data.Count < 20; i--)
            data.Add(all[i]);
        var result = new JsonData();
        result["code"] = "0";
        result["msg"] = "ok";
        result["data"] = data;
        return new withDrawRecord(result);
    }
}
