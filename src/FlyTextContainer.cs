/*
 * Pools fly-text objects. GenFlyTextObject returns the first inactive pooled item, reactivated, or
 * else a new prefab copy under this transform and adds it to the pool. DeActive hands an item back
 * simply by deactivating it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class FlyTextContainer : Singleton<FlyTextContainer>
{
    [SerializeField]
    private FlyTextUI FlyText_prefab;

    private List<FlyTextUI> contaniner = new List<FlyTextUI>();

    public FlyTextUI GenFlyTextObject()
    {
        FlyTextUI resulte = null;
        for (int i = 0, n = contaniner.Count; i < n; i++)
        {
            // activeInHierarchy is checked, so an item under an inactive parent also counts as
            // free.
            if (!contaniner[i].gameObject.activeInHierarchy)
            {
                resulte = contaniner[i];
                resulte.gameObject.SetActive(true);
                break;
            }
        }

        if (resulte == null)
        {
            resulte = Instantiate(FlyText_prefab, transform);
        }

        if (!contaniner.Contains(resulte))
        {
            contaniner.Add(resulte);
        }

        return resulte;
    }

    public void DeActive(FlyTextUI _ui)
    {
        _ui.gameObject.SetActive(false);
    }
}
