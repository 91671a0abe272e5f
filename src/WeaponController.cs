/*
 * Spawns the player's selected weapons when a run starts and updates them every frame. SetGame
 * picks the weapon catalogue for the current game mode, allocates every listed weapon whose id
 * matches one of the two saved selections, and keeps it. The update method then forwards the frame
 * time to each weapon.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponController : MonoBehaviour
{
    public static WeaponController Instance;
    private List<Weapon> activeWeapons = new List<Weapon>();

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void SetGame()
    {
        List<WeaponInfo> weaponList;

        // Normal mode reads appearWeapons and Challenge mode reads allWeapons; any other mode
        // spawns no weapons.
        if (GameDontDestroy.instance.CurrentMode == GameMode.Normal)
            weaponList = AirCraftSet.instance.appearWeapons;
        else if (GameDontDestroy.instance.CurrentMode == GameMode.Challenge)
            weaponList = AirCraftSet.instance.allWeapons;
        else
            return;

        foreach (var item in weaponList)
        {
            // If both selections hold the same id, only one weapon spawns, because each catalogue
            // entry is checked once.
            if (item.Id == SaveData.PlayerData.SelectedWeapon1 || item.Id == SaveData.PlayerData.SelectedWeapon2)
            {
                // Each weapon is placed at the player's position under this controller's parent.
                Weapon weapon = ObjectPoolMgr.Instance.Alloc(item.prefab, PlayerController.Instance.position, Quaternion.identity, transform.parent).GetComponent<Weapon>();
                weapon.Init();
                activeWeapons.Add(weapon);
            }
        }
    }

    public void UpdateWeapons(float _deltaTime)
    {
        // No weapons are removed here, so every weapon from SetGame is updated for the rest of the
        // run.
        for (int i = 0; i < activeWeapons.Count; i++)
        {
            activeWeapons[i].UpdateBehavior(_deltaTime);
        }
    }
}
