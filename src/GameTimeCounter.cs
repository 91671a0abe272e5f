/*
 * Persistent counter that runs while the player still has ad-craft grants left today. Each time a
 * remote-set number of seconds passes, it adds the event store_turn2_ad_craft to
 * MergeSceneEventList. Remove takes an event off the list and logs an error when it is not there.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameTimeCounter : MonoBehaviour
{
    public static GameTimeCounter instance;
    [HideInInspector]
    public List<string> MergeSceneEventList = new List<string>();

    /// <summary>
    /// Seconds accumulated toward the next event; the count pauses without resetting while no
    /// grants remain.
    /// </summary>
    private float _3minutesTurnAdGet = 0;

    private void Awake()
    {
        // Unlike GameDontDestroy, the static is not checked first, so FindObjectOfType decides
        // which copy survives, and any other copy destroys its own GameObject.
        instance = FindObjectOfType(typeof(GameTimeCounter)) as GameTimeCounter;

        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            if (instance != this)
            {
                DestroyImmediate(gameObject);
            }
            else
            {
                DontDestroyOnLoad(this);
            }
        }
    }

    private void Update()
    {
        if (SaveData.PlayerData.SameDayGetADCraftTimes > 0)
        {
            _3minutesTurnAdGet += Time.deltaTime;
            int interval = RemoteSettingHandler.GetRemoteSettingINT(RemoteSettingHandler.Turn2AdCraft,
                FormulaVariable.instance.Turn2AdCraft_remoteSetting);
            if (_3minutesTurnAdGet >= interval)
            {
                // Reset to 0 instead of reduced by the interval, so any overshoot is dropped; with
                // a 180 s interval, an event is queued about every 180 s.
                _3minutesTurnAdGet = 0;
                AddEvent("store_turn2_ad_craft");
            }
        }
    }

    private void AddEvent(string eventStr)
    {
        // Duplicates are ignored, so an unconsumed event stays queued once however many intervals
        // pass.
        if (!MergeSceneEventList.Contains(eventStr))
        {
            MergeSceneEventList.Add(eventStr);
        }
    }

    public void Remove(string eventStr)
    {
        if (MergeSceneEventList.Contains(eventStr))
        {
            MergeSceneEventList.Remove(eventStr);
        }
        else
        {
            Debug.LogErrorFormat("没有添加{0}事件", eventStr);
        }
    }
}
