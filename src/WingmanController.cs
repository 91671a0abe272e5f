/*
 * Spawns the selected wingman and then drives it every frame. SetGame looks up the partner chosen
 * in GameDontDestroy among the wingmen unlocked so far, allocates its prefab at the player's
 * position, and initialises it with its id. Each call to SetGame adds one more wingman to the
 * updated list.
 */
using System.Collections.Generic;
using UnityEngine;

public class WingmanController : MonoBehaviour
{
    public static WingmanController Instance;
    private List<WingMan> activeWingman = new List<WingMan>();

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void SetGame()
    {
        // GetWingmanInfo searches only appearWingmans, so AssignAllInfo must run first.
        WingmanInfo info = AirCraftSet.instance.GetWingmanInfo(GameDontDestroy.instance.PartnerIndex);

        WingMan wingMan = ObjectPoolMgr.Instance.Alloc(info.prefab, PlayerController.Instance.position, Quaternion.identity, transform.parent).GetComponent<WingMan>();
        wingMan.Init(info.Id);

        activeWingman.Add(wingMan);
    }

    public void UpdateWingman(float _deltaTime)
    {
        for (int i = 0; i < activeWingman.Count; i++)
        {
            activeWingman[i].UpdateBehavior(_deltaTime);
        }
    }
}
