/*
 * Shows pooled objects with no rotation at a position and recycles each one after fxTime seconds.
 * Show records an object and its countdown at the same index of two parallel lists, and
 * UpdateEffects counts them down each frame.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 特效: shows pooled particle effects for a fixed time.
/// </summary>
public class FXController : MonoBehaviour
{
    public static FXController Instance;

    [Header("特效时长")]
    [SerializeField]
    private float fxTime = 1.5f;

    private List<GameObject> activeFX = new List<GameObject>();
    private List<float> fxTimers = new List<float>();

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// 播放特效
    /// </summary>
    /// <param name="_name">对象池名</param>
    /// <param name="_position">位置</param>
    public void Show(string _name, Vector2 _position)
    {
        GameObject fx = ObjectPoolMgr.Instance.Alloc(_name, _position, Quaternion.identity);
        fx.transform.SetParent(transform);
        activeFX.Add(fx);
        fxTimers.Add(fxTime);
    }

    public void UpdateEffects(float _deltaTime)
    {
        // The loop runs backwards so that RemoveAt keeps the two lists aligned with the entries
        // still to be visited.
        for (int i = activeFX.Count - 1; i >= 0; i--)
        {
            fxTimers[i] -= _deltaTime;
            if (fxTimers[i] <= 0)
            {
                ObjectPoolMgr.Instance.Recycle(activeFX[i]);
                activeFX.RemoveAt(i);
                fxTimers.RemoveAt(i);
            }
        }
    }
}
