/*
 * Manages the player's left and right weapon slots through a singleton created on first access.
 * Initialized must run before the other calls. It subscribes Refersh to the grid's higher-level
 * update, creates slots, loads the weapon lists from AirCraftSet, builds the saved weapon-state
 * data, and restores slot choices saved as weapon ids. OpenSlot chooses the slot to edit and
 * remembers the other one. SelectWeapon then puts an unlocked weapon into that slot, takes it out
 * of the other slot if it was there, saves the ids, marks the weapon used, and raises
 * OnSelectWeapon. Refersh records slot unlocks and marks newly unlocked weapons as unlocked in the
 * saved state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using Keiwando.BigInteger;
using UnityEngine;

public class WeaponSystem
{
    private List<WeaponInfo> allUnlockedWeapons; // 所有已解锁方法枪
    private List<WeaponInfo> allWeapons; // 全部方法枪

    private Slot leftSlot; // 左侧槽位
    private Slot rightSlot; // 右侧槽位

    /// <summary>
    /// Set by OpenSlot. SelectWeapon writes into this slot, so it must be non-null before an
    /// unlocked weapon is chosen.
    /// </summary>
    private Slot curOpenSlot; // 当前已开启的热槽
    /// <summary>
    /// The slot that was not opened, checked so one weapon is never held by both slots.
    /// </summary>
    private Slot anotherSlot; // 另一侧槽位

    private WeaponInfo curSelectWeapon; //当前选中的方法枪

    private static WeaponSystem _instance;

    public static WeaponSystem Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new WeaponSystem();
            }

            return _instance;
        }
    }

    private WeaponSystemData m_data;

    private void loadWeaponDatas(WeaponInfo[] wi)
    {
        m_data = new WeaponSystemData(wi);
    }


    public void Initialized()
    {
        // Each call to Initialized adds this handler again.
        MergeAirCraft.GridManager.Instance.OnGetHigherLevelUpdateData += Refersh;

        //正常解锁
        if (IfLeftWeaponSlotUnlocked())
        {
            leftSlot = new Slot();
        }

        if (IfRightWeaponSlotUnlocked())
        {
            rightSlot = new Slot();
        }

        loadUnlockedWeapon();

        allWeapons = AirCraftSet.instance.allWeapons;
        loadWeaponDatas(allWeapons.ToArray());

        // A saved id of 0 means an empty slot. Ids are looked up among unlocked weapons only, so
        // an id missing from that list leaves the slot holding null. A saved right choice creates
        // rightSlot even though its unlock check returns false.
        if (SaveData.PlayerData.SelectedWeapon1 != 0)
        {
            leftSlot = new Slot();
            WeaponInfo wi = GetWeaponById(SaveData.PlayerData.SelectedWeapon1);
            leftSlot.Apply(wi);
        }

        if (SaveData.PlayerData.SelectedWeapon2 != 0)
        {
            rightSlot = new Slot();
            WeaponInfo wi = GetWeaponById(SaveData.PlayerData.SelectedWeapon2);
            rightSlot.Apply(wi);
        }
    }

    internal WeaponSystemData.WeaponState GetWeaponState(WeaponInfo w)
    {
        // An id that was not loaded into m_data makes the dictionary lookup throw.
        return m_data.GetWeaponStateByID(w.Id);
    }

    internal bool HasNoUsedWeapon()
    {
        // True as soon as any weapon is in the unlock state, meaning unlocked but never selected.
        // False when every weapon is locked or used.
        bool hasnoUsed = false;
        for (int i = 0, max = allWeapons.Count; i < max; i++)
        {
            if (m_data.GetWeaponStateByID(allWeapons[i].Id) == WeaponSystemData.WeaponState.unlock)
            {
                hasnoUsed = true;
                break;
            }
        }

        return hasnoUsed;
    }

    private void loadUnlockedWeapon()
    {
        allUnlockedWeapons = AirCraftSet.instance.appearWeapons;
    }

    public WeaponInfo GetWeaponById(int selected)
    {
        // Returns null when no unlocked weapon has this id.
        return allUnlockedWeapons.Find(x => x.Id == selected);
    }

    //刷新
    public void Refersh()
    {
        List<SlotInfo> curSlots = AirCraftSet.instance.appearSlots;

        //解锁槽位
        if (curSlots.Count == 1)
        {
            SaveData.PlayerData.UnlockedSlots1 = 1;
        }
        else if (curSlots.Count == 2)
        {
            SaveData.PlayerData.UnlockedSlots2 = 1;
        }

        //这里刷新
        if (IfLeftWeaponSlotUnlocked() && leftSlot == null)
        {
            leftSlot = new Slot();
        }

        if (IfRightWeaponSlotUnlocked() && rightSlot == null)
        {
            rightSlot = new Slot();
        }

        loadUnlockedWeapon();

        // Runs after loadUnlockedWeapon so that newly unlocked ids are included.
        refreshWeaponData();
    }

    /// <summary>
    /// 刷新枪数据
    /// </summary>
    private void refreshWeaponData()
    {
        //刷新解锁信息

        for (int i = 0, max = allUnlockedWeapons.Count; i < max; i++)
        {
            // Used weapons keep their used state. Every other weapon in the unlocked list,
            // including a locked one, becomes unlock.
            if (m_data.GetWeaponStateByID(allUnlockedWeapons[i].Id) != (WeaponSystemData.WeaponState.used))
            {
                m_data.SetUnlock((allUnlockedWeapons[i].Id));
            }
        }

        m_data.SaveData();
    }

    /// <summary>
    /// 切换已解锁的槽位
    /// </summary>
    /// <param name="dir"></param>
    /// <returns></returns>
    public Slot OpenSlot(int dir)
    {
        Slot curSlot = null;

        // Any value other than -1 picks the right slot, including 0.
        if (dir == -1) //左槽是-1
        {
            curSlot = leftSlot;
        }
        else //右槽是1
        {
            curSlot = rightSlot;
        }

        curOpenSlot = curSlot;

        //按了左槽按钮
        if (leftSlot == curOpenSlot)
        {
            anotherSlot = rightSlot;
        }

        //按了右槽按钮
        if (rightSlot == curOpenSlot)
        {
            anotherSlot = leftSlot;
        }

        return curSlot;
    }


    public void SelectWeapon(WeaponInfo choose)
    {
        // The selection is recorded even for a locked weapon, which only plays the info sound.
        curSelectWeapon = choose;

        if (IfUnlocked(choose))
        {
            //解锁音效
            AudioController.instance.PlayApplyWeapon();

            m_data.SetUsed(choose.Id);

            m_data.SaveData();

            // Releasing the other slot and zeroing its saved id first keeps the same weapon from
            // being saved in both slots.
            if (anotherSlot != null && anotherSlot.Has(choose))
            {
                anotherSlot.Release();
                if (anotherSlot == leftSlot)
                {
                    SaveData.PlayerData.SelectedWeapon1 = 0;
                }
                else
                {
                    SaveData.PlayerData.SelectedWeapon2 = 0;
                }
            }

            curOpenSlot.Apply(choose);

            // With rightSlot null, only this test can match a non-null open slot.
            if (curOpenSlot == leftSlot)
            {
                SaveData.PlayerData.SelectedWeapon1 = choose.Id;
                EventPush.PushEventWithLabel("ChangeLeftSlot", choose.Id.ToString());
            }

            if (curOpenSlot == rightSlot)
            {
                SaveData.PlayerData.SelectedWeapon2 = choose.Id;
                EventPush.PushEventWithLabel("ChangeRightSlot", choose.Id.ToString());
            }

            OnSelectWeapon?.Invoke();
        }
        else
        {
            //查看音效
            AudioController.instance.PlayCheckWeaponInfo();
        }
    }


    /// <summary>
    /// 左槽位是否解锁
    /// </summary>
    /// <returns></returns>
    public bool IfLeftWeaponSlotUnlocked()
    {
        return true;
    }

    /// <summary>
    /// 右槽位是否解锁
    /// </summary>
    /// <returns></returns>
    public bool IfRightWeaponSlotUnlocked()
    {
        // Refreshes AirCraftSet's info for the player's max level as a side effect. The method
        // returns false in every case.
        AirCraftSet.instance.AssignAllInfo(SaveData.PlayerData.CurPlayerMaxLevel);
        
        List<SlotInfo> curSlots = AirCraftSet.instance.appearSlots;

        return false;
    }

    public WeaponInfo[] GetWeapons()
    {
        return allUnlockedWeapons.ToArray();
    }

    public Tuple<Slot, Slot> GetSlots()
    {
        return Tuple.Create(leftSlot, rightSlot);
    }

    public bool IfUnlocked(WeaponInfo select)
    {
        // Whether the weapon is in the unlocked list decides whether SelectWeapon equips it or
        // only shows it.
        return allUnlockedWeapons.Contains(select);
    }


    internal Action OnSelectWeapon;


    /// <summary>
    /// Holds at most one weapon. Has compares references with ==, so an empty slot reports true for
    /// a null weapon.
    /// </summary>
    public class Slot
    {
        private WeaponInfo weapon;

        public void Apply(WeaponInfo _w) //赋值
        {
            weapon = _w;
        }

        public bool Has(WeaponInfo _w) //是否具有数据
        {
            return weapon == _w;
        }

        public void Release()
        {
            weapon = null;
        }

        public WeaponInfo GetWeapon()
        {
            return weapon;
        }
    }
}
