// Stand-in for the red-envelope SDK's game-side callback GartaLioCallback (levels, board and air-drop red envelopes).
using LitJson;
using UnityEngine;

public class GartaLioCallback
{
    public static readonly GartaLioCallback Instance = new GartaLioCallback();

    public void reportLevel(int level)
    {
        Debug.Log("[XSSdk] level reported " + level);
    }

    public void PassLevel()
    {
        Debug.Log("[XSSdk] level passed");
    }

    /// <summary>Seconds until the next air-drop red envelope.</summary>
    public float getAirdropRewardCD()
    {
        int interval = FormulaVariable.instance.HbInterval_remoteSetting;
        return XSSdkServer.AirdropCD(RemoteSettingHandler.GetRemoteSettingINT(RemoteSettingHandler.HbInterval, interval > 0 ? interval : 120));
    }

    /// <summary>Seconds between board red envelopes.</summary>
    public int getFloatRewardCD() { return XSSdkServer.FloatRewardCD; }

    /// <summary>JSON of a new board red envelope, or "null" when the server has none to give.</summary>
    public string GetZhanWeiHbConfig()
    {
        var hb = XSSdkServer.NextZhanWei();
        return hb == null ? "null" : hb.ToJson();
    }

    public void OpenZhanWeiHb(string hbJson)
    {
        var hb = XSSdkServer.Find((string)JsonMapper.ToObject(hbJson)["configId"]);
        if (hb == null)
            Debug.Log("[XSSdk] red envelope unknown or claimed: " + hbJson);
        else
            XSSdkCallback.Instance.OpenHb(hb);
    }

    public void CheckMergeHb()
    {
        if (XSSdkServer.Count("mergeCount", XSSdkServer.MergeHbEvery))
            XSSdkCallback.Instance.OpenHb(XSSdkServer.Issue(XSSdkServer.REWARD_ID_Merge, 1, 50, 150));
    }
}
