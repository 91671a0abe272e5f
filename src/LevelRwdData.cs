/*
 * Lazily built singleton with one LevelRwdItemData per AirCraftSet.instance.data entry, in the
 * same order, plus queries over the claim state of those items.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Linq;
using UnityEngine.Events;


public class LevelRwdData 
{
        public LevelRwdItemData[] Data = default;
        private static LevelRwdData _instance;
        public static LevelRwdData Instance
        { get{
            // The array is built on first access, so AirCraftSet.instance must already hold its
            // data; later changes to that data are not picked up.
            if(_instance == null)
            {
                _instance = new LevelRwdData();
                _instance.Data = Enumerable.Range(0, AirCraftSet.instance.data.Length)
                    .Select(i => new LevelRwdItemData(AirCraftSet.instance.data[i])).ToArray();
            }
            return _instance;
        }}

        /// <summary>
        /// Returns null when no entry has that level; CurLevelHasRwd then reports no reward.
        /// </summary>
        public LevelRwdItemData GetItemByLevel(int Level)
        {
            return Data.ToList().Find(x=>x.Lv == Level);
        }

        internal bool CurLevelHasRwd()
        {
            // A missing level gives null, and null > 0 is false.
            return GetItemByLevel(SaveData.PlayerData.CurPlayerMaxLevel)?.LvRwdInfoList.Count > 0;
        }

        internal bool ExsitNotGetRwd()
        {
            bool exists = false;
            for (int i = 0, count = Data.Length; i < count; i++)
            {
                if (Data[i].NotGet())
                {
                    exists = true;
                    break;
                }
            }
            return exists;
        }

        /// <summary>
        /// Returns 0 when every reward is claimed, the same as when the first one is unclaimed;
        /// ExsitNotGetRwd tells the two apart.
        /// </summary>
        public int FirstNotGetRwdIndex() {
            int result = 0;
            for (int i = 0, count = Data.Length; i < count; i++)
            {
                if (  Data[i].NotGet()  )
                {
                    result = i;
                    break;
                }
            }
            return result;
        }

       
}
