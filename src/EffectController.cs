/*
 * Places pooled animated effects under this object and hands them back to the pool after a fixed
 * time. ShowEffect takes an object from the named pool, scales it, plays its animation once and
 * records it with a countdown at the same index of a parallel list. UpdateEffects is given the
 * frame time; it counts every entry down and recycles those at or below zero. The two lists must
 * always keep the same length and order.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 爆炸动画: shows pooled Spine effects (deaths, explosions) and takes them back when they end.
/// </summary>
public class EffectController : MonoBehaviour
{
    public static EffectController Instance;

    /// <summary>
    /// Every effect lasts this long, whatever the length of its animation.
    /// </summary>
    [Header("动画时长")]
    [SerializeField]
    private float effectTime = 0.8f;

    private List<GameObject> activeEffects = new List<GameObject>();
    private List<float> effectTimers = new List<float>();

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void ShowEffect(string _name, Vector2 _position, string _animName, float _size)
    {
        ShowEffect(_name, _position, _animName, Quaternion.identity, _size);
    }

    /// <summary>
    /// 播放特效
    /// </summary>
    /// <param name="_name">对象池名</param>
    /// <param name="_position">位置</param>
    /// <param name="_animName">动画名</param>
    /// <param name="_rotation">角度</param>
    /// <param name="_size">大小</param>
    public void ShowEffect(string _name, Vector2 _position, string _animName, Quaternion _rotation, float _size)
    {
        GameObject effect = ObjectPoolMgr.Instance.Alloc(_name, _position, _rotation);
        effect.transform.SetParent(transform);
        // A uniform scale: 2 doubles the effect in every direction.
        effect.transform.localScale = Vector3.one * _size;

        SkeletonAnimater skeletonAnimater = effect.GetComponentInChildren<SkeletonAnimater>();
        // An object with no SkeletonAnimater is still shown and recycled on time.
        if (skeletonAnimater != null)
        {
            skeletonAnimater.Play(_animName, false);
        }

        activeEffects.Add(effect);
        effectTimers.Add(effectTime);
    }

    public void UpdateEffects(float _deltaTime)
    {
        // Walking backwards lets RemoveAt drop an entry without shifting the entries that are
        // still to be visited.
        for (int i = activeEffects.Count - 1; i >= 0; i--)
        {
            effectTimers[i] -= _deltaTime;
            if (effectTimers[i] <= 0)
            {
                ObjectPoolMgr.Instance.Recycle(activeEffects[i]);
                activeEffects.RemoveAt(i);
                effectTimers.RemoveAt(i);
            }
        }
    }
}
