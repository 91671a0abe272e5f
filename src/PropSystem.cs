/*
 * Tracks powerups through a lazily created singleton. After a grid level-up it remembers the last
 * powerup id that appeared, and it keeps a used flag for each id in PlayerPrefs. Initialize must
 * run before GetPropID can return anything other than -1.
 */
using System.Collections.Generic;
using MergeAirCraft;
using UnityEngine;

public class PropSystem
{
    private readonly string Prop = "PROP_USE_STATE";
    private static PropSystem _instance = null;
    private int recentlyUnlockID = -1;

    public static PropSystem Instacne
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PropSystem();
            }

            return _instance;
        }
    }

    private void SetRecentlyUnlockPropID(int proID)
    {
        recentlyUnlockID = proID;
    }

    public int GetPropID()
    {
        return recentlyUnlockID;
    }

    public bool IfUsedProp(int id)
    {
        return PlayerPrefs.GetInt(Prop + id.ToString(), 0) == 1;
    }


    public void SetUsed(int id)
    {
        PlayerPrefs.SetInt(Prop + id.ToString(), 1);
    }


    private void LoadData()
    {
    }

    public void Initialize()
    {
        GridManager.Instance.OnGetHigherLevelUpdateData += checkIfUnlockNew;
    }


    /// <summary>
    /// Runs on every OnGetHigherLevelUpdateData event and takes the Id of the last entry in
    /// appearPowerups; an empty list leaves the previously remembered id unchanged.
    /// </summary>
    private void checkIfUnlockNew()
    {
        List<PowerupInfo> list = AirCraftSet.instance.appearPowerups;
        if (list.Count > 0)
        {
            int id = (list[list.Count - 1]).Id;
            SetRecentlyUnlockPropID(id);
        }
    }

    public void Save()
    {
    }
}
