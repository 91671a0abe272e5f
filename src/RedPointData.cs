/*
 * Holds whether each weapon slot has been used, loaded from PlayerPrefs on construction and
 * written back only when SaveData is called; the Used methods change memory only.
 */
using UnityEngine;

public class RedPointData 
{
    public bool usedWeaponSlot1;
    public bool usedWeaponSlot2;

    public RedPointData()
    {
        LoadData();
    }

    public void UsedWeaponSlot1() { 
        usedWeaponSlot1 = true;
    }
    public void UsedWeaponSlot2()
    {
        usedWeaponSlot2  = true;
    }

    public void LoadData()
    {
        // A missing key reads as 0, so both flags start false on a fresh install.
        usedWeaponSlot1 = (PlayerPrefs.GetInt("RedPointData_usedWeaponSlot1",0 ))==1;
        usedWeaponSlot2 = (PlayerPrefs.GetInt("RedPointData_usedWeaponSlot2",0)) ==1;
    }
    public void SaveData()
    {
        PlayerPrefs.SetInt("RedPointData_usedWeaponSlot1",usedWeaponSlot1?1:0);
        PlayerPrefs.SetInt("RedPointData_usedWeaponSlot2",usedWeaponSlot2?1:0);
    }
}
