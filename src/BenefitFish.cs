using System;
using I2.Loc;
using Keiwando.BigInteger;
using UnityEngine;

/// <summary>
/// One aquarium fish for sale. Each one bought adds ValueBase to its bonus (0.05 = +5%), up to
/// MaxCount. The price starts at Price and rises by PriceRise times per fish bought.
/// </summary>
[Serializable]
public class BenefitFish
{
    public enum UnlockType
    {
        level,
        challenge
    }

    public FishType m_fishType;
    public SellType fishSellType;
    public UnlockType unlockType;
    /// <summary>
    /// Normal levels to pass before the fish can be bought.
    /// </summary>
    public int LevelLimit;
    /// <summary>
    /// Challenge waves to reach before the fish can be bought.
    /// </summary>
    public int ChallengeTimes;
    public int MaxCount;
    public float ValueBase;
    public int Price;
    public float PriceRise = 1;
    /// <summary>
    /// Term of the name; the caller translates it.
    /// </summary>
    public string Title;
    [SerializeField]
    private string descTerm;
    public Sprite icon;
    public GameObject FishPrefab;

    [NonSerialized]
    public int sellTimes;
    [NonSerialized]
    public float valueTotal;
    [NonSerialized]
    public Action<FishType, int> PushFinshInPool;

    /// <summary>
    /// Format with {0} for the bonus in whole percent.
    /// </summary>
    public string Desc => LocalizationManager.GetTermTranslation(descTerm);

    public float Value()
    {
        return sellTimes * ValueBase;
    }

    public bool IsLocked()
    {
        if (unlockType == UnlockType.challenge)
        {
            return SaveData.PlayerData.BestChallenge < ChallengeTimes;
        }
        return SaveData.PlayerData.CurPlayingLevel <= LevelLimit;
    }

    public int PriceGem()
    {
        return Mathf.CeilToInt(Price * Mathf.Pow(PriceRise, sellTimes));
    }

    public BigInteger PriceBigInteger()
    {
        return BigInteger.MultiplierBigIntByFloat(new BigInteger(Price), Mathf.Pow(PriceRise, sellTimes));
    }

    /// <summary>
    /// Pays the price, saves the count, adds the bonus and puts one more fish in the pool.
    /// </summary>
    public void OnClickBuy()
    {
        if (IsLocked() || sellTimes >= MaxCount)
        {
            return;
        }

        if (fishSellType == SellType.GEM)
        {
            if (SaveData.PlayerData.GEMS < PriceGem())
            {
                PopUp.PopUpTips(LocalizationManager.GetTermTranslation("tips_zuanshibuzu"));
                return;
            }
            SaveData.PlayerData.GEMS -= PriceGem();
        }
        else
        {
            if (SaveData.PlayerData.CoinBigInteger < PriceBigInteger())
            {
                PopUp.PopUpTips(LocalizationManager.GetTermTranslation("tips_jinbibuzu"));
                return;
            }
            UpdateEarn.Instance.DeductCoin(PriceBigInteger());
        }

        sellTimes++;
        SaveData.SetFishCount(m_fishType, sellTimes);
        valueTotal = Value();
        PushFinshInPool?.Invoke(m_fishType, 1);

        FishUI.Instance.RefreshPrivilegeHouse();
        MainUI.Instance.RefreshAttributeUI();
        Singleton<PlayerAssetsUI>.Instance.RefreshAsset();
    }
}
