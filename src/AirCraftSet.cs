/*
 * Acts as a shared catalogue of aircraft levels and works out which powerups, weapons, wingmen and
 * slots are available. It is loaded lazily from Resources as a single instance. On enable it
 * indexes the aircraft by Level. AssignAllInfo must run before the lookups, because it fills the
 * "all" lists from every level and the "appear" lists from levels 1 up to the player's level.
 * Powerup use is tracked both in memory and in SaveData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "AirCraftSet", menuName = "AirCraftScriptObjects/AirCraftSet")]
public class AirCraftSet : ScriptableObject
{
    public AirCraftInfo[] data;

    /// <summary>
    /// The appear lists hold unlocks up to the level passed to AssignAllInfo; the all lists hold
    /// unlocks from every level.
    /// </summary>
    public List<PowerupInfo> appearPowerups = new List<PowerupInfo>();
    public List<PowerupInfo> allPowerups = new List<PowerupInfo>();

    public List<WeaponInfo> appearWeapons = new List<WeaponInfo>();
    public List<WeaponInfo> allWeapons = new List<WeaponInfo>();

    public List<WingmanInfo> appearWingmans = new List<WingmanInfo>();
    public List<WingmanInfo> allWingmans = new List<WingmanInfo>();

    public List<SlotInfo> appearSlots = new List<SlotInfo>();

    /// <summary>
    /// Holds the ids of appeared powerups that SaveData does not yet record as used; UsePowerup
    /// removes them.
    /// </summary>
    public List<int> unusePowerups = new List<int>();

    /// <summary>
    /// Maps Level to its aircraft, built in OnEnable; GetInfo and AssignAllInfo depend on it.
    /// </summary>
    Dictionary<int, AirCraftInfo> indexLookup;
    static AirCraftSet _instance;
    public static AirCraftSet instance
    {
        get
        {
            if (_instance == null)
            {
                // Loaded on first access from a Resources asset named "AirCraftSet" and cached
                // afterwards.
                _instance = Resources.Load<AirCraftSet>("AirCraftSet");
            }
            return _instance;
        }
    }

    void OnEnable()
    {
            // Skips the build if there is no data or the lookup already exists, so enabling again
            // does not rebuild it.
            if (data == null || indexLookup != null)
            {
                          return;
            }
            indexLookup = new Dictionary<int, AirCraftInfo>(data.Length);
            for (int i = 0; i < data.Length; i++)
            {
                         AirCraftInfo existing;
                         int id = data[i].Level;
                         if (indexLookup.TryGetValue(id, out existing))
                         {
                                       // When two entries share a Level, an error is logged and
                                       // the later entry replaces the earlier one in the lookup.
                                       Debug.LogErrorFormat("VehicleSet duplicate id '{0}' appears at {1} and {2}", data[i].index, existing.index, i);
                         }
                         indexLookup[data[i].Level] = data[i];
            }
    }

    public AirCraftInfo GetInfo(int level)
    {
        // Uses the dictionary indexer, so a level that is not present throws instead of returning
        // null.
        return indexLookup[level];
    }

    public WingmanInfo GetWingmanInfo(int _id)
    {
        // Searches only the wingmen unlocked up to the assigned level and returns null if the id
        // is not among them.
        for (int i = 0; i < appearWingmans.Count;i++)
        {
            if (appearWingmans[i].Id == _id)
            {
                return appearWingmans[i];
            }
        }
        return null;
    }

    public WeaponInfo GetWeaponInfo(int _id)
    {
        for (int i = 0; i < appearWeapons.Count; i++)
        {
            if (appearWeapons[i].Id == _id)
            {
                return appearWeapons[i];
            }
        }
        return null;
    }

    public void AssignAllInfo(int _level)
    {
        unusePowerups.Clear();
        appearPowerups.Clear();
        appearSlots.Clear();
        appearWeapons.Clear();
        appearWingmans.Clear();
        allWeapons.Clear();
        allWingmans.Clear();
        allPowerups.Clear();

        int count = data.Length;
        // Assumes the levels run from 1 to data.Length with no gaps, because each one is read
        // through the indexer.
        for (int i = 1; i <= count; i++)
        {
            for (int u = 0; u < indexLookup[i].unlockedWeapons.Count; u++)
            {
                // Contains compares asset references, so a weapon listed by several levels is
                // added once, and its UnlockLevel is the lowest level that lists it.
                if (!allWeapons.Contains(indexLookup[i].unlockedWeapons[u]))
                {
                    WeaponInfo weaponInfo = indexLookup[i].unlockedWeapons[u];
                    weaponInfo.UnlockLevel = i;
                    allWeapons.Add(weaponInfo);
                }
            }
            for (int u = 0; u < indexLookup[i].unlockeWingmans.Count; u++)
            {
                if (!allWingmans.Contains(indexLookup[i].unlockeWingmans[u]))
                {
                    allWingmans.Add(indexLookup[i].unlockeWingmans[u]);
                }
            }
            for (int u = 0; u < indexLookup[i].unlockedPowerups.Count; u++)
            {
                if (!allPowerups.Contains(indexLookup[i].unlockedPowerups[u]))
                {
                    allPowerups.Add(indexLookup[i].unlockedPowerups[u]);
                }
            }
        }

        for (int i = 1; i <= _level; i++)
        {
            for (int u = 0; u < indexLookup[i].unlockedPowerups.Count; u++)
            {
                if (!appearPowerups.Contains(indexLookup[i].unlockedPowerups[u]))
                {
                    appearPowerups.Add(indexLookup[i].unlockedPowerups[u]);
                    // A powerup is marked unused only the first time it appears, and only if
                    // SaveData has no record of its use.
                    if (!SaveData.IfUsedPowerup(indexLookup[i].unlockedPowerups[u].Id))
                    {
                        unusePowerups.Add(indexLookup[i].unlockedPowerups[u].Id);
                    }
                }
            }
            for (int u = 0; u < indexLookup[i].unlockedWeapons.Count; u++)
            {
                if (!appearWeapons.Contains(indexLookup[i].unlockedWeapons[u]))
                {
                    appearWeapons.Add(indexLookup[i].unlockedWeapons[u]);
                }
            }
            for (int u = 0; u < indexLookup[i].unlockeWingmans.Count; u++)
            {
                if (!appearWingmans.Contains(indexLookup[i].unlockeWingmans[u]))
                {
                    appearWingmans.Add(indexLookup[i].unlockeWingmans[u]);
                }
            }
            for (int u = 0; u < indexLookup[i].unlockedSlots.Count; u++)
            {
                if (!appearSlots.Contains(indexLookup[i].unlockedSlots[u]))
                {
                    appearSlots.Add(indexLookup[i].unlockedSlots[u]);
                }
            }
        }
        // After this line appearWeapons points to the same list as allWeapons, so the weapons seen
        // in Normal mode are every weapon, and a change to either list changes both.
        appearWeapons = allWeapons;
    }

    public void UsePowerup(int _id)
    {
        // The id is removed from the in-memory list and also saved, so the next AssignAllInfo does
        // not list it again.
        unusePowerups.Remove(_id);
        SaveData.SaveUsedPowerup(_id);
    }

}
