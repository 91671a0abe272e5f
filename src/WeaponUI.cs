/*
 * One weapon entry in the list: Init binds a WeaponInfo and its owning WeaponConsoleUI and shows
 * the icon, the name and a lock mask while the weapon isn't unlocked. Clicking selects the weapon
 * in WeaponSystem, refreshes the console and shows the weapon's details, then checks this entry
 * while SetCheckFalse clears the check on every other entry.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using static WeaponSystem;
using UnityEngine.EventSystems;

public class WeaponUI : MonoBehaviour
{
    [SerializeField] private Text info;
    [SerializeField] private Image icon;
    [SerializeField] private GameObject check;
    [SerializeField] private GameObject isUsing;
    [SerializeField] private GameObject lockedMask;
    [SerializeField] private GameObject redPoint;

    private WeaponInfo weaponInfo;
    private WeaponConsoleUI uiCtr;

    public void Init(WeaponInfo _w, WeaponConsoleUI ctr)
    {
        uiCtr = ctr;
        weaponInfo = _w;
        icon.sprite = _w.Icon;
        info.text = _w.showName;
        lockedMask.SetActive(!WeaponSystem.Instance.IfUnlocked(_w));
        if (WeaponSystem.Instance.GetWeaponState(_w) == WeaponSystemData.WeaponState.unlock)
        {
            redPoint.SetActive(true);
        }
        else
        {
            redPoint.SetActive(false);
        }
        redPoint.SetActive(false);
    }

    public WeaponInfo WeaponInfo { get { return weaponInfo; } }

    public void OnClick()
    {
        WeaponSystem.Instance.SelectWeapon(weaponInfo);
        uiCtr.Refresh();
        uiCtr.ShowWeaponInfo(weaponInfo);
        // The check is set after uiCtr.Refresh because Refresh can reset entry checks through
        // setUIStyle; SetCheckFalse then leaves only this entry checked.
        check.SetActive(true);
        uiCtr.SetCheckFalse(this);
    }

    /// <summary>
    /// Chosen means this is the open slot's weapon, so both the check and the in-use marker show;
    /// DisableCheck clears only the check.
    /// </summary>
    public void SetChoose()
    {
        check.SetActive(true);
        isUsing.SetActive(true);
    }

    public void SetNotChoose()
    {
        check.SetActive(false);
        isUsing.SetActive(false);
    }

    internal void DisableCheck()
    {
        check.SetActive(false);
    }

    internal void Refresh()
    {
        // Reapplies the lock mask, so an entry unlocked since Init loses its mask when the console
        // refreshes.
        lockedMask.SetActive(!WeaponSystem.Instance.IfUnlocked(weaponInfo));
        if (WeaponSystem.Instance.GetWeaponState(weaponInfo) == WeaponSystemData.WeaponState.unlock)
        {
            redPoint.SetActive(true);
        }
        else
        {
            redPoint.SetActive(false);
        }
        redPoint.SetActive(false);
    }
}
