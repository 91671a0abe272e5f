/*
 * Chooses and persists wingman ids. GetPartnerID picks the first wingman in appearWingmans that is
 * not yet flagged as used and remembers it, Save writes that remembered id's used flag, and
 * UnlockNewWingman reports whether any unflagged wingman remains.
 */
using System.Collections.Generic;
using UnityEngine;

public class WingmanSystem
{
    private static readonly string WingMan = "WingMan";
    private static int recentlyUnlockWingmanId = -1;

    public static int GetPartnerID()
    {
        int id = -1;

        List<WingmanInfo> list = AirCraftSet.instance.appearWingmans;

        for (int i = 0; i < list.Count; i++)
        {
            if (!IfUsedWingman(list[i].Id))
            {
                id = list[i].Id;
                recentlyUnlockWingmanId = id = list[i].Id;
                break;
            }
        }

        // When every wingman is already flagged, a random one is returned but not remembered, so
        // Save keeps the earlier remembered id, if any. This branch requires a non-empty list.
        if (id < 0)
        {
            int rdmID = Random.Range(0, list.Count);
            id = list[rdmID].Id;
        }

        return id;
    }

    public static bool IfUsedWingman(int id)
    {
        return PlayerPrefs.GetInt(WingMan + id.ToString(), 0) == 1;
    }


    public static void Save()
    {
        if (recentlyUnlockWingmanId == -1)
        {
            return;
        }

        PlayerPrefs.SetInt(WingMan + recentlyUnlockWingmanId.ToString(), 1);
    }

    /// <summary>
    /// Has no side effects; it checks the same flags as GetPartnerID without remembering an id.
    /// </summary>
    internal static bool UnlockNewWingman()
    {
        int wingmanID = -1;

        List<WingmanInfo> list = AirCraftSet.instance.appearWingmans;

        for (int i = 0; i < list.Count; i++)
        {
            if (!IfUsedWingman(list[i].Id))
            {
                wingmanID = list[i].Id;
                break;
            }
        }

        return wingmanID != -1;
    }
}
