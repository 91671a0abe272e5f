/*
 * Handles rewards tied to play time while online: a scene package that appears on a schedule, the
 * reward it gives, and a timed Hb airdrop UI. LoadDrop reads the saved next-drop time and the
 * interval, and must run before UpdateDrop. On each tick, UpdateDrop checks the schedule and
 * counts down the Hb cooldown. DropPackage applies the reward type that was picked.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace MergeAirCraft
{
    public class OnlineDrop : MonoBehaviour
    {
        /// <summary>
        /// -1 keeps the countdown idle until Start reads the cooldown. Once it reaches zero or
        /// below, counting stops until ResetDropHbCd sets it again.
        /// </summary>
        float dropHbCd = -1;
        [SerializeField] private GameObject OnlineDropRwd_prefab;
        [SerializeField] DropHbUI Hb_prefab;
        [SerializeField] Transform parent;
        private DropHbUI hbUIObj;
        public static OnlineDrop Instance;
        private string nextDropTime;
        private int onlineDropInterval;
        [HideInInspector] public GameObject OnlinePackageInScene;

        private void Awake()
        {
            Instance = this;
        }
        public void LoadDrop()
        {
            nextDropTime = SaveData.GetOnlineDropTimeStamp;
            onlineDropInterval = RemoteSettingHandler.GetRemoteSettingINT(RemoteSettingHandler.DailyDropInterval, FormulaVariable.instance.DailyDropInterval_remoteSetting);
        }

        /// <summary>
        /// 上线掉落的处理逻辑
        /// </summary>
        /// <param name="_type"></param>
        public void DropPackage(PackageType _type)
        {
            switch (_type)
            {
                case PackageType.IncreaseEarn:
                    // The buffer lasts FiveTimesEarningInterval seconds.
                    BufferManager.Instance.AddBuffer(BufferType.DoubleTimes, 0, new TimeSpan(0, 0, SaveData.FiveTimesEarningInterval).TotalSeconds);
                    break;
                default:
                    int level = AirCraftSet.instance.GetInfo(SaveData.PlayerData.CurPlayerMaxLevel).RewardCraftLevel; //查找Sheet数据，当前级别的奖励飞机级别
                    for (int i = 0; i < FormulaVariable.instance.OnlineDropRwdCraftAmount; i++)
                    {
                        // With no free grid, a pending count is added instead;
                        // DailyDrop.Update_DailyDrop pays it out one per tick.
                        if (!GridManager.Instance.HasEmptySeat())
                        {
                            SaveData.DropCompensateTimes++;
                        }
                        else
                        {
                            GridManager.Instance.DropBox(new Content { level = level, type = ContentType.Package }, 0); 
                        }
                    }
                    break;
            }
        }

        private void Start()
        {
            dropHbCd = GartaLioCallback.Instance.getAirdropRewardCD();
        }

        public void ResetDropHbCd()
        {
            dropHbCd = GartaLioCallback.Instance.getAirdropRewardCD();
        }
        public void UpdateDrop(float _deltaTime)
        {
            checkOnlineDrop();

            if(dropHbCd > 0)
            {
                dropHbCd -= _deltaTime;
                // At most one Hb UI exists; if the previous one is still present, none is created
                // and the cooldown stays at zero or below until reset.
                if(dropHbCd<=0 && hbUIObj == null)
                {
                    hbUIObj =Instantiate(Hb_prefab,parent);
                }
            }
        }

        /// <summary>
        /// OnlineDrop判定
        /// </summary>
        private void checkOnlineDrop()
        {
            var timenow = TimeValidator.Instance.GetRealTime();
            // nextDropTime is a string written with ToString and read back with Convert.ToDateTime,
            // both in the invariant culture.
            if (Convert.ToDateTime(timenow).Ticks > Convert.ToDateTime(nextDropTime, CultureInfo.InvariantCulture).Ticks)
            {
                // Below the threshold nextDropTime is not advanced, so a package appears as soon as
                // the threshold is reached.
                if (SaveData.PlayerData.CurPlayerMaxLevel >= FormulaVariable.instance.OnlineDropThreshold)
                {
                    // The next time is measured from now, not from the previous due time, so
                    // missed intervals do not pile up.
                    nextDropTime = TimeValidator.Instance.GetRealTime().AddSeconds(onlineDropInterval).ToString(CultureInfo.InvariantCulture);
                    GenPackage();
                    SaveData.GetOnlineDropTimeStamp = nextDropTime.ToString();
                }
            }
        }
        public void GenPackage()
        {
            // Keeps only one online package in the scene by destroying any existing one first.
            if (OnlinePackageInScene != null) DestroyImmediate(OnlinePackageInScene);
            var go = Instantiate(OnlineDropRwd_prefab, parent);
            OnlinePackageInScene = go;
        }
    }
}
