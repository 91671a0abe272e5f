/*
 * Pairs two weapon slots for the daily challenge: the left slot is filled from the player's first
 * selected weapon, and the right slot is filled when a reward weapon is granted. InitWeaponSlots
 * must run before AddExtraWeapon or GetAdGetWeapon, because both use the slot objects it creates.
 * Load must run before GetAdGetWeapon, because it creates the seeded generator that the draw uses.
 * AssignWeaponForNewDay is static. It draws two weapons with the day's seed and writes one id per
 * unlocked slot to PlayerPrefs under the same keys that Load and Save use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AdGetExtraWeapon
{
    /// <summary>
    /// AssignWeaponForNewDay reads result[0] and result[1], so the draw must return at least this
    /// many entries.
    /// </summary>
    private static readonly int slots = 2;

    private static readonly string key_left = "CHALLENGEWEAPONSTATELEFT",
        key_right = "CHALLENGEWEAPONSTATERIGHT";

    private System.Random random;

    public Action<WeaponInfo> LeftSlotUIRefesh;
    public Action<WeaponInfo> rightSlotUIRefesh;

    private WeaponSystem.Slot left;
    public WeaponSystem.Slot RightSlot => right;

    private WeaponSystem.Slot right;

    private int leftWeaponId;
    private int rightWeaponId;

    public void InitWeaponSlots()
    {
        left = new WeaponSystem.Slot();
        right = new WeaponSystem.Slot();

        // Both second-weapon fields are zeroed on every init, so the right slot counts as empty
        // until AddExtraWeapon writes an id again.
        SaveData.PlayerData.SpeicalSelectedWeapon2 = 0;
        SaveData.PlayerData.SelectedWeapon2 = 0;

        WeaponInfo weaponLeft = WeaponSystem.Instance.GetWeaponById(SaveData.PlayerData.SelectedWeapon1);
        left.Apply(weaponLeft);
    }

    public void Refresh()
    {
        InitWeaponSlots();
    }

    public static void AssignWeaponForNewDay()
    {
        // Seeding with CurrentSpecialLevelRandomSeed makes the draw repeat for the same seed and
        // weapon list.
        List<WeaponInfo> result = Helper.RandomFromList(AirCraftSet.instance.appearWeapons, slots,
            new System.Random(SaveData.CurrentSpecialLevelRandomSeed));

        // -1 is stored for any slot whose unlock flag is not 1.
        int leftId = -1;
        int rigtId = -1;
        if (SaveData.PlayerData.UnlockedSlots1 == 1)
        {
            leftId = result[0].Id;
        }

        if (SaveData.PlayerData.UnlockedSlots2 == 1)
        {
            rigtId = result[1].Id;
        }

        PlayerPrefs.SetInt(key_left, leftId);
        PlayerPrefs.SetInt(key_right, rigtId);
    }

    /// <summary>
    /// When w is null, both second-weapon ids keep their previous values.
    /// </summary>
    private void applyRigtWeapon(WeaponInfo w)
    {
        if (w != null)
        {
            SaveData.PlayerData.SpeicalSelectedWeapon2 = w.Id;
            SaveData.PlayerData.SelectedWeapon2 = w.Id;
        }
    }

    public void AddExtraWeapon(WeaponInfo c)
    {
        // The steps run in this order: fill the slot, copy the id into player data, remember it
        // for Save, notify the UI, then persist. Because c.Id is read below, a null c throws
        // before the UI callback or Save runs.
        right.Apply(c);

        this.applyRigtWeapon(c);

        rightWeaponId = c.Id;

        if (rightSlotUIRefesh != null)
        {
            rightSlotUIRefesh(c);
        }

        Save();
    }

    public WeaponInfo GetAdGetWeapon()
    {
        var applied = curAppliedWeapon();

        // curAppliedWeapon yields only the left slot's weapon, so the pick can be any weapon
        // except the left one. If nothing is left, Next(0, 0) returns 0 and ElementAt throws.
        var except = AirCraftSet.instance.allWeapons.Except(applied);
        var index = random.Next(0, except.Count());
        return except.ElementAt(index);
    }

    private IEnumerable<WeaponInfo> curAppliedWeapon()
    {
        yield return left.GetWeapon();
    }

    public void Load()
    {
        // When a key is absent, the left id defaults to 1 and the right id to -1.
        leftWeaponId = PlayerPrefs.GetInt(key_left, 1);
        rightWeaponId = PlayerPrefs.GetInt(key_right, -1);

        // GetAdGetWeapon uses this generator and the same seed, so calling Load again restarts the
        // same pick sequence.
        random = new System.Random(SaveData.CurrentSpecialLevelRandomSeed);
    }

    public void Save()
    {
        PlayerPrefs.SetInt(key_left, leftWeaponId);
        PlayerPrefs.SetInt(key_right, rightWeaponId);
    }
}
