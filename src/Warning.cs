using System;
using UnityEngine;

/// <summary>
/// 刷怪警告: plays its warning animation once, then calls back and goes back to the pool.
/// </summary>
public class Warning : MonoBehaviour
{
    private SkeletonAnimater skeletonAnimater;

    /// <summary>
    /// 显示警告
    /// </summary>
    /// <param name="_onFinish">动画结束回调</param>
    /// <param name="_animName">动画名</param>
    public void Show(Action _onFinish, string _animName)
    {
        if (skeletonAnimater == null)
        {
            skeletonAnimater = GetComponentInChildren<SkeletonAnimater>();
        }

        skeletonAnimater.Play(_animName, false, () =>
        {
            ObjectPoolMgr.Instance.Recycle(gameObject);
            _onFinish?.Invoke();
        });
    }
}
