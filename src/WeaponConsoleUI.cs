/*
 * Weapon selection screen with two slots and a list of weapon entries. Initial builds the list
 * from AirCraftSet's full weapon set, creating one WeaponUI per weapon on the first call and
 * adding only new weapons later. Clicking a slot either opens it in WeaponSystem and moves the
 * Doozy graph to the weapon node, or shows a tip with the unlock level; curOpenSlot then decides
 * which entry is marked chosen. Refresh copies each slot's weapon icon into the slot images and
 * refreshes every entry. OnShow and OnClose raise and lower the slot canvases' sorting order.
 */
using System.Collections.Generic;
using System.Linq;
using Doozy.Engine;
using Doozy.Engine.UI;
using UnityEngine;
using UnityEngine.UI;
using static WeaponSystem;

public class WeaponConsoleUI : MonoBehaviour
{
    [SerializeField] private WeaponUI weaponImagePrefab;
    [SerializeField] private Transform weaponIconParent;
    private WeaponInfo[] curWeaponInfos;

    private List<WeaponUI> weaponUIs;

    [SerializeField] private Text weaponDesc;
    [SerializeField] private Doozy.Engine.Nody.GraphController graph;
    [SerializeField] private SlotUIObjs slot1;
    [SerializeField] private SlotUIObjs slot2;

    [System.Serializable]
    public struct SlotUIObjs
    {
        public GameObject m_GameObject;
        public Canvas m_canvas;
        public Image icon;
    }

    private Slot curOpenSlot;
    [SerializeField] private GameObject leftSlotTitleBg;
    [SerializeField] private GameObject rightSlotTitleBg;
    [SerializeField] private GameObject lockedInfoText;
    [SerializeField] private Text unlockAt_Lv;
    public void Initial()
    {
        rightSlotTitleBg.SetActive(true);
        leftSlotTitleBg.SetActive(false);
        initializeUI(WeaponSystem.Instance.GetWeapons(), curOpenSlot);
    }

    private void initializeUI(WeaponInfo[] weaponInfo, Slot curOpenSlot)
    {
        // The weaponInfo argument is replaced here, so the list comes from AirCraftSet.allWeapons
        // and not from what Initial passes in.
        weaponInfo = AirCraftSet.instance.allWeapons.ToArray();
        // On the first call every weapon gets an entry and curWeaponInfos is set, so the length
        // check below finds equal lengths and adds nothing.
        if (curWeaponInfos == null)
        {
            curWeaponInfos = weaponInfo;
            for (int i = 0, count = weaponInfo.Length; i < count; i++)
            {
                AddWeapon(weaponInfo[i]);
            }
        }
        // On later calls with a changed count, Except yields only weapons not seen before; for
        // example 5 known and 7 listed adds the 2 new entries.
        if (curWeaponInfos.Length != weaponInfo.Length)
        {
            var except = weaponInfo.Except(curWeaponInfos);
            for (int i = 0; i < except.Count(); i++)
            {
                AddWeapon(except.ElementAt(i));
            }
            curWeaponInfos = weaponInfo;
        }

        if (curOpenSlot != null)
        {
            setUIStyle(curOpenSlot.GetWeapon());
        }

        // A slot image with no sprite is made fully transparent instead of showing the Image's
        // plain fill.
        if (slot1.icon.sprite == null)
        {
            slot1.icon.color = Color.clear;
        }
        if (slot2.icon.sprite == null)
        {
            slot2.icon.color = Color.clear;
        }

        Refresh();
    }

    /// <summary>
    /// Clears the check on every entry but the clicked one, so at most one entry stays checked.
    /// </summary>
    internal void SetCheckFalse(WeaponUI showCheckUIWeapon)
    {
        for (int i = 0, count = weaponUIs.Count; i < count; i++)
        {
            if (weaponUIs[i] != showCheckUIWeapon)
            {
                weaponUIs[i].DisableCheck();
            }
        }
    }

    /// <summary>
    /// Marks the entry whose WeaponInfo is the open slot's weapon as chosen and clears all the
    /// others, then shows that weapon's details; a null weapon clears every entry.
    /// </summary>
    private void setUIStyle(WeaponInfo curChoose)
    {
        for (int i = 0, count = weaponUIs.Count; i < count; i++)
        {
            var weapon = weaponUIs[i];
            if (weapon.WeaponInfo == curChoose)
            {
                weapon.SetChoose();
            }
            else
            {
                weapon.SetNotChoose();
            }
        }
        ShowWeaponInfo(curChoose);
    }

    /// <summary>
    /// Entries are created under weaponIconParent, and the list itself is created on the first add.
    /// </summary>
    private void AddWeapon(WeaponInfo weaponInfo)
    {
        var w = Instantiate(weaponImagePrefab, weaponIconParent);
        w.Init(weaponInfo, this);
        w.gameObject.SetActive(true);
        if (weaponUIs == null)
        {
            weaponUIs = new List<WeaponUI>();
        }
        weaponUIs.Add(w);
    }

    public void OnClickLeftSlot()
    {
        rightSlotTitleBg.SetActive(false);
        leftSlotTitleBg.SetActive(true);

        if (WeaponSystem.Instance.IfLeftWeaponSlotUnlocked())
        {
            graph.GoToNodeByName("WeaponUI");
            // OpenSlot takes -1 for the left slot and 1 for the right, and the returned slot
            // becomes the one whose weapon is highlighted.
            var _slot = WeaponSystem.Instance.OpenSlot(-1);
            curOpenSlot = _slot;

        }
        else
        {
            PopUp.PopUpTips(string.Format(I2.Loc.LocalizationManager.GetTermTranslation("tips_unlockSlot"), FormulaVariable.instance.LeftWeaponSlotUnlockLv));
        }
        // The list is refreshed even when the slot is locked, so a slot opened by an earlier click
        // still decides the chosen entry.
        refreshList();
    }

    public void OnClickRightSlot()
    {
        rightSlotTitleBg.SetActive(true);
        leftSlotTitleBg.SetActive(false);
        if (WeaponSystem.Instance.IfRightWeaponSlotUnlocked())
        {
            graph.GoToNodeByName("WeaponUI");
            var _slot = WeaponSystem.Instance.OpenSlot(1);
            curOpenSlot = _slot;
        }
        else
        {
            PopUp.PopUpTips(string.Format(I2.Loc.LocalizationManager.GetTermTranslation("tips_unlockSlot"), FormulaVariable.instance.RightWeaponSlotUnlockLv));
        }
        refreshList();
    }


    public void Refresh()
    {
        // Item1 feeds slot1 and Item2 feeds slot2; a null slot leaves its image unchanged, while a
        // slot without a weapon is cleared.
        setSlotWeapon(slot1.icon, WeaponSystem.Instance.GetSlots().Item1);
        setSlotWeapon(slot2.icon, WeaponSystem.Instance.GetSlots().Item2);
        refreshList();
    }

    public void refreshList()
    {
        for (int i = 0, count = weaponUIs.Count; i < count; i++)
        {
            weaponUIs[i].Refresh();
        }
        if (curOpenSlot != null)
        {
            setUIStyle(curOpenSlot.GetWeapon());
        }
    }

    private void setSlotWeapon(Image slotIma, Slot slot)
    {
        if (slot != null)
        {
            if (slot.GetWeapon() != null)
            {
                slotIma.sprite = slot.GetWeapon().Icon;
                slotIma.color = Color.white;
            }
            else
            {
                slotIma.sprite = null;
                slotIma.color = Color.clear;
            }
        }
    }
    internal void ShowWeaponInfo(WeaponInfo info)
    {
        // info is a Unity object, so this test fails for null or destroyed objects and the
        // description and unlock label keep their old text, while the locked notice is still
        // updated.
        if (info)
        {
            weaponDesc.text = info.showDesc;
            string format = I2.Loc.LocalizationManager.GetTermTranslation("label_unlockAtLv");
            unlockAt_Lv.text = string.Format(format, info.UnlockLevel);
        }
        lockedInfoText.SetActive(!WeaponSystem.Instance.IfUnlocked(info));
    }

    /// <summary>
    /// Sorting order 3 draws the slot canvases over canvases with lower order while the screen
    /// shows; OnClose returns them to 1.
    /// </summary>
    public void OnShow()
    {
        slot1.m_canvas.sortingOrder = 3;
        slot2.m_canvas.sortingOrder = 3;
    }
    public void OnClose()
    {
        slot1.m_canvas.sortingOrder = 1;
        slot2.m_canvas.sortingOrder = 1;
    }
}
