/*
 * Each time the object is enabled, sets the warning text for the upcoming level type and plays the
 * alarm sound only for boss levels.
 */
using UnityEngine;

//模拟警报器
public class WarningUI : MonoBehaviour
{
    public I2.Loc.Localize textImg;

    private void OnEnable()
    {

        if (KitSpawner.Instance.LevelType == 0) { textImg.SetTerm("warning_next_text"); }
        else if (KitSpawner.Instance.LevelType == 1) { textImg.SetTerm("warning_boss_text"); GetComponent<AudioSource>().Play(); }
        else if (KitSpawner.Instance.LevelType == 2) { textImg.SetTerm("warning_wave_text"); }

    }

    private void OnDisable()
    {
    }
}
