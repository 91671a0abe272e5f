/*
 * Maps daily challenge progress to level indices. PlayingSpecialLevelIndex turns the player's
 * position within today's challenges into a global index in the special level list. GetRandomLevel
 * draws SpecialLevelCount indices from that list with the given generator. GetDailyLevel cuts 0 to
 * _total-1 into windows of stride items and wraps past the end.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

public class DailyChallenge
{
    /// <summary>
    /// 特殊关卡列表中的index
    /// </summary>
    /// <returns></returns>
    public static int PlayingSpecialLevelIndex()
    {
        // The day's count comes from the remote setting, with the FormulaVariable value as the
        // fallback. For example, a count of 3 and a CurSpecialLevel of 5 clamp to index 2.
        int cur_special_lv_index_playied =
            Mathf.Clamp(SaveData.PlayerData.CurSpecialLevel, 0,
                RemoteSettingHandler.GetRemoteSettingINT(RemoteSettingHandler.DailySpecailAmount,FormulaVariable.instance.ChallengeDailyLvAmount) - 1);

        int playingLv_GlobolIndex = GameDontDestroy.instance.SpecialLevelsIndex[cur_special_lv_index_playied];
        return playingLv_GlobolIndex;
    }

    /// <summary>
    /// 根据随机，分配关卡表中的index
    /// </summary>
    /// <param name="random"></param>
    /// <returns></returns>
    public static List<int> GetRandomLevel(System.Random random)
    {
        return Helper.RandomFromList(Enumerable.Range(0, KitController.Instance.specialLevels.Count).ToList(),
            FormulaVariable.instance.SpecialLevelCount, random);
    }

    /// <param name="startIndex">第几个挑战</param>
    /// <param name="_total">总共特殊关卡个数</param>
    /// <param name="stride">要几个特殊关卡</param>
    /// <returns></returns>
    public static List<int> GetDailyLevel(int startIndex,int _total,int stride)
    {
        List<int> list = Enumerable.Range(0, _total).ToList();

        List<int> result = new List<int>();

        int total = _total;
        int everyday = stride;

        int everydayStart = startIndex * everyday;

        // x is how far the window runs past the end. With total 10 and stride 3, startIndex 3
        // starts at 9 and gives x = 2, while startIndex 4 starts at 12 and gives x = 5.
        int x = everydayStart + everyday - total;

        if (x > 0)
        {
            //剩余的不足挑战一次的
            if (x<everyday)
            {
                // When the window straddles the end, the tail is taken first: with the first
                // example this adds 9.
                for (int i = everydayStart; i < total; i++)
                {
                    result.Add(list[i]);
                }
                
                // The wrap then adds the first x items: 0 and 1, giving 9, 0, 1.
                for (int i = 0; i < x; i++)
                {
                    result.Add(list[i]);
                }

            }
            else
            {
                //凑个数
                SaveData.CurrentSpecialLevelRandomSeed = 0;
                // When the start itself lies past the end, CurrentSpecialLevelRandomSeed is reset
                // to 0 and the first stride items are returned, here 0, 1, 2.
                for (int i = 0; i < everyday; i++)
                {
                    result.Add(list[i]);
                }
            }

        }
        else
        {
            // Otherwise the window is contiguous; for example, startIndex 1 with stride 3 gives 3,
            // 4, 5.
            for (int i = everydayStart; i < everydayStart+everyday; i++)
            {
                result.Add(list[i]);
            }
        }

        return result;
    }
}
