/*
 * Repeatedly waits 0.3 seconds, slides local X to endValue over duration, then waits again,
 * restarting the loop endlessly with linear easing.
 */
using DG.Tweening;
using UnityEngine;

public class DotweenAnimations : MonoBehaviour
{
    public float endValue;
    public float duration;

    void Start()
    {
        DOTween.Sequence()
            .AppendInterval(0.3f)
            .Append(transform.DOLocalMoveX(endValue, duration))
            .AppendInterval(0.3f)
            .SetLoops(-1)
            .SetEase(Ease.Linear);
    }
}
