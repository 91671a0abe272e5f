/*
 * Places reward items onto the merge grid: offline compensation packages on load, and timed drops
 * on each tick. Update_DailyDrop adds the elapsed time to three timers. When a timer passes its
 * interval and its condition holds, the timer is reset and GridManager.DropBox is asked for a
 * package, a clicked box or an Hb item. Pending counters in SaveData are paid out one per tick
 * while an empty seat exists. DeliverAdBoxRwd, and other callers, raise those counters when the
 * grid is full. ManullyOpenPackage turns a package grid into an aircraft.
 */
using DG.Tweening;
using System;
using System.Globalization;
using UnityEngine;

namespace MergeAirCraft
{
    public class DailyDrop : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; LoadDrop calls through it, so Awake must have run on some instance first.
        /// </summary>
        public static DailyDrop Instance;
        private static bool enteredGame;
        /// <summary>
        /// Accumulate the _t values passed to Update_DailyDrop and are compared against the integer
        /// intervals read there.
        /// </summary>
        private float packageTimer = 0, adBoxTimer = 0, hbTimer = 0;
        private void Awake()
        {
            Instance = this;
        }
        public void LoadDrop()
        {
            Instance.CompensateDrop();
        }
        /// <summary>
        /// 退出后掉物品补偿
        /// </summary>
        public void CompensateDrop()
        {
            // ExitMergeSceneTimeStamp must be parseable by Convert.ToDateTime in the invariant culture.
            var calcLoop = CaculateDropLoops(SaveData.ExitMergeSceneTimeStamp);

            // Place does nothing once no grid is empty, so loops beyond the free seats are lost.
            // Level 0 is resolved to the current reward level when the package is opened (see
            // getAirCraftLevel).
            for (int i = 0; i < calcLoop; i++)
            {
                GridManager.Instance.Place(
                new Content { level = 0, type = ContentType.Package }); //如果计算时间有问题的话，飞机刷为礼包
            }
        }

        private int CaculateDropLoops(string lastTimeExitGame)
        {
            // An empty timestamp means no recorded exit, so no compensation is given.
            if (lastTimeExitGame == string.Empty)
                return 0;
            // Whole elapsed seconds are integer-divided by the interval: 100 s with an interval of
            // 15 gives 6 packages. If the real time is earlier than the stored one, the result is
            // negative and the caller's loop does not run.
            return (int)(TimeValidator.Instance.GetRealTime() - Convert.ToDateTime(lastTimeExitGame, CultureInfo.InvariantCulture)).TotalSeconds / SaveData.GiveCraftTimeInterval; //离线掉落时间取决于15秒
        }

        public void Update_DailyDrop(float _t)
        {
            packageTimer += _t;
            adBoxTimer += _t;
            hbTimer += _t;

            int dailyCraftInterval = RemoteSettingHandler.GetRemoteSettingINT(RemoteSettingHandler.DailyCraftInterval, FormulaVariable.instance.DailyCraftInterval_remoteSetting);
            bool dailyDropCondition = SaveData.PlayerData.CurPlayerMaxLevel >= SaveData.GiveCraftLevelThreshold;
            bool caculateAdBoxDropCondition = ifDropAdBox();
            bool cacluateHbDrop = ifCanDropHb();
            int dropHbInterval = GartaLioCallback.Instance.getFloatRewardCD();

            // Hb drops need the reward cooldown to have passed and fewer Hb items on the grid than
            // a quarter of the grid count.
            if (hbTimer > dropHbInterval && cacluateHbDrop)
            {
                hbTimer = 0;
                bool enableHb = false;
                
                string dropHbData = GartaLioCallback.Instance.GetZhanWeiHbConfig();
                // A config string equal to "null" in any letter case disables this drop, although
                // the timer has already been reset.
                if(dropHbData.ToLower() != "null")
                {
                    enableHb = true;
                }
                if (enableHb)
                {
                    // DropBox returns -1 when no grid is empty; the index is not used here.
                    int emptyGridIndex = GridManager.Instance.DropBox(new Content { level = 1, type = ContentType.Hb, hbJsonData = dropHbData }, 3, true);
                }
            }

            if (packageTimer > dailyCraftInterval && dailyDropCondition)
            {
                packageTimer = 0;
                int level = AirCraftSet.instance.GetInfo(SaveData.PlayerData.CurPlayerMaxLevel).RewardCraftLevel; //查找Sheet数据，当前级别的奖励飞机级别
                int emptyGridIndex = GridManager.Instance.DropBox(new Content { level = level, type = ContentType.Package }, 0, false);
            }

            int defaultAdBoxInterval = FormulaVariable.instance.clickedBoxSpawnInterval;
            int spawnInterval = RemoteSettingHandler.GetRemoteSettingINT(RemoteSettingHandler.ClickOnlyBoxSpawnInterval, defaultAdBoxInterval);
            if (adBoxTimer > spawnInterval && caculateAdBoxDropCondition)
            {
                adBoxTimer = 0; 
                int rwdCraftLevel = getAdBoxRwdCraftLevel();

                int emptyGridIndex = GridManager.Instance.DropBox(new Content { level = rwdCraftLevel, type = ContentType.ClickedPackage }, 2, true);
            }

            // Each of the three pending counters below releases at most one drop per call, and
            // only while a seat is empty, so a backlog drains over several ticks.
            if (SaveData.DropCompensateTimes > 0 && GridManager.Instance.HasEmptySeat()) //补偿三倍掉落
            {
                int level = AirCraftSet.instance.GetInfo(SaveData.PlayerData.CurPlayerMaxLevel).RewardCraftLevel; //查找Sheet数据，当前级别的奖励飞机级别
                int emptyGridIndex = GridManager.Instance.DropBox(new Content { level = level, type = ContentType.Package }, 0, false);
                SaveData.DropCompensateTimes--;
            }

            if (SaveData.BreakRecordsRewardDropAmount > 0 && GridManager.Instance.HasEmptySeat())//破纪录奖励跑道数据
            {
                int breakRecordRwdLevel = SaveData.BreakRecordsRwdLv;
                int emptyGridIndex = GridManager.Instance.DropBox(new Content { level = breakRecordRwdLevel, type = ContentType.Package }, 0, false);
                Debug.Log("Drop Reward Submarine");

                SaveData.BreakRecordsRewardDropAmount--;
            }
            if (SaveData.RwdBoxCompensateTimes > 0 && GridManager.Instance.HasEmptySeat()) //广告问号机补偿
            {
                // The level is read when the drop is paid out, not when the counter was raised in
                // DeliverAdBoxRwd.
                int level = Singleton<AirPort>.Instance.GetCurClickedQuestionBoxLevel();
                int emptyGridIndex = GridManager.Instance.DropBox(new Content { level = level, type = ContentType.Package }, 0, false);
                SaveData.RwdBoxCompensateTimes--;
            }
        }
        bool ifCanDropHb()
        {
            // With 12 grids the limit is 3, so an Hb drops only while at most 2 are present.
            int standardHbAmount = GridManager.Instance.Grids.Count / 4;
            int hasExistingHbAmount = GridManager.Instance.GetHbAmount();

            bool hasEmptySeat = GridManager.Instance.HasEmptySeat();
            return hasExistingHbAmount< standardHbAmount && hasEmptySeat;
        }
        /// <summary>
        /// 10% Level+2 ; 30% Level+1 ; 60% Level+0
        /// </summary>
        public int getAdBoxRwdCraftLevel()
        {
            int claculateLevel;
            int level = AirCraftSet.instance.GetInfo(SaveData.PlayerData.CurPlayerMaxLevel).RewardCraftLevel;
            // Range(0, 100) yields 0..99: rolls 0-9 give +2 (10%), rolls 10-39 give +1 (30%), and
            // the rest give +0. For example, roll 25 at reward level 4 gives 5.
            int roll = UnityEngine.Random.Range(0, 100);
            if (roll >= 0 && roll < 10)
                claculateLevel = level + 2;
            else if (roll >= 10 && roll < 40)
                claculateLevel = level + 1;
            else
                claculateLevel = level;
            return claculateLevel;
        }
        private static bool ifDropAdBox()
        {
            // Both conditions are required: a high enough max level and remaining same-day ad box
            // drops.
            return SaveData.PlayerData.CurPlayerMaxLevel >= FormulaVariable.instance.AdCraftLevelThreshold && SaveData.SameDayAdRWdBoxDropTimes > 0;
        }
        /// <summary>
        /// 对以看广告激活问号机给予对应饰品的次数奖励
        /// </summary>
        public void DeliverAdBoxRwd()
        {
            int questionBoxLevel = Singleton<AirPort>.Instance.GetCurClickedQuestionBoxLevel();
            // Each of the RwdBoxAdCraftMulti rewards either drops now or, if the grid is full,
            // becomes a pending count that Update_DailyDrop pays out later.
            for (int i = 0; i < FormulaVariable.instance.RwdBoxAdCraftMulti; i++)
            {
                if (!GridManager.Instance.HasEmptySeat())
                {
                    SaveData.RwdBoxCompensateTimes++;
                }
                else
                {
                    GridManager.Instance.DropBox(new Content { level = questionBoxLevel, type = ContentType.Package }, 0, false);
                }
            }
        }

        public void ManullyOpenPackage(int selected)
        {
            // Hb passes this check but is skipped by the inner one, so Hb grids are left unchanged
            // here.
            if (GridManager.Instance.Grids[selected].M_ContentType == ContentType.Package ||
                GridManager.Instance.Grids[selected].M_ContentType == ContentType.StorePackage ||
            GridManager.Instance.Grids[selected].M_ContentType == ContentType.ClickedPackage|| 
            GridManager.Instance.Grids[selected].M_ContentType == ContentType.Hb)
            {
                if(GridManager.Instance.Grids[selected].M_ContentType != ContentType.Hb)
                {
                    int level = getAirCraftLevel(GridManager.Instance.Grids[selected]);
                    GridManager.Instance.Grids[selected].SetContent(new Content { level = level, type = ContentType.AirCraft });
                }
            }
        }

        private int getAirCraftLevel(Grid _grid)
        {
            // Level 0 marks a package whose level is decided at open time, as the reward level for
            // the player's current max level.
            if (_grid.ContentLevel == 0)
            {
                return AirCraftSet.instance.GetInfo(SaveData.PlayerData.CurPlayerMaxLevel).RewardCraftLevel;
            }
            return _grid.ContentLevel;
        }
    }
}
