using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Plays the animations of the Spine skeleton on this object and runs their callbacks. The
/// skeleton data is not read here: a one-shot animation completes after oneShotTime, and an event
/// "event_X" fires eventTime into the animation "animate_X" that carries it.
/// </summary>
public class SkeletonAnimater : MonoBehaviour
{
    [Header("单次动画时长")]
    [SerializeField]
    private float oneShotTime = 0.8f;
    [Header("事件触发时间")]
    [SerializeField]
    private float eventTime = 0.4f;

    private SkeletonAnimation skeletonAnimation;
    private Dictionary<string, Action> eventActions = new Dictionary<string, Action>();
    private Action onComplete;
    private string currentAnimation;
    private bool isLoop;
    private bool eventFired;
    private float animationTime;
    private float speed = 1f;

    /// <summary>
    /// 播放动画
    /// </summary>
    /// <param name="_name">动画名</param>
    /// <param name="_loop">是否循环</param>
    /// <param name="_onComplete">单次动画结束回调</param>
    public void Play(string _name, bool _loop, Action _onComplete = null)
    {
        currentAnimation = _name;
        isLoop = _loop;
        onComplete = _onComplete;
        animationTime = 0;
        eventFired = false;

        if (Skeleton() != null)
        {
            skeletonAnimation.AnimationState.SetAnimation(0, _name, _loop);
        }
    }

    public void SetEventAction(string _eventName, Action _action)
    {
        eventActions[_eventName] = _action;
    }

    public void ClearEvents()
    {
        eventActions.Clear();
    }

    public void SetAnimationSpeed(float _speed)
    {
        speed = _speed;
        if (Skeleton() != null)
        {
            skeletonAnimation.timeScale = _speed;
        }
    }

    private void Update()
    {
        if (currentAnimation == null)
        {
            return;
        }

        animationTime += Time.deltaTime * speed;

        if (!eventFired && animationTime >= eventTime)
        {
            eventFired = true;
            FireEvents();
        }

        if (animationTime >= oneShotTime)
        {
            if (isLoop)
            {
                animationTime -= oneShotTime;
                eventFired = false;
            }
            else if (onComplete != null)
            {
                // Cleared first: the callback often plays the next animation.
                Action complete = onComplete;
                onComplete = null;
                complete();
            }
        }
    }

    private SkeletonAnimation Skeleton()
    {
        if (skeletonAnimation == null)
        {
            skeletonAnimation = GetComponent<SkeletonAnimation>();
        }
        return skeletonAnimation;
    }

    private void FireEvents()
    {
        List<string> names = new List<string>(eventActions.Keys);
        for (int i = 0; i < names.Count; i++)
        {
            string eventName = names[i];
            Action action;
            if (currentAnimation == "animate_" + eventName.Replace("event_", "") && eventActions.TryGetValue(eventName, out action))
            {
                action();
            }
        }
    }
}
