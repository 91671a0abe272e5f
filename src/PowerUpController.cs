/*
 * Spawns and updates the collectible power-ups that are drawn from the powerups currently
 * appearing in AirCraftSet. They are taken from the object pool under the enemy container and
 * tracked until their update returns false, at which point they are recycled. The random overload
 * keeps at most two active at once. The overload that takes an id skips that cap and records the
 * powerup as used.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class PowerUpData
{
    /// <summary>
    /// A serializable pair of a power-up type and a minimum level.
    /// </summary>
    public PowerUpType type;
    public int MinLevel;
}

public class PowerUpController : MonoBehaviour {

	public static PowerUpController Instance;
    [HideInInspector]
    public List<PowerUp> activePowerUps = new List<PowerUp>();
    // Use this for initialization
    void Awake ()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void AddPowerUp(Vector2 p)
    {
        List<PowerupInfo> appearPowerups = AirCraftSet.instance.appearPowerups;
        // Nothing spawns until AssignAllInfo has filled appearPowerups.
        if (appearPowerups.Count == 0)
        {
            return;
        }
        // With two power-ups already active, random drops are skipped.
        if (activePowerUps.Count >= 2)
        {
            return;
        }
        int index = Helper.RandomRange(0, appearPowerups.Count);
        // The prefab is allocated at the drop point and parented to the enemy container.
        GameObject powerUp = ObjectPoolMgr.Instance.Alloc(appearPowerups[index].prefab, p, Quaternion.identity, EnemyController.Instance.transform);

        PowerUp po = powerUp.GetComponent<PowerUp>();
        po.Init(p, 0.06f);
        activePowerUps.Add(po);
    }

    public void AddPowerUp(Vector2 p , int _id)
    {
        List<PowerupInfo> appearPowerups = AirCraftSet.instance.appearPowerups;
        if (appearPowerups.Count == 0)
        {
            return;
        }
        // Spawns only when the id is among the appeared powerups. It then marks that id as used,
        // which removes it from unusePowerups and saves it.
        for (int i = 0; i < appearPowerups.Count; i++)
        {
            if (appearPowerups[i].Id == _id)
            {
                GameObject powerUp = ObjectPoolMgr.Instance.Alloc(appearPowerups[i].prefab, p, Quaternion.identity, EnemyController.Instance.transform);

                PowerUp po = powerUp.GetComponent<PowerUp>();
                po.Init(p, 0.06f);
                activePowerUps.Add(po);
                AirCraftSet.instance.UsePowerup(_id);
                return;
            }
        }
    }

    public void UpdatePowerUps(float deltaTime)
    {
        float dt = deltaTime;

        // j caches the count. On removal both i and j are decremented, so the item that shifts
        // into slot i is updated on the same pass.
        for (int i = 0, j = activePowerUps.Count; i < j; i++)
        {
            if (!activePowerUps[i].UpdatePowerUp(dt))
            {
                KillPowerUp(activePowerUps[i], i);
                i--;
                j--;
            }
        }
    }
    public void KillPowerUp(PowerUp _powerUp, int _listIndex)
    {
        ObjectPoolMgr.Instance.Recycle(_powerUp.gameObject);
        activePowerUps.RemoveAt(_listIndex);
    }
}
