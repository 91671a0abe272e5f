/*
 * Keeps the craft shop's per-level item list and the privilege fish list, and turns purchase
 * requests into deliveries on the grid. LoadStore builds both lists. Craft items are rebuilt from
 * AirCraftSet, with sell counts, owed free crafts and an AD mark restored from PlayerPrefs by
 * index, and the levels three and two below the player's max are marked GEM. ProcessBuyOrder sends
 * an unlocked level to the AD, coin or gem path, and deliveries go through DeliverGoods, which
 * feeds a static counter that IfLevelsUp reads. UpdateStore places owed free crafts and moves the
 * AD mark when the timed event appears. The UI is told of changes through events.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using MergeAirCraft;
using Keiwando.BigInteger;
using System;

public class Store : MonoBehaviour
{
    private readonly string priceCoinList = "PRICE_COIN_LIST";
    private readonly string DefaultItemContent = string.Empty;
    List<CraftStoreItem> craftItemList = new List<CraftStoreItem>();
    List<BenefitFish> privilegeItemList = new List<BenefitFish>();
    public List<CraftStoreItem> CraftItemList => craftItemList;
    public const int GemTypeStride3 = 3;
    public const int GemTypeStride2 = 2;
    const int turn2ADStride = 4;
    const int FreeUpLevelRate = 30;
    const int DisCountItemCount = 1;
    const int IncreaseEarningItemCount = 1;
    readonly float turn2ADInterval = 180;
    private float turn2AD_t;
    /// <summary>
    /// Static count of deliveries since the last free level-up offer. DeliverGoods raises it, and
    /// IfLevelsUp resets it to 0 only when it returns true.
    /// </summary>
    private static int successBuyCount;
    /// <summary>
    /// Set in Awake. CraftStoreItem and StoreUI reach the store through this static, so the last
    /// Store to wake is the one they use.
    /// </summary>
    public static Store Instance;
    //当前玩家最新刷出object
    public int LastestDropIndexLvUp { get; internal set; }
    private int toBeDeliveredLevel { get; set; }
    public event System.Action<int> OnShopBuySuccess;
    public System.Action OnContentsRefresh;
    public event System.Action OnStorePriceChanged;
    public event System.Action OnStoreFreeAdCraftChanged;

    private void Awake()
    {
        Instance = this;
    }

    public void LoadStore()
    {
        // LoadStore must run before any buy or UpdateStore call. Until then craftItemList is the
        // empty list from the field initialiser, and indexing it by level would throw.
        craftItemList = LoadCraftStoreItem();
        privilegeItemList = LoadPrivilegeItem();
        // Assignment replaces any earlier handler on this static delegate instead of adding to it.
        // The handler reloads the list from PlayerPrefs.
        StoreUI.BuyUseCoinComplete = () =>
        {
            Refresh();
        };
    }

    public void UpdateStore(float _deltaTime)
    {
        foreach (var item in CraftItemList)
        {
            // An item with owed free crafts places at most one craft per call, and the event fires
            // once for each placement.
            if (item.CheckEmptySeat2DropAdCraft())
                OnStoreFreeAdCraftChanged?.Invoke();
        }
        Check3MinutesAdCraft();
    }

    void Check3MinutesAdCraft()
    {
        // The event name is removed as soon as it is seen, so one timed event moves the AD mark
        // only once.
        if (GameTimeCounter.instance.MergeSceneEventList.Contains("store_turn2_ad_craft"))
        {
            GameTimeCounter.instance.Remove("store_turn2_ad_craft");
            // The AD mark lands four levels under the max. With max level 10, lvAhead is 6, so
            // index 5 (level 6) becomes AD. At max level 4 or below nothing changes.
            int lvAhead = SaveData.PlayerData.CurPlayerMaxLevel - turn2ADStride;
            if (lvAhead > 0)
            {
                if (craftItemList.Exists(x => x.M_SellType == SellType.AD))
                {
                    // The old AD item goes back to Coin before the new one is marked, which keeps
                    // a single AD item. If the old and new items are the same, it ends up as AD
                    // again.
                    craftItemList.Find(x => x.M_SellType == SellType.AD).M_SellType = SellType.Coin;
                    craftItemList[lvAhead - 1].M_SellType = SellType.AD;
                    OnStoreFreeAdCraftChanged?.Invoke();
                    SaveCraftStoreItem();
                }
                else
                {
                    craftItemList[lvAhead - 1].M_SellType = SellType.AD;
                    // StoreHasAdCraft is only set here, when no AD item existed before.
                    SaveData.StoreHasAdCraft = 1;
                    OnStoreFreeAdCraftChanged?.Invoke();
                    SaveCraftStoreItem();
                }
            }
        }
    }

    public bool HasFreeAdCraft()
    {
        bool res = false;
        foreach (var item in CraftItemList)
        {
            if (item.M_SellType == SellType.AD)
            {
                res = true;
                break;
            }
        }
        return res;
    }

    /// <summary>
    /// Returns true when at least one fish is affordable in its own currency, is not locked and is
    /// below its MaxCount, and the aquarium is also unlocked. Any sell type other than Coin is
    /// priced in gems.
    /// </summary>
    public bool HasEnoughAssetsBuyFish()
    {
        bool CanBuy = false;
        foreach (var item in PrivilegeItemList)
        {
            if (item.fishSellType == SellType.Coin)
            {
                if (SaveData.PlayerData.CoinBigInteger >= item.PriceBigInteger()
                    && !item.IsLocked() && item.sellTimes < item.MaxCount)
                {
                    CanBuy = true;
                    break;
                }
            }
            else
            {
                if (SaveData.PlayerData.GEMS >= item.PriceGem()
                    && !item.IsLocked() && item.sellTimes < item.MaxCount)
                {
                    CanBuy = true;
                    break;
                }
            }
        }
        return CanBuy && SaveData.UnlockAquarium();
    }

    public void Refresh()
    {
        // Rebuilding from PlayerPrefs drops any item changes that have not yet been passed to
        // SaveCraftStoreItem. It also reapplies the GEM marks for the current max level.
        craftItemList = LoadCraftStoreItem();
        OnContentsRefresh?.Invoke();
    }
    public void updateCraftPrice()
    {
        // Each item recomputes its price with the current discount and then saves the whole list,
        // so the list is written once per item.
        foreach (var item in CraftItemList)
        {
            item.UpdateCraftPriceByDiscount();
        }
        OnStorePriceChanged?.Invoke();
    }
    private List<CraftStoreItem> LoadCraftStoreItem()
    {
        List<CraftStoreItem> tempSavedData = new List<CraftStoreItem>();
        List<CraftStoreItem> tempLoadedData = new List<CraftStoreItem>();
        var tempConvert = JsonTool<CraftStoreItem>.DeserializeFromJson(PlayerPrefs.GetString("StoreItemLists", DefaultItemContent));
        // When the parsed dataList is null, tempSavedData stays empty and every level is built
        // with zero sales.
        if (tempConvert.dataList != null)
        {
            for (int i = 0; i < tempConvert.dataList.Count; i++)
            {
                tempSavedData.Add(tempConvert.dataList[i]);
            }
        }

        for (int i = 0; i < AirCraftSet.instance.data.Length; i++)
        {
            string curCraftStoreItemName = AirCraftSet.instance.data[i].Name;
            int curCraftItemGemPrice = AirCraftSet.instance.data[i].PriceGem;
            int freeSell = 0;
            int curCraftStoreItemSellTimes = 0;

            
            SellType curCraftItemSellType = SellType.Coin;

            // Saved entries are read by the same index as AirCraftSet.data, in the same level order;
            // levels past the end of a shorter saved list start fresh.
            if (tempSavedData.Count > i)
            {
                curCraftStoreItemSellTimes = tempSavedData[i].CurItemSellTimes;
                freeSell = tempSavedData[i].FreeSellTimes;
                // Only an AD mark is restored from the save. A saved Coin or GEM type falls back
                // to Coin, and GEM is applied again below from the current max level.
                if (tempSavedData[i].M_SellType == SellType.AD)
                {
                    curCraftItemSellType = tempSavedData[i].M_SellType;
                }
            }
            else
            {
                curCraftStoreItemSellTimes = 0;
            }
            tempLoadedData.Add(new CraftStoreItem(curCraftItemGemPrice, curCraftStoreItemName, curCraftStoreItemSellTimes, curCraftItemSellType, freeSell, i));
        }

        // With max level 10, indices 6 and 7 (levels 7 and 8) become GEM. This needs max level 4
        // or more. A GEM mark overwrites a restored AD mark on the same level.
        if (SaveData.PlayerData.CurPlayerMaxLevel - GemTypeStride3 > 0
            && SaveData.PlayerData.CurPlayerMaxLevel - GemTypeStride2 > 0)
        {
            tempLoadedData[SaveData.PlayerData.CurPlayerMaxLevel - GemTypeStride3 - 1].M_SellType = SellType.GEM;
            tempLoadedData[SaveData.PlayerData.CurPlayerMaxLevel - GemTypeStride2 - 1].M_SellType = SellType.GEM;
        }

        return tempLoadedData;
    }
    public void SaveCraftStoreItem()
    {
        // Writes the whole in-memory list under the same key that LoadCraftStoreItem reads back.
        var converrsion = JsonTool<CraftStoreItem>.SerializeToJson(this.craftItemList);
        Debug.LogFormat("<color=green>商品信息storeItemList::{0}</color>", converrsion);
        PlayerPrefs.SetString("StoreItemLists", converrsion);
    }

    public void ProcessBuyOrder(int _level, SellType buyType, out bool successBuy, PurchaseFrom _from = PurchaseFrom.StoreUI,bool _showGetCoin = true)
    {
        successBuy = false;
        // _level is 1-based and is used as index _level - 1. A locked level returns at once with
        // successBuy false, and only the coin path ever sets successBuy to true.
        if (!craftItemList[_level - 1].Unlocked2Buy())
        {
            return;
        }
        switch (buyType)
        {
            case SellType.AD:
                ProcessADOrder(_level);
                break;
            case SellType.Coin:
                ProcessCoinOrder(_level, out successBuy,_from, _showGetCoin);
                break;
            case SellType.GEM:
                ProcessGEMOrder(_level);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// All six checks must pass: the level lies in [max-7, max-4], there have been at least five
    /// deliveries since the last offer, max is above AdLevelUpLimit, today's free level-up count is
    /// under the remote limit, and a roll of 0 to 99 is below 30, a 30% chance. For example, max 12
    /// accepts levels 5 to 8.
    /// </summary>
    public bool IfLevelsUp(int deliverLevel)
    {
        int roll = UnityEngine.Random.Range(0, 100);
        bool rateCheck = roll < FreeUpLevelRate;
        bool lvRangeCheck = deliverLevel >= SaveData.PlayerData.CurPlayerMaxLevel - 7;
        bool Least4Check = deliverLevel <= SaveData.PlayerData.CurPlayerMaxLevel - 4;
        bool buyCountCheck = successBuyCount >= 5;
        bool MaxLvCheck = SaveData.PlayerData.CurPlayerMaxLevel > FormulaVariable.instance.AdLevelUpLimit;
        // The remote setting falls back to DailyGetFreeLvUpCraftTimes as its default.
        bool FreeLvUpLimitation = SaveData.FreeAdLvUpLimit < RemoteSettingHandler.GetRemoteSettingINT(RemoteSettingHandler.SameDayFreeLvUpTimes, FormulaVariable.instance.DailyGetFreeLvUpCraftTimes);
        if (lvRangeCheck
            && Least4Check && buyCountCheck && MaxLvCheck && FreeLvUpLimitation
            && rateCheck)
        {
            successBuyCount = 0;
            return true;
        }
        else
        {
            return false;
        }
    }
    void PopUpLevelsUp(int deliverLevel)
    {
        // The daily counter goes up when the offer is shown, not when it is accepted.
        // AdLevelUpCurCraft is passed in as the callback.
        SaveData.FreeAdLvUpLimit++;
        PopUp.PopUpFreeLevelUp(deliverLevel, AdLevelUpCurCraft);
    }

    private void ProcessADOrder(int level)
    {
        EventPush.PushEvent("AD_GetCraftInStore");
        // When no video is ready, the order ends with a tip and the item is left as it is.
        if (!Mediation.IsRewardVideoVisible())
        {
            PopUp.PopUpTips(I2.Loc.LocalizationManager.GetTermTranslation("tips_AdNotPrepared"));
            return;
        }
        Mediation.ShowRewardVideo((bool adFinish) =>
            {
                // Only a finished video runs the reward. The daily AD craft counter is lowered
                // after the craft has been handled.
                giveRwd(adFinish,
                () =>
                {
                    freeGetCraftCallBack(level);
                    SaveData.PlayerData.SameDayGetADCraftTimes--;
                });
            });
    }

    private void giveRwd(bool adFinish, System.Action finishFun = null)
    {
        if (adFinish)
        {
            finishFun?.Invoke();
        }
    }

    private void freeGetCraftCallBack(int _level)
    {
        // With no empty seat the craft is owed: FreeSellTimes rises, and UpdateStore places it
        // later through CheckEmptySeat2DropAdCraft. In both cases the item goes back to Coin,
        // StoreHasAdCraft is cleared and the list is saved.
        if (GridManager.Instance.HasEmptySeat())
        {
            DeliverGoods(_level, PurchaseFrom.StoreUI);
        }
        else
        {
            CraftItemList[_level - 1].FreeSellTimes++;
        }
        CraftItemList[_level - 1].M_SellType = SellType.Coin;
        SaveData.StoreHasAdCraft = 0;
        StoreUI.Instance.RefreshItemList();
        SaveCraftStoreItem();
    }
    private void ProcessGEMOrder(int _level)
    {
        // Gems are taken before delivery. The branches cover enough or too few gems against a free
        // seat or none. When both fail, the seat tip is shown.
        if (IsEnoughGEMBuyCurLevel(_level) && HasEmptySeat())
        {
            SaveData.PlayerData.GEMS -= getCurLevelCostGEM(_level);
            DeliverGoods(_level, PurchaseFrom.StoreUI);
            // OnBuySuccess raises the sell count, which also raises this level's coin price.
            craftItemList[_level - 1].OnBuySuccess();
            SaveCraftStoreItem();

            if (IfLevelsUp(_level))
            {
                PopUpLevelsUp(_level);
            }
        }
        else if (IsEnoughGEMBuyCurLevel(_level) && !HasEmptySeat())
        {
            PopOutTips(I2.Loc.LocalizationManager.GetTermTranslation("tips_kongweibuzu"));
        }
        else if (!IsEnoughGEMBuyCurLevel(_level) && HasEmptySeat())
        {
            PopOutTips(I2.Loc.LocalizationManager.GetTermTranslation("tips_zuanshibuzu"));
            // The offer to watch an ad for gems appears only while today's count is below the
            // configured limit.
            if (SaveData.SameDayAd2GemTimes < FormulaVariable.instance.SameDayAd2GemTimes)
            {
                PopUp.PopOutAd2GEM();
            }
        }
        else
        {
            PopOutTips(I2.Loc.LocalizationManager.GetTermTranslation("tips_kongweibuzu"));
        }
    }

    private void ProcessCoinOrder(int _level, out bool successBuy, PurchaseFrom _from, bool _showGetCoin)
    {
        // Uses the same four-way split as the gem path, with successBuy reporting the outcome.
        if (IfEnoughCoinBuyCurLevel(_level) && HasEmptySeat())
        {
            DecuctCoin(_level);
            DeliverGoods(_level, _from);
            successBuy = true;
            craftItemList[_level - 1].OnBuySuccess();
            SaveCraftStoreItem();

            if (IfLevelsUp(_level))
            {
                PopUpLevelsUp(_level);
            }
        }
        else if (IfEnoughCoinBuyCurLevel(_level) && !HasEmptySeat())
        {
            PopOutTips(I2.Loc.LocalizationManager.GetTermTranslation("tips_kongweibuzu"));
            successBuy = false;
        }
        else if (!IfEnoughCoinBuyCurLevel(_level) && HasEmptySeat())
        {
            // One of two coin tips is picked at random.
            PopOutTips(I2.Loc.LocalizationManager.GetTermTranslation(Helper.RandomRange(0, 5) > 3 ? "tips_jinbibuzu" : "tips_jinbibuzu_1"));
            successBuy = false;
            // The income offer needs both today's count under the limit and _showGetCoin to be
            // true. The single & evaluates both sides.
            if (SaveData.SameDayAd2CoinsTimes < FormulaVariable.instance.SameDayAd2CoinsTimes & _showGetCoin)
            {
                PopUp.PopOutGetMoreIncome();
            }
        }
        else
        {
            PopOutTips(I2.Loc.LocalizationManager.GetTermTranslation("tips_kongweibuzu"));
            successBuy = false;
        }
        // Raised after every branch, including the failed ones, with the requested level.
        OnShopBuySuccess?.Invoke(_level);
    }

    private void AdLevelUpCurCraft(bool finishedAD, int lastestIndex)
    {
        // Only a finished ad upgrades the craft. lastestIndex is a grid index, not a level.
        if (finishedAD)
        {
            Change2LevelUps(lastestIndex);
        }
    }
    void Change2LevelUps(int lastestIndex)
    {
        int nLv = GridManager.Instance.Grids[lastestIndex].ContentLevel + 3;
        // The craft is raised three levels but capped at max-2. With max 12, a level 8 craft
        // becomes 10 and a level 5 craft becomes 8. Clamp with the value as its own lower bound
        // applies only the upper bound.
        nLv = Mathf.Clamp(nLv, nLv, SaveData.PlayerData.CurPlayerMaxLevel - 2);
        GridManager.Instance.Grids[lastestIndex].SetContent(new Content { level = nLv, type = ContentType.StorePackage });
        GridManager.Instance.CallGridChange();
    }


    private void PopOutTips(string v)
    {
        Debug.LogFormat("<color=red>{0}</color>", v);
        PopUp.PopUpTips(v);
    }

    private bool HasEmptySeat()
    {
        return GridManager.Instance.HasEmptySeat();
    }

    private bool IfEnoughCoinBuyCurLevel(int _level)
    {
        return getCurLevelCost(_level) <= SaveData.PlayerData.CoinBigInteger;
    }

    private bool IsEnoughGEMBuyCurLevel(int _level)
    {
        return getCurLevelCostGEM(_level) <= SaveData.PlayerData.GEMS;
    }

    private int getCurLevelCostGEM(int level)
    {
        return AirCraftSet.instance.GetInfo(level).PriceGem;
    }

    private void DecuctCoin(int buyLevel)
    {
        Debug.LogFormat("<color=red>能购买的等级::{0}扣除的金币::{1}</color>", buyLevel, getCurLevelCost(buyLevel));
        UpdateEarn.Instance.DeductCoin(getCurLevelCost(buyLevel));
    }

    public int LevelQuickBuyUI()
    {
        int chooseLevel = ChooseALevel();
        // The chosen level is also kept in toBeDeliveredLevel.
        toBeDeliveredLevel = chooseLevel;
        return chooseLevel;
    }
    private int ChooseALevel()
    {
        int maxLevelCanBuy = getMaxLevelCanBuy();
        List<CraftStoreItem> levelCanBuy = new List<CraftStoreItem>();
        int i = 0;
        // Collects up to four items counting down from the highest affordable level. Starting at 6
        // it takes levels 6, 5, 4 and 3; starting at 2 it takes only 2 and 1.
        for (var levelLast = maxLevelCanBuy; levelLast > 0 && i < 4; i++, levelLast--)
        {
            levelCanBuy.Add(CraftItemList[levelLast - 1]);
        }

        foreach (var levelBuyCanBuy in levelCanBuy)
        {
            Debug.LogFormat("<color=green>快速购买的等级都有::{0}</color>", levelBuyCanBuy.Name);
        }
        int CountLevelCanBuy = levelCanBuy.Count;
        // Random.Range with ints excludes the upper bound, so each collected item is equally
        // likely.
        int toBeBuyOrder = UnityEngine.Random.Range(0, CountLevelCanBuy);
        return levelCanBuy[toBeBuyOrder].Level;
    }

    /// <summary>
    /// Above max level 5 the start is max - 4, stepped down to the highest level the coins cover
    /// (at least 1). At max level 5 or lower the result is always 1.
    /// </summary>
    private int getMaxLevelCanBuy()
    {
        int maxLevelCanBuy = SaveData.PlayerData.CurPlayerMaxLevel > 5 ? SaveData.PlayerData.CurPlayerMaxLevel - 4 : 1;
        BigInteger curLvCoinCost = getCurLevelCost(maxLevelCanBuy);
        BigInteger currentHandForCoins = SaveData.PlayerData.CoinBigInteger;
        if (SaveData.PlayerData.CurPlayerMaxLevel > 5)
        {
            // For example, max 10 starts at level 6. If the coins cover level 4 but not level 5,
            // the loop stops at 4. When even level 1 costs too much, the result is still 1.
            while (currentHandForCoins < curLvCoinCost && maxLevelCanBuy > 1)
            {
                maxLevelCanBuy--;
                curLvCoinCost = getCurLevelCost(maxLevelCanBuy);
            }
        }
        else
        {
            while (currentHandForCoins < curLvCoinCost && maxLevelCanBuy > 1)
            {
                maxLevelCanBuy--;
                curLvCoinCost = getCurLevelCost(maxLevelCanBuy);
            }
        }

        Debug.LogFormat("<color=red>快速购买能买的等级::{0} 需要金币::{1} 有{2}金币</color>", maxLevelCanBuy, curLvCoinCost, currentHandForCoins);
        return maxLevelCanBuy;
    }

    public BigInteger getCurLevelCost(int _curLevel)
    {
        // Non-positive levels are treated as level 1. _level must not be greater than the number
        // of crafts.
        if (_curLevel <= 0)
        {
            _curLevel = 1;
        }
        return CraftItemList[_curLevel - 1].CurCoinPrice;
    }

    public void DeliverGoods(int _level, PurchaseFrom _from = PurchaseFrom.StoreUI)
    {
        int latestDropIndex = -1;
        // Store purchases are placed as the craft itself. Other sources drop a StorePackage box
        // through DropBox instead.
        if (_from == PurchaseFrom.StoreUI)
        {
            latestDropIndex = GridManager.Instance.Place(new Content { level = _level, type = ContentType.AirCraft });
        }
        else
        {
            latestDropIndex = GridManager.Instance.DropBox(new Content { level = _level, type = ContentType.StorePackage }, 0);
        }
        // The returned grid index is kept, and each call counts toward the five deliveries that
        // IfLevelsUp needs.
        LastestDropIndexLvUp = latestDropIndex;
        successBuyCount++;
    }

    public List<BenefitFish> PrivilegeItemList => privilegeItemList;

    private List<BenefitFish> LoadPrivilegeItem()
    {
        List<BenefitFish> ret = new List<BenefitFish>();
        for (int fishTypeI = 0; fishTypeI < BenefitFishSet.instance.data.Length; fishTypeI++)
        {
            var cur = BenefitFishSet.instance.data[fishTypeI];
            // Each fish gets its saved count, capped at MaxCount, and a total of count × ValueBase
            // (3 fish at base 50 give 150). It is also hooked to FishPool.Instance.AddFish.
            cur.sellTimes = SaveData.GetFishCount(cur.m_fishType);
            if (cur.sellTimes > cur.MaxCount)
            {
                cur.sellTimes = cur.MaxCount;
            }
            cur.valueTotal = cur.sellTimes * cur.ValueBase;
            cur.PushFinshInPool = FishPool.Instance.AddFish;
            ret.Add(cur);
        }
        return ret;
    }

    public void ReLoadPrivilegeItem()
    {
        // Clear empties the old list object before a new list replaces it, so any caller still
        // holding the old PrivilegeItemList reference sees an empty list.
        privilegeItemList.Clear();
        privilegeItemList = LoadPrivilegeItem();
    }
}

/// <summary>
/// One shop entry per craft level. Level is index + 1. The coin price is derived from the level's
/// base price, the sell count and the current store discount. When loading, Store reads back only
/// the sell count, the free sell count and the sell type.
/// </summary>
[Serializable]
public class CraftStoreItem
{
    BigInteger coinPrice;
    [SerializeField]
    private int sellTimes;
    [SerializeField]
    private int freeSellTimes;
    public int FreeSellTimes
    {
        get => freeSellTimes;
        set => freeSellTimes = value;
    }
    public string Name => _Name;
    public SellType M_SellType;
    int _GemPrice;
    string _Name;
    int level;
    public int Level => level;
    public int GemPrice { get => _GemPrice; }
    public BigInteger CurCoinPrice { get => coinPrice; set => coinPrice = value; }

    public CraftStoreItem(int _gemPrice, string _name, int _sellTimes, SellType _sellType, int _freeSell, int index)
    {
        _GemPrice = _gemPrice;
        _Name = _name;
        sellTimes = _sellTimes;
        M_SellType = _sellType;
        freeSellTimes = _freeSell;
        level = index + 1;
        coinPrice = actualCoinPrice();
    }

    public bool Unlocked2Buy()
    {
        // From max level 6 upward, a level is open when it is at least two below the max, so max
        // 10 opens levels 1 to 8. Below max level 6, only level 1 is open.
        if (SaveData.PlayerData.CurPlayerMaxLevel >= 6)
        {
            return SaveData.PlayerData.CurPlayerMaxLevel - level > 1;
        }
        else
        {
            if (Level != 1)
            {
                return false;
            }
            return true;
        }
    }

    private void UpdatePrice()
    {
        sellTimes++;
        CurCoinPrice = actualCoinPrice();
    }

    public bool CheckEmptySeat2DropAdCraft()
    {
        bool getAdFree = false;
        // Places one owed free craft when a seat is empty and lowers FreeSellTimes by one. Returns
        // true only in that case.
        if (GridManager.Instance.HasEmptySeat() && FreeSellTimes > 0)
        {
            Store.Instance.DeliverGoods(Level, PurchaseFrom.StoreUI);
            FreeSellTimes--;
            getAdFree = true;
        }
        return getAdFree;
    }

    public int CurItemSellTimes { get => sellTimes; set => sellTimes = value; }
    private BigInteger actualCoinPrice()
    {
        // The base price grows by originalPrice_b of itself for each past sale, and then the
        // discount is taken off. For example, base 100 with b 0.1 and two sales gives 110 and then
        // 121, and a 0.2 discount leaves 121 × 0.8, about 97.
        BigInteger baseLvPrice = AirCraftSet.instance.GetInfo(Level).OriginalPriceCoin;
        for (int sellTimesI = 0; sellTimesI < sellTimes; sellTimesI++)
        {
            baseLvPrice += BigInteger.MultiplierBigIntByFloat(baseLvPrice, FormulaVariable.instance.originalPrice_b);
        }
        return BigInteger.MultiplierBigIntByFloat(baseLvPrice, 1 - SaveData.StoreFish.CurDiscountPercentage);
    }
    private bool BigIntegerGreaterThan0(BigInteger _p)
    {
        BigInteger zero = new BigInteger(0L);
        return _p > zero;
    }

    public void OnBuySuccess()
    {
        UpdatePrice();
    }

    /// <summary> Store折扣 </summary>
    internal void UpdateCraftPriceByDiscount()
    {
        // Recomputes the price with the current discount without changing the sell count, then
        // saves the full store list.
        CurCoinPrice = actualCoinPrice();
        Store.Instance.SaveCraftStoreItem();
    }
}
