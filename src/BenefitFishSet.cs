using System;
using UnityEngine;

/// <summary>
/// The aquarium fish for sale, one per FishType, loaded from the Resources asset "BenefitFishSet".
/// </summary>
[CreateAssetMenu(fileName = "BenefitFishSet", menuName = "AirCraftScriptObjects/BenefitFishSet")]
public class BenefitFishSet : ScriptableObject
{
    public BenefitFish[] data;

    static BenefitFishSet _instance;

    public static BenefitFishSet instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Resources.Load<BenefitFishSet>("BenefitFishSet");
            }
            return _instance;
        }
    }

    public BenefitFish GetFish(FishType _type)
    {
        return Array.Find(data, x => x.m_fishType == _type);
    }
}
