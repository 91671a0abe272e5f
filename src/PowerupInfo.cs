/*
 * Defines the reward assets that the aircraft levels unlock: powerups, slots, weapons and wingmen.
 * Each is a ScriptableObject that can be created from the AirCraftScriptObjects menu. Each exposes
 * its id, localized name, icon, background icon and description through IRewardInfo, which lets
 * reward screens treat all four kinds alike. AirCraftSet gathers these assets from the aircraft
 * data and compares them by reference.
 */
using I2.Loc;
using UnityEngine;

[CreateAssetMenu(fileName = "PowerupInfo", menuName = "AirCraftScriptObjects/PowerupInfo")]
public class PowerupInfo : ScriptableObject, IRewardInfo
{
    /// <summary>
    /// Matched by PowerUpController and SaveData to find this powerup and to track whether it has
    /// been used.
    /// </summary>
    public int Id;
    public LocalizedString showName;
    public LocalizedString showDesc;
    public Sprite icon;
    public Sprite iconBg;
    /// <summary>
    /// Allocated from the object pool when this powerup drops.
    /// </summary>
    public GameObject prefab;

    public Sprite GetIcon()
    {
        return icon;
    }


    public LocalizedString ShowName()
    {
        return showName;
    }

    public int ID()
    {
        return Id;
    }

    public Sprite GetIconBg()
    {
        return iconBg;
    }

    public string GetDesc()
    {
        // Returns the string form of the localized description.
        return showDesc.ToString();
    }
}

[CreateAssetMenu(fileName = "SlotInfo", menuName = "AirCraftScriptObjects/SlotInfo")]
public class SlotInfo : ScriptableObject, IRewardInfo
{
    /// <summary>
    /// A slot has no prefab; AirCraftSet only collects it into appearSlots.
    /// </summary>
    public int Id;
    public LocalizedString showName;
    public LocalizedString showDesc;
    public Sprite icon;
    public Sprite iconBg;


    public Sprite GetIcon()
    {
        return icon;
    }

    public Sprite GetIconBg()
    {
        return iconBg;
    }

    public int ID()
    {
        return Id;
    }

    public LocalizedString ShowName()
    {
        return showName;
    }

    public string GetDesc()
    {
        return showDesc.ToString();
    }
}

[CreateAssetMenu(fileName = "WeaponInfo", menuName = "AirCraftScriptObjects/WeaponInfo")]
public class WeaponInfo : ScriptableObject, IRewardInfo
{
    /// <summary>
    /// Compared with the player's selected weapon ids in WeaponController.
    /// </summary>
    public int Id;
    public Sprite Icon;
    /// <summary>
    /// This icon, not Icon, is the one returned through IRewardInfo.
    /// </summary>
    public Sprite LevelRwdIcon;
    public Sprite iconBg;
    public LocalizedString showName;
    public LocalizedString showDesc;

    public GameObject prefab;

    /// <summary>
    /// Written by AirCraftSet.AssignAllInfo with the lowest aircraft level that unlocks this
    /// weapon. Unity does not serialize an internal field, so the value lasts only for the current
    /// run.
    /// </summary>
    internal int UnlockLevel;
    public int ID()
    {
        return Id;
    }

    public LocalizedString ShowName()
    {
        return showName;
    }

    public Sprite GetIcon()
    {
        return LevelRwdIcon;
    }

    public Sprite GetIconBg()
    {
        return iconBg;
    }

    public string GetDesc()
    {
        return showDesc.ToString();
    }
}

[CreateAssetMenu(fileName = "WingmanInfo", menuName = "AirCraftScriptObjects/WingmanInfo")]
public class WingmanInfo : ScriptableObject, IRewardInfo
{
    /// <summary>
    /// Looked up through AirCraftSet.GetWingmanInfo using the selected partner index.
    /// </summary>
    public int Id;
    public LocalizedString showName;
    public LocalizedString showDesc;

    /// <summary>
    /// Allocated from the object pool beside the player by WingmanController.
    /// </summary>
    public GameObject prefab;
    public Sprite icon;
    public Sprite iconBg;

    public Sprite GetIcon()
    {
        return icon;
    }

    public Sprite GetIconBg()
    {
        return iconBg;
    }

    public int ID()
    {
        return Id;
    }

    public LocalizedString ShowName()
    {
        return showName;
    }

    public string GetDesc()
    {
        return showDesc.ToString();
    }
}
