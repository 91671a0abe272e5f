/*
 * Counts down timed buffs and tells the player, the game UI and listeners when each one starts and
 * ends. AddBuff sets a buff's remaining time and its full time to the same value. UpdateBuff is
 * given the elapsed time each frame; it lowers every remaining time, sends the UI the fraction
 * left and ends buffs that reach zero. The start and end notices fire once per buff life, not on a
 * refresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 增益管理: timed buffs from the rampage skill and the power-ups.
/// </summary>
public class BuffController : MonoBehaviour
{
    /// <summary>
    /// The first instance to wake keeps this; later ones leave it unchanged.
    /// </summary>
    public static BuffController Instance;

    /// <summary>
    /// Raised when a buff starts (true) or ends (false).
    /// </summary>
    public event Action<BuffType, bool> OnBuffChange;

    private Dictionary<BuffType, float> buffTimers = new Dictionary<BuffType, float>();
    private Dictionary<BuffType, float> buffDurations = new Dictionary<BuffType, float>();
    private List<BuffType> endedBuffs = new List<BuffType>();

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// 添加增益; the same buff again starts its time anew.
    /// </summary>
    public void AddBuff(BuffType _type, float _time)
    {
        // Checked before the writes below, so refreshing a running buff raises neither
        // OnBuffChange nor ShowRampage a second time.
        bool isNew = !buffTimers.ContainsKey(_type);
        buffTimers[_type] = _time;
        buffDurations[_type] = _time;

        if (isNew)
        {
            if (_type == BuffType.Buff_Rampage)
            {
                PlayerController.Instance.ShowRampage(true);
            }
            OnBuffChange?.Invoke(_type, true);
        }
        // The UI gets a full bar of 1, on a refresh as well as a start.
        GameUI.Instance.UpdateBuff(_type, 1);
    }

    public bool HasBuff(BuffType _type)
    {
        return buffTimers.ContainsKey(_type);
    }

    /// <summary>
    /// 更新增益
    /// </summary>
    public void UpdateBuff(float _deltaTime)
    {
        endedBuffs.Clear();
        // The loop works on a copy of the keys, so it can write to buffTimers while it runs.
        List<BuffType> types = new List<BuffType>(buffTimers.Keys);
        for (int i = 0; i < types.Count; i++)
        {
            BuffType type = types[i];
            float time = buffTimers[type] - _deltaTime;
            buffTimers[type] = time;
            // A 10 second buff with 2.5 left shows 0.25. The clamp holds the bar at 0 once the
            // time drops below zero.
            GameUI.Instance.UpdateBuff(type, Mathf.Clamp(time / buffDurations[type], 0, 1));
            if (time <= 0)
            {
                endedBuffs.Add(type);
            }
        }

        // Buffs are removed and announced only after every timer has been updated, so listeners
        // see a consistent set.
        for (int i = 0; i < endedBuffs.Count; i++)
        {
            BuffType type = endedBuffs[i];
            buffTimers.Remove(type);
            buffDurations.Remove(type);
            if (type == BuffType.Buff_Rampage)
            {
                PlayerController.Instance.ShowRampage(false);
            }
            OnBuffChange?.Invoke(type, false);
        }
    }
}
