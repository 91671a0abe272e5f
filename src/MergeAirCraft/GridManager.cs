/*
 * Keeps the list of merge grids, saves it as JSON in PlayerPrefs under "GridsData", and applies
 * the player's grid actions. Input code assigns one of three one-shot delegates. Update_Grid calls
 * each assigned delegate, clears it, and performs the combine or swap, the delete, or the package
 * opening; it then raises OnGridChange, which LoadData subscribes to SaveGrids, so every change is
 * saved. LoadData must run before Update_Grid, Place or DropBox, because they read Grids.
 * Combining two equal-level aircraft yields one aircraft of the next level; reaching a new player
 * max level also updates player data and UI, and may add a grid, up to 12. Hb items are removed
 * when GetHbFinish events arrive.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using LitJson;
using DG.Tweening;

namespace MergeAirCraft
{
    public class GridManager : MonoBehaviour
    {
        public static GridManager Instance;
        /// <summary>
        /// Used when no saved data exists: two grids, each with content level 1 and type 1.
        /// </summary>
        private const string DefaultGridContent = "{\"dataList\":[{\"content\":{\"level\":1,\"type\":1}},{\"content\":{\"level\":1,\"type\":1}}]}";
        public event Action OnGridChange;

        /// <summary>
        /// Upper bound on the grid count; Combine adds one grid per new max level until it is
        /// reached.
        /// </summary>
        private const int gridAmount = 12;

        public event Action OnGetHigherLevelRefershUI;
        public event Action OnGetHigherLevelUpdateData;
        private readonly bool lastTimeExitMainMenu;

        /// <summary>
        /// 网格操作
        /// </summary>
        //引用需要检查是否合成的函数
        public Check checkCombineOrSwap;
        /// <summary>
        /// One-shot requests set by input code; each returns the grid index to act on and is
        /// cleared by Update_Grid after one use.
        /// </summary>
        public Func<int> deleteGrid;
        public Func<int> openPackage;

        /// <summary>
        /// 网格列表
        /// </summary>
        private List<Grid> grids;
        /// <summary>
        /// 网格列表属性
        /// </summary>
        public List<Grid> Grids { get => grids; set => grids = value; }
        /// <summary>
        /// 合成事件，用于触发合成后的效果
        /// </summary>
        public Action<int, int> OnCombine;

        private void Awake()
        {
            Instance = this;
        }
        // 初始化
        public void LoadData()
        {
            //生成和载入本地网格列表
            Grids = LoadGrids();

            // When EnterMainSceneTimes is 0, every Hb grid is replaced with an empty grid and the
            // list is saved, so Hb items are not carried into that session.
            if (GameLoops.EnterMainSceneTimes == 0)
            {
                for (int i = 0; i < Grids.Count; i++)
                {
                    if (Grids[i].M_ContentType == ContentType.Hb)
                    {
                        Grids[i] = new Grid(new Content { level = 0, type = ContentType.Empty });
                    }
                }
                SaveGrids();
            }

            //添加网格改变事件---网格改变时执行保存数据
            OnGridChange += SaveGrids;
        }
        public void Update_Grid(float _t)
        {
            //合并飞机事件
            if (checkCombineOrSwap != null)
            {
                // Element 0 is the dragged grid and element 1 is the target; Check ignores
                // negative indexes.
                int[] handleAndSelectedIndex = checkCombineOrSwap();

                int handleIndex = handleAndSelectedIndex[0];
                int selectedIndex = handleAndSelectedIndex[1];

                // Cleared before acting, so a request runs once even if later steps fail.
                checkCombineOrSwap = null;

                Check(handleIndex, selectedIndex);

                OnGridChange?.Invoke();
            }

            if (deleteGrid != null)
            {
                int index = deleteGrid();

                deleteGrid = null;

                Delete(index);

                OnGridChange?.Invoke();
            }

            if (openPackage != null)
            {
                int index = openPackage();

                openPackage = null;

                DailyDrop.Instance.ManullyOpenPackage(index);

                OnGridChange?.Invoke();
            }

            //自动开启掉落物
            foreach (var grid in Grids)
            {
                // Every grid advances its auto-open timer each tick, whether or not an action ran.
                grid.AutoOpen(_t);
            }
        }

        public void CallGridChange()
        {
            OnGridChange?.Invoke();
        }

        /// <summary>
        /// 从GridList中删除Hb，并保存GridList
        /// </summary>
        /// <param name="finish"></param>
        /// <param name="_configId"></param>
        private void removeHb(bool finish, string _configId)
        {
            // When finish is false, nothing changes; otherwise only the first Hb grid whose
            // configId matches is emptied, and a save is triggered even if no grid matched.
            if (finish)
            {
                for (int i = 0; i < Grids.Count; i++)
                {
                    var grid = Grids[i];
                    if (grid.M_ContentType == ContentType.Hb)
                    {
                        // Assumes each Hb grid's hbJsonData is JSON with a string configId.
                        if ((string)JsonMapper.ToObject(grid.GetContent().hbJsonData)["configId"] == _configId)
                        {
                            Grids[i].SetContent(new Content{level=0,type=ContentType.Empty });
                            break;
                        }
                    }
                }
                CallGridChange();
            }
        }
        /// <summary>
        /// 警告:请不要使用此在飞机列表中放置空内容,应返回至 drop()
        /// </summary>
        /// <returns></returns>
        public int Place(Content _content)
        {
            int pos = -1;
            //放置内容到空位置
            if (Grids.Exists(x => x.IsEmpty))
            {
                Grid empty = Grids.Find(x => x.IsEmpty);
                empty.SetContent(_content);

                pos = Grids.IndexOf(empty);
                Grids[pos].ShowOpenAnima = true;

                OnGridChange?.Invoke();
            }

            return pos;
        }

        /// <summary>
        /// 购买物品掉入,返回下落位置
        /// </summary>
        /// <param name="_content"></param>
        /// <returns></returns>
        public int DropBox(Content _content, int spId, bool manullyOpen = false)
        {
            int index = -1;
            //放置内容到空位置
            if (Grids.Exists(x => x.IsEmpty))
            {
                Grid empty = Grids.Find(x => x.IsEmpty);
                index = Grids.IndexOf(empty);

                // The grid data is set at once, so a second DropBox in the same tick picks the
                // next empty grid.
                empty.SetContent(_content);

                // Content stays hidden until AirPort's drop animation calls back; OnGridChange,
                // and so the save, fires only then.
                empty.HideContent = true;

                Singleton<AirPort>.Instance.DropPackage(index, () =>
                 {
                     empty.HideContent = false;
                     OnGridChange?.Invoke();
                 }, spId);
            }

            return index;
        }

        public bool HasEmptySeat()
        {
            bool hasEmpty = false;
            // Tests the content type for Empty rather than the IsEmpty property used by Place and
            // DropBox.
            foreach (var grid in grids)
            {
                if (grid.M_ContentType == ContentType.Empty)
                {
                    hasEmpty = true;
                    break;
                }
            }

            return hasEmpty;
        }

        /// <summary>
        /// 方块没进50级呢!
        /// </summary>
        /// <param name="selectGridIndex"></param>
        /// <param name="handleGridIndex"></param>
        /// <returns></returns>
        private bool BothLess50Lv(int selectGridIndex, int handleGridIndex)
        {
            // Aircraft at level 50 or above are never merged; equal levels there fall through to
            // Swap.
            return Grids[selectGridIndex].ContentLevel < 50 && Grids[handleGridIndex].ContentLevel < 50;
        }

        private void Check(int handledIndex, int selectGridIndex)
        {
            //确保参数合法
            if (handledIndex < 0 || selectGridIndex < 0)
                return;
            //当两个位置都不为空
            if (Grids[handledIndex].IsEmpty == false && Grids[selectGridIndex].IsEmpty == false)
            {
                //当目标位置是飞机
                if (Grids[selectGridIndex].M_ContentType == ContentType.AirCraft)
                {
                    //当两个位置级数相同且为 AirCraft 状态
                    if (Grids[handledIndex].ContentLevel == Grids[selectGridIndex].ContentLevel && BothLess50Lv(selectGridIndex, handledIndex))
                    {
                        // These run before the grid data changes.
                        CombineEffect.Instance.ReleaseLastestRefresh();
                        GartaLioCallback.Instance.CheckMergeHb();
                        Combine(handledIndex, selectGridIndex);
                    }
                    else
                    {
                        Swap(handledIndex, selectGridIndex);
                    }
                }
            }
            //当只有第一个位置不为空
            else if (Grids[handledIndex].IsEmpty == false && Grids[selectGridIndex].IsEmpty == true)
            {
                //将点击的格子内容转换至目标格子上
                Swap(handledIndex, selectGridIndex);
            }
        }
        public int GetHbAmount()
        {
            int result = 0;
            for (int i = 0; i < Grids.Count; i++)
            {
                if (Grids[i].M_ContentType == ContentType.Hb)
                {
                    result++;
                }
            }
            return result;
        }
        /// <summary>
        /// Only predicts whether a move would change anything, without modifying grids: false only
        /// when both grids are occupied and the target is not an aircraft.
        /// </summary>
        public void Check(int handledIndex, int selectGridIndex, out bool changeSuccess)
        {
            //当两个位置都不为空
            if (Grids[handledIndex].IsEmpty == false && Grids[selectGridIndex].IsEmpty == false)
            {
                //当目标位置是飞机
                if (Grids[selectGridIndex].M_ContentType == ContentType.AirCraft)
                {
                    changeSuccess = true;
                }
                else
                {
                    changeSuccess = false;
                }
            }
            else
            {
                changeSuccess = true;
            }
        }
        //合成逻辑
        private void Combine(int handledIndex, int selectedIndex)
        {
            //将handledGrid合成为新的内容放置于将被移除的手指所选择的格子上
            int lvAfterCombine = Grids[handledIndex].ContentLevel;
            Grids[handledIndex].SetContent(new Content
            {
                level = 0,
                type = ContentType.Empty
            });

            Grid selectGrid = Grids[selectedIndex];
            selectGrid.SetContent(new Content
            {
                level = lvAfterCombine + 1,
                type = ContentType.AirCraft
            });

            // Hidden until CombineEffect calls CombineAnimaEnd. Assigning that callback replaces
            // any earlier one, and OnGridChange is raised only when it runs.
            selectGrid.HideContent = true;
            CombineEffect.Instance.CombineAnimaEnd = () =>
            {
                selectGrid.HideContent = false;
                OnGridChange?.Invoke();
            };

            SaveData.CombinedCraftLevel = lvAfterCombine + 1;

            // Only a level above the current max triggers the unlock, UI and grid-growth steps
            // below.
            if (SaveData.CombinedCraftLevel > SaveData.PlayerData.CurPlayerMaxLevel)
            {
                SaveData.PlayerData.CurPlayerMaxLevel = SaveData.CombinedCraftLevel;

                //弹出好评弹窗
                if (SaveData.PlayerData.CurPlayerMaxLevel == 9)
                {
                    PlatformFunction.RequestReview();
                }
                // The index is zero-based: max level 9 gives index 8.
                SaveData.PlayerData.CurUsingAirCraftIndex = SaveData.PlayerData.CurPlayerMaxLevel - 1;
                SaveData.UnlockNewAirCraft(SaveData.CombinedCraftLevel.ToString());
                EventPush.PushEventWithLabel("PlayerLv", SaveData.CombinedCraftLevel.ToString()); //playerLv
 
                //数据刷新
                AirCraftSet.instance.AssignAllInfo(SaveData.PlayerData.CurPlayerMaxLevel);
                OnGetHigherLevelUpdateData?.Invoke();
                OnGetHigherLevelRefershUI?.Invoke();

                MainUI.Instance.BlockUIClick(true);

                if (SaveData.PlayerData.CurPlayerMaxLevel >= FormulaVariable.instance.showUnlockNewCar)
                {
                    Context.showGetNewCraftState = true;
                    MainUI.Instance.EnquePopUnlock(SaveData.PlayerData.CurPlayerMaxLevel - 1);
                }
                else
                {
                    MainUI.Instance.SetCurUsingCraftUI(SaveData.PlayerData.CurPlayerMaxLevel - 1);
                }

                Store.Instance.Refresh();

                //车位转移
                if (Grids.Count < gridAmount)
                {
                    AddNewGrid();
                }
                else
                {
                    Debug.Log("车位已到达上限");
                }
            }

            // Receives the target index and the level before merging, not the new level.
            OnCombine?.Invoke(selectedIndex, lvAfterCombine);

            Tutorials.Instance.OnCombineCheckTut();
        }

        private void Swap(int indexA, int indexB)
        {
            // Swaps the Grid objects themselves, so each grid's timers and flags move with its
            // content.
            Grid temp = Grids[indexA];

            Grids[indexA] = Grids[indexB];
            Grids[indexB] = temp;
        }

        private void Delete(int index)
        {
            Grids[index].SetContent(new Content
            {
                level = 0,
                type = ContentType.Empty
            });
        }

        private void AddNewGrid()
        {
            Grids.Add(new Grid(new Content
            {
                level = 0,
                type = ContentType.Empty
            }));
        }

        public void SaveGrids()
        {
            // Before LoadData, Grids is null and there is nothing to save.
            if (Grids == null)
                return;
            //从GridList转换为Json
            string itemsJsonData = JsonTool<Grid>.SerializeToJson(grids);
            PlayerPrefs.SetString("GridsData", itemsJsonData);
        }
        private List<Grid> LoadGrids()
        {
            //从本地读取Json并转换为GridList
            ListContainer<Grid> containers = JsonTool<Grid>.DeserializeFromJson(PlayerPrefs.GetString("GridsData", DefaultGridContent));
            var grids = new List<Grid>();
            for (int i = 0; i < containers.dataList.Count; i++)
            {
                grids.Add(containers.dataList[i]);
            }
            return grids;
        }

        public int[] GetSameLevelsIndex(int handleLv)
        {
            var sameLevels = new List<int>();
            for (int i = 0; i < Grids.Count; i++)
            {
                // Only aircraft grids count: levels [2, 3, 2] with handleLv 2 give [0, 2].
                if (Grids[i].ContentLevel == handleLv && Grids[i].M_ContentType==ContentType.AirCraft)
                {
                    sameLevels.Add(i);
                }
            }

            return sameLevels.ToArray();
        }

        

        private void OnEnable()
        {
            // Subscribes while enabled; the subscription is removed in OnDisable, so no handler
            // stays registered after the component is disabled.
            GameEventCenter.AddListener<bool, string>(Event_Type.GetHbFinish, removeHb);
        }
        private void OnDisable()
        {
            GameEventCenter.RemoveListener<bool, string>(Event_Type.GetHbFinish, removeHb);
        }

        internal void RemoveAllListener()
        {
        }
    }
}
