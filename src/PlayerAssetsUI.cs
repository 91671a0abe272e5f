/*
 * Shows the player's level, coins, gems, income per second and a progress bar toward the next
 * level. Start first sets the ad add buttons, then waits until GameLoops reports started, fills
 * every label once through Init, and subscribes RefreshAsset to per-second earnings changes and
 * RefreshProceed to grid changes. Progress counts each grid item as a power of two relative to the
 * current reward craft level, divided by the power of two for the next player level. The computed
 * fraction is also written into SaveData.PlayerData.CurEXP and shown as the exp text.
 */
using UnityEngine;
using UnityEngine.UI;
using static SaveData;
using System.Collections.Generic;
using System.Collections;
using MergeAirCraft;

public class PlayerAssetsUI : Singleton<PlayerAssetsUI>
{
    [SerializeField] private Text playerLevel;
    [SerializeField] private Text coin;
    [SerializeField] private Text diamond;
    [SerializeField] private Text exp;
    [SerializeField] private Image proceed;
    [SerializeField] private Text earningPerSeconds;
    private float t_refresh;
    private readonly int refreshRate = 1;
    [SerializeField] private GameObject coinAdd;
    [SerializeField] private GameObject gemAdd;
    [SerializeField] private Animator showPlayerLvDesc;
    private IEnumerator Start()
    {
        OnAddCoinGemTimesChange();
        // Everything after this reads game singletons and grid state, so it waits for the started
        // flag; the add-button refresh above only reads SaveData counters and runs at once.
        yield return new WaitUntil(() => { return GameLoops.Instance.isStarted; });

        Init();
        UpdateEarn.Instance.OnEarnChangePerSeconds += RefreshAsset;
        GridManager.Instance.OnGridChange += RefreshProceed;
    }

    private void Init()
    {
        playerLevel.text = PlayerData.CurPlayerMaxLevel.ToString();
        float per = 0;
        GetPlayerLevelPercent(out per);
        // CurEXP is overwritten with the progress fraction, so the exp label shows that fraction,
        // not a point count.
        SaveData.PlayerData.CurEXP = per;
        proceed.fillAmount = per;
        exp.text = SaveData.PlayerData.CurEXP.ToString();
        coin.text = Helper.GetNumForUI(PlayerData.CoinBigInteger);
        diamond.text = PlayerData.GEMS.ToString();
        earningPerSeconds.text = string.Format("{0}/s",UpdateEarn.Instance.EarnPerSecondsUI());
    }

    public void RefreshAsset()
    {
        coin.text = Helper.GetNumForUI(PlayerData.CoinBigInteger);
        diamond.text = PlayerData.GEMS.ToString();
        earningPerSeconds.text =string.Format("{0}/s", UpdateEarn.Instance.EarnPerSecondsUI());
    }

    public void RefreshProceed()
    {
        playerLevel.text = PlayerData.CurPlayerMaxLevel.ToString();
        float per = 0;
        GetPlayerLevelPercent(out per);
        SaveData.PlayerData.CurEXP = per;
        proceed.fillAmount = per;
        exp.text = SaveData.PlayerData.CurEXP.ToString();
    }

    /// <summary>
    /// Example: max level 5 gives tarLv 6; with reward level 3 the denominator is 2^(6-3) = 8, and
    /// grid levels 3, 3, 4 add 1 + 1 + 2 = 4, so percent is 0.5. An item below the reward level
    /// adds a fraction, and an empty grid gives 0.
    /// </summary>
    public void GetPlayerLevelPercent(out float percent)
    {
        int tarLv = PlayerData.CurPlayerMaxLevel + 1;
        int curLv = GetCurRwdCraftLV();
        int[] craftLevels = GetCrafsLevelOnAirPort();
        float numerator = 0;
        float denominator;
        for (int i = 0; i < craftLevels.Length; i++)
        {
            numerator += Mathf.Pow(2, craftLevels[i] - curLv);
        }
        denominator = Mathf.Pow(2, tarLv - curLv);
        Debug.LogFormat("<color=red>denominator   {0}</color>", denominator);
        Debug.LogFormat("<color=red>numerator   {0}</color>", numerator);
        percent = numerator / denominator;
    }


    private int[] GetCrafsLevelOnAirPort()
    {
        List<int> levels = new List<int>();
        // One entry per grid, in GridManager order, taken from each grid's ContentLevel.
        foreach (MergeAirCraft.Grid g in GridManager.Instance.Grids)
        {
            levels.Add(g.ContentLevel);
        }
        return levels.ToArray();
    }


    public int GetCurRwdCraftLV()
    {
        return AirCraftSet.instance.GetInfo(SaveData.PlayerData.CurPlayerMaxLevel).RewardCraftLevel;
    }

    public void OnClickPlayerLevel()
    {
        showPlayerLvDesc.SetTrigger("Show");
    }

    public void OnClickAddCoin()
    {
        EventPush.PushEvent("Click_Coin_Add");
        PopUp.PopOutGetMoreIncome();
    }

    public void OnClickAddGem()
    {
        EventPush.PushEvent("Click_Gem_Add");
        PopUp.PopOutAd2GEM();
    }

    public void OnAddCoinGemTimesChange()
    {
        // Each add button stays visible only while today's ad count is below the daily limit in
        // FormulaVariable.
        coinAdd.SetActive((SaveData.SameDayAd2CoinsTimes < FormulaVariable.instance.SameDayAd2CoinsTimes));
        gemAdd.SetActive((SaveData.SameDayAd2GemTimes < FormulaVariable.instance.SameDayAd2GemTimes));
    }

}
