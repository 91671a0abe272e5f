/*
 * Wanders by resting for stayTime, then moving along a random heading for moveDuration with speed
 * shaped by moveCurve. When isFollow is set, coming within followRange of the player wakes it and
 * steers it straight at them. Pushes end in Idle and spawning ends in Roaming.
 */
using UnityEngine;

/// <summary>
/// 随机移动敌人
/// </summary>
public class RandomMoveEnemy : Enemy
{
    [Header("警戒范围")]
    [SerializeField]
    private float followRange = 3f;
    [Header("停留时间")]
    [SerializeField]
    private float stayTime = 2f;
    [Header("移动时间")]
    [SerializeField]
    private float moveDuration = 3f;
    [Header("是否跟踪")]
    [SerializeField]
    private bool isFollow;

    private float moveTimer;
    [SerializeField]
    private AnimationCurve moveCurve;

    /// <summary>
    /// 初始化..
    /// </summary>
    /// <param name="p">位置</param>
    /// <param name="r">方向</param>
    /// <param name="t">出生时间</param>
    public override void Init(Vector2 p, float r, float t)
    {
        base.Init(p, r, t);
        moveTimer = moveDuration;
    }

    protected override void CheckForSpawningFinished()
    {
        if (spawnTime <= 0)
        {
            ChangeState(EnemyState.Roaming);
        }
    }

    protected override void CheckForPush()
    {
        if (pushTime <= 0)
        {
            ChangeState(EnemyState.Idle);
        }
    }

    protected override void Idle(float _deltaTime)
    {
        idleTime += _deltaTime;
        if (idleTime >= stayTime)
        {
            // A new random heading and a full move timer are picked only after a complete rest.
            direction = Helper.DirFromAngle(Helper.RandomRange(0, 360));
            moveTimer = moveDuration;
            ChangeState(EnemyState.Roaming);
        }
        else if (isFollow && Vector2.Distance(PlayerController.Instance.position, position) <= followRange)
        {
            ChangeState(EnemyState.Roaming);
        }
    }

    protected override void Roaming(float _deltaTime)
    {
        // Sample the curve by the elapsed fraction of the move. With a duration of 3 and 1.5
        // seconds left, it reads the curve at 0.5.
        float value = moveCurve.Evaluate((moveDuration - moveTimer) / moveDuration);

        if (isFollow && Vector2.Distance(PlayerController.Instance.position, position) <= followRange)
        {
            direction = (PlayerController.Instance.position - position).normalized;
            // While chasing, speed is fixed at half and the move timer is frozen, so the chase
            // never ends the move on its own.
            value = 0.5f;
        }
        else
        {
            moveTimer -= _deltaTime;
            if (moveTimer <= 0)
            {
                moveTimer = 0;
                ChangeState(EnemyState.Idle);
            }
        }
        position += direction * _deltaTime * currentSpeed * value;
    }
}
