/*
 * Holds the data for one aircraft level, along with formulas that derive its price, earnings and
 * rewards from that level. Most values depend on index (Level − 1) and on tuning numbers from
 * FormulaVariable. Some also use remote settings, which fall back to FormulaVariable defaults. The
 * lists name the powerups, slots, weapons and wingmen this level unlocks, and AirCraftSet reads
 * them.
 */
using Keiwando.BigInteger;
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "AirCraftInfo", menuName = "AirCraftScriptObjects/AirCraftInfo")]
public class AirCraftInfo : ScriptableObject
{
    private const string namePrefix = "AirCraft";

    public Sprite Icon;
    public Sprite spriteInGame;
    public Sprite spriteBullet;
    public Sprite rampageBullet;
    public int Level;
    public SellType M_SellType;
    public int RewardCraftLevel;
    [Header("等级奖励钻石数量")]
    public int DiamondRwdAmount;

    public List<PowerupInfo> unlockedPowerups = new List<PowerupInfo>();
    public List<SlotInfo> unlockedSlots = new List<SlotInfo>();
    public List<WeaponInfo> unlockedWeapons = new List<WeaponInfo>();
    public List<WingmanInfo> unlockeWingmans = new List<WingmanInfo>();

    public string Name
    {
        get
        {
            // The display name is looked up as a localization term built from the prefix and the
            // level, for example level 4 uses the term for prefix plus "4".
            return  I2.Loc.LocalizationManager.GetTermTranslation(namePrefix + Level);
        }
    }

    public int index
    {
        get
        {
            return Level - 1;
        }
    }

    public int PriceGem
    {
        get
        {
            // Grows geometrically with level: level 1 (index 0) always costs ceil(5·1) = 5 gems,
            // and level 3 costs ceil(5·GemPrice²).
            return Mathf.CeilToInt(5f * Mathf.Pow(FormulaVariable.instance.GemPrice, index));
        }
    }

    public BigInteger OriginalPriceCoin
    {
        get
        {
            return origiCoinPrice();
        }
    }

    private BigInteger origiCoinPrice()
    {
        int firstPrice = FormulaVariable.instance.basePrice;
        float increaseRate = FormulaVariable.instance.priceModulus;

        BigInteger result = firstPrice;

        // Runs index times, and each step adds MultiplierBigIntByFloat(result, rate) to the
        // running total. If that call returns result × rate, base 100 with rate 0.1 gives 100,
        // 110, 121 for levels 1 to 3.
        for (int i = 0; i < index; i++)
        {
            result += BigInteger.MultiplierBigIntByFloat(result, increaseRate);
        }
        return result;
    }

    public BigInteger Earn()
    {
        int firstEarn = FormulaVariable.instance.baseEarn;
        float increaseRate = FormulaVariable.instance.earnModulus;

        BigInteger result = firstEarn;

        // Compounds the same way as the coin price, but starts from baseEarn and uses earnModulus.
        for (int i = 0; i < index; i++)
        {
            result += BigInteger.MultiplierBigIntByFloat(result, increaseRate);
        }
        return result;
    }

    public int CombatValue()
    {
        // Equals 50·Level², for example level 3 gives 450.
        return 50 * (int)Mathf.Pow(index + 1, 2);
    }

    public bool IsLocked()
    {
        return !SaveData.IsUnlocked(Level.ToString());
    }

    public Tuple<BigInteger,int> UnlockBenefit()
    {
        BigInteger benefit = UpdateEarn.Instance.GetCurOrigiBenefit();
        // The reward length comes from a remote setting, with a FormulaVariable fallback, and is
        // multiplied by the current base benefit to give the coin reward.
        int timeLength = RemoteSettingHandler.GetRemoteSettingINT(RemoteSettingHandler.UnLockNewCraftRwdTimeLength, FormulaVariable.instance.NewCraftRwdTimeLength_remoteSetting);
        BigInteger coinReward = benefit * new BigInteger((long)timeLength);
        // The gem bonus rises by one remote step for every 5 levels past showUnlockNewCar, using
        // integer division. For example, Level 12 with showUnlockNewCar 2 gives 10/5 = 2 steps.
        // The result is floored at 1.
        int add = FormulaVariable.instance.FirstRwdGetNewCraft + RemoteSettingHandler.GetRemoteSettingINT(RemoteSettingHandler.GemUnlockNewCraftAdd, FormulaVariable.instance.GemUnlockNewCraftAdd_remoteSetting) * ((index + 1 - FormulaVariable.instance.showUnlockNewCar) / 5);
        add = add < 1 ? 1 : add;
        return new Tuple<BigInteger, int>(coinReward, add);
    }
}
