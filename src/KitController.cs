/*
 * Holds enemy formation data as a ScriptableObject asset. Instance loads it from Resources under
 * EnemyKitsSet and calls Init on its kits once per load. ReSelectEnmeies fills four working pools
 * (center, around, fill and boss summon) for a level, and the Select methods then pick from those
 * pools with a caller-supplied System.Random, so a generator with the same seed repeats the same
 * choices. ReSelectEnmeies must run before SelectKitToSpawn, SelectAroundKitToSpawn,
 * SelectFillKitToSpawn and SelectBossKitToSpawn. An empty pool makes Next(0, 0) return 0, and
 * indexing the empty list then throws. Bosses and special-level waves are read straight from the
 * serialized lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

#region 阵列结构

/// <summary>
/// One difficulty tier: its kits serve levels up to maxLevel that an earlier tier in the list does
/// not already cover.
/// </summary>
[Serializable]
public class ObsKitData
{
    public int maxLevel;
    public List<EnemysKit> kits;
}

#endregion

#region
[Serializable]
public class SpecialLevelData
{
    public I2.Loc.LocalizedString levelName;
    public I2.Loc.LocalizedString RecommendWeapon;
    public List<SpecialLevelWave> levelWaves;
}
#endregion

/// <summary>
/// 管理阵列数据控制器
/// </summary>
[CreateAssetMenu(fileName = "EnemyKitsSet", menuName = "EnemyKitsSet")]
public class KitController : ScriptableObject
{
    private static KitController _instance;

    /// <summary>
    /// Each tier list must be sorted by ascending maxLevel and be non-empty, because
    /// ReSelectEnmeies takes the first tier that covers the level and falls back to the last one.
    /// </summary>
    [Header("中心阵列")]
    public List<ObsKitData> centerKitData = new List<ObsKitData>();
    [Header("四周阵列")]
    public List<ObsKitData> roundKitData = new List<ObsKitData>();
    [Header("填充阵列")]
    public List<ObsKitData> fillKitData = new List<ObsKitData>();
    [Header("BOSS召唤阵列")]
    public List<ObsKitData> bossKitData = new List<ObsKitData>();
    /// <summary>
    /// Bosses carry their own inclusive minLevel-to-maxLevel range instead of using tiers.
    /// </summary>
    [Header("BOSS")]
    public List<EnemysKit> bossData = new List<EnemysKit>();
    [Header("金币怪")]
    public EnemysKit coinEnemyKit;

    [Header("特殊关卡配置")]
    public List<SpecialLevelData> specialLevels = new List<SpecialLevelData>();

    private Dictionary<ObsKitDifficulty, ObsKitData> centerkits = new Dictionary<ObsKitDifficulty, ObsKitData>();
    private Dictionary<ObsKitDifficulty, ObsKitData> roundKits = new Dictionary<ObsKitDifficulty, ObsKitData>();
    private Dictionary<ObsKitDifficulty, ObsKitData> bossKits = new Dictionary<ObsKitDifficulty, ObsKitData>();
    private Dictionary<ObsKitDifficulty, ObsKitData> fillKits = new Dictionary<ObsKitDifficulty, ObsKitData>();

    /// <summary>
    /// Working pools that ReSelectEnmeies rebuilds and the Select methods read.
    /// </summary>
    List<EnemysKit> centerEnemies = new List<EnemysKit>();
    List<EnemysKit> aroundEnemies = new List<EnemysKit>();
    List<EnemysKit> bossEnemies = new List<EnemysKit>();
    List<EnemysKit> fillEnemies = new List<EnemysKit>();

    private string centerStr;
    private string aroundStr;
    private string fillStr;
    private string bossStr;

    /// <summary>
    /// Loads and initialises the asset on first access; later calls return the cached object.
    /// </summary>
    public static KitController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Resources.Load<KitController>("EnemyKitsSet");
                _instance.AssignKitDictionary();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Calls Init on every kit in the four tier lists, on every boss and on the coin enemy kit.
    /// </summary>
    private void AssignKitDictionary()
    {
        centerkits.Clear();
        roundKits.Clear();
        bossKits.Clear();
        fillKits.Clear();

        for (int i = 0; i < centerKitData.Count; i++)
        {
            var kits = centerKitData[i];
            for (int j = kits.kits.Count - 1; j >= 0; j--)
            {
                kits.kits[j].Init();
            }
        }

        for (int i = 0; i < roundKitData.Count; i++)
        {
            var kits = roundKitData[i];
            for (int j = kits.kits.Count - 1; j >= 0; j--)
            {
                kits.kits[j].Init();
            }
        }

        for (int i = 0; i < fillKitData.Count; i++)
        {
            var kits = fillKitData[i];
            for (int j = kits.kits.Count - 1; j >= 0; j--)
            {
                kits.kits[j].Init();
            }
        }

        for (int i = 0; i < bossKitData.Count; i++)
        {
            var kits = bossKitData[i];
            for (int j = kits.kits.Count - 1; j >= 0; j--)
            {
                kits.kits[j].Init();
            }
        }

        for (int i = bossData.Count - 1; i >= 0; i--)
        {
            bossData[i].Init();
        }

        coinEnemyKit.Init();

        for (int i = 0; i < specialLevels.Count; i++)
        {
        }
    }

    /// <summary>
    /// Uniform pick from the around pool. The upper bound of Next is exclusive, so the result is an
    /// index from 0 to Count-1.
    /// </summary>
    public EnemysKit SelectAroundKitToSpawn(System.Random randomSystem)
    {
        int id = 0;
        id = randomSystem.Next(0, aroundEnemies.Count);
        return aroundEnemies[id];
    }

    public EnemysKit SelectFillKitToSpawn(System.Random randomSystem)
    {
        int id = 0;
        id = randomSystem.Next(0, fillEnemies.Count);
        return fillEnemies[id];
    }

    public EnemysKit SelectKitToSpawn(System.Random randomSystem)
    {
        int id = 0;
        id = randomSystem.Next(0, centerEnemies.Count);
        return centerEnemies[id];
    }

    public EnemysKit SelectBossKitToSpawn(System.Random randomSystem)
    {
        int id = 0;
        id = randomSystem.Next(0, bossEnemies.Count);
        return bossEnemies[id];
    }

    /// <summary>
    /// Keeps the bosses whose inclusive level range contains the level, then picks one uniformly.
    /// For example, level 12 with ranges 1-10, 10-20 and 11-30 keeps the last two. If no boss
    /// matches, the list is empty and the indexing throws.
    /// </summary>
    public EnemysKit SelectBossToSpawn(int _level, System.Random randomSystem)
    {
        List<EnemysKit> newbossList = new List<EnemysKit>();
        for (int i = 0; i < bossData.Count; i++)
        {
            if (_level >= bossData[i].minLevel && _level <= bossData[i].maxLevel)
            {
                newbossList.Add(bossData[i]);
            }
        }

        int id = 0;
        id = randomSystem.Next(0, newbossList.Count);
        return newbossList[id];
    }

    /// <summary>
    /// Indexes the lists directly, so an out-of-range level or wave index throws.
    /// </summary>
    public SpecialLevelWave SelectWave(int _leveIndex, int _waveIndex)
    {
        return specialLevels[_leveIndex].levelWaves[_waveIndex];
    }

    /// <summary>
    /// Clears the pools, then for each category copies the kits of the first tier whose maxLevel is
    /// at least the level. With tier maxLevels of 10, 30 and 60, level 25 takes the second tier,
    /// while level 75 matches none and gets the last tier.
    /// </summary>
    public void ReSelectEnmeies(int _level, System.Random randomSystem)
    {
        centerEnemies.Clear();
        aroundEnemies.Clear();
        fillEnemies.Clear();
        bossEnemies.Clear();

        List<string> noRepeatItem = new List<string>();

        for (int i = 0; i < centerKitData.Count; i++)
        {
            if (_level <= centerKitData[i].maxLevel)
            {
                centerEnemies.AddRange(centerKitData[i].kits);

                break;
            }
        }
        // This fallback also runs when the matching tier holds no kits, not only for levels past
        // every maxLevel.
        if (centerEnemies.Count == 0)
        {
            centerEnemies.AddRange(centerKitData[centerKitData.Count - 1].kits);
        }


        for (int i = 0; i < roundKitData.Count; i++)
        {
            if (_level <= roundKitData[i].maxLevel)
            {
                aroundEnemies.AddRange(roundKitData[i].kits);
                break;
            }
        }
        if (aroundEnemies.Count == 0)
        {
            aroundEnemies.AddRange(roundKitData[roundKitData.Count - 1].kits);

        }



        for (int i = 0; i < bossKitData.Count; i++)
        {
            if (_level <= bossKitData[i].maxLevel)
            {

                bossEnemies.AddRange(bossKitData[i].kits);
                break;
            }
        }
        if (bossEnemies.Count == 0)
        {
            bossEnemies.AddRange(bossKitData[bossKitData.Count - 1].kits);
        }


        for (int i = 0; i < fillKitData.Count; i++)
        {
            if (_level <= fillKitData[i].maxLevel)
            {

                fillEnemies.AddRange(fillKitData[i].kits);
                break;
            }
        }
        if (fillEnemies.Count == 0)
        {
            fillEnemies.AddRange(fillKitData[fillKitData.Count - 1].kits);
        }
    }
}
