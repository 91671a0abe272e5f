/*
 * Keeps a locked, unlocked or used state for each weapon id in a dictionary. It loads the states
 * from PlayerPrefs when constructed and writes them back only when SaveData is called. Each key is
 * the fixed prefix plus the id, and the value is the enum's integer.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class WeaponSystemData
{
    private Dictionary<int, WeaponState> weaponUseState;

    private readonly string prefix = "WEAPONDATA";

    public enum WeaponState { locked = 0, unlock = 1, used = 2}

    public WeaponSystemData(WeaponInfo[] wi)
    {
        weaponUseState = new Dictionary<int, WeaponState>();
        LoadData(wi);
    }

    public void SetUnlock(int weapnid)
    {
        weaponUseState[weapnid] = WeaponState.unlock;
    }

    public void SetUsed(int weapnid)
    {
        weaponUseState[weapnid] = WeaponState.used;
    }

    public void LoadData(WeaponInfo [] wi)
    {
        for (int i = 0, max = wi.Length; i < max; i++)
        {
            int id = wi[i].Id;
            // A stored 0, or a missing key, gives locked. A stored 1 gives unlock, and any other
            // value gives used.
            WeaponState ws = PlayerPrefs.GetInt(prefix + id, 0) == 0 ? WeaponState.locked :
            (PlayerPrefs.GetInt(prefix + id, 1) == 1 ? WeaponState.unlock : WeaponState.used);
            // Add throws if the input array holds the same id twice.
            weaponUseState.Add(id, ws);
        }
    }

    public void SaveData()
    {
        // Writes every entry, not only the changed ones.
        if(weaponUseState != null && weaponUseState.Count > 0)
        {
            var lenth = weaponUseState.Count;
            for (int i = 0; i < lenth; i++)
            {
                string key = prefix + weaponUseState.ElementAt(i).Key;
                int state = (int)weaponUseState.ElementAt(i).Value;
                PlayerPrefs.SetInt(key, state);
            }
        }
    }
    public WeaponState GetWeaponStateByID(int weaponId)
    {
        // An unknown id throws KeyNotFoundException.
        return weaponUseState[weaponId];
    }
}
