/*
 * A single reward object: it jumps to a random point 1 to 3 units away, waits briefly, then moves
 * to the target and sets HasMovedTarget, which CoinGenerator polls to remove it.
 */
using DG.Tweening;
using UnityEngine;

public class CoinRwd : MonoBehaviour
{
    public int Type;

    public bool HasMovedTarget
    {
        get;set;
    }

    public void StartMove(int type,Transform target)
    {
        Type = type;
      
        // The direction comes from a random angle from 0 to 360, scaled by a random distance from
        // 1 to 3.
        Vector3 randomOffSet = Helper.DirFromAngle(Helper.RandomRange(0, 360))*Helper.RandomRange(1f,3f);
        Vector3 randomPos = transform.position + randomOffSet;

        DOTween.Sequence()
            .Append(transform.DOJump(randomPos,1f, 1,Helper.RandomRange(0.45f,0.5f)))
            .SetEase(Ease.OutSine)
            .AppendInterval(Helper.RandomRange(0.32f,0.22f))
            .AppendCallback(() =>
            {
                // The flight to the target starts only after the jump and the pause finish.
                move2Target(type, target);
            });
    }

    private void move2Target(int type, Transform target)
    {
        transform.DOMove(target.position, Helper.RandomRange(0.2f,0.8f))
            .SetEase(Ease.OutSine)
            .OnComplete(() =>
            {
                // The flag is set only when the move completes, so polling sees it no earlier than
                // the end of the tween.
                HasMovedTarget = true;
                
            }); ;
    }
    
}
