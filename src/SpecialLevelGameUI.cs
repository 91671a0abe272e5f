/*
 * Builds one WaveIcon for each wave of the current challenge level, then highlights the icon whose
 * index matches the wave passed to SetCurrent.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

//挑战模式面板
public class SpecialLevelGameUI : MonoBehaviour
{
    public WaveIcon waveIcon;
    List<WaveIcon> waves = new List<WaveIcon>();


    public void Init()
    {

        waves.Clear();
        // The saved challenge slot is mapped through SpecialLevelsIndex to a level in
        // KitController's list.
        int index = GameDontDestroy.instance.SpecialLevelsIndex[SaveData.PlayerData.CurSpecialLevel];
        int waveCount = KitController.Instance.specialLevels[index].levelWaves.Count;

        for (int i = 0; i < waveCount; i++)
        {
            WaveIcon _wave = Instantiate(waveIcon, transform);
            _wave.SetWave(i);
            waves.Add(_wave);
        }
    }




    public void SetCurrent(int _index)
    {
        for (int i = 0; i < waves.Count; i++)
        {
            // An index with no matching icon leaves every icon unhighlighted.
            waves[i].SetCurrent(waves[i].waveIndex == _index);
        }
    }
}
