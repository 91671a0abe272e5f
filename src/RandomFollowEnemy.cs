/*
 * Chases in bursts: every changeInterval seconds it picks a new heading, aiming at the player
 * followCount times and then taking one random heading. Each burst starts fast and slows toward
 * zero before the next change.
 */
using UnityEngine;

/// <summary>
/// 随机追击敌人
/// </summary>
public class RandomFollowEnemy : Enemy
{
    Vector2 randomDirection = Vector2.zero;
    [Header("抖动间隔")]
    public float changeInterval = 0.5f;
    [Header("追击玩家次数")]
    public int followCount = 1;
    int dirIndex = 1;
    float changeTime;

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="p">位置</param>
    /// <param name="r">角度</param>
    /// <param name="t">诞生时间</param>
    public override void Init(Vector2 p, float r, float t)
    {
        base.Init(p, r, t);
        changeTime = changeInterval;
        dirIndex = 1;
    }

    protected override void CheckForSpawningFinished()
    {
        if (spawnTime <= 0)
        {
            ChangeState(EnemyState.Chasing);
        }
    }

    protected override void CheckForPush()
    {
        if (pushTime <= 0)
        {
            ChangeState(EnemyState.Chasing);
        }
    }

    protected override void ChasePlayer(float _deltaTime)
    {
        // changeTime is refilled as soon as it runs out, so it stays between zero and
        // changeInterval.
        if (changeTime > 0)
        {
            changeTime -= _deltaTime;
            if (changeTime <= 0)
            {
                changeTime = changeInterval;

                if (dirIndex > 0)
                {
                    // Aim from the rigidbody's position to the player.
                    direction = (PlayerController.Instance.position - rigidbody.position).normalized;
                }
                else
                {
                    float random = Helper.RandomRange(0f, 360f);
                    direction = Helper.DirFromAngleAnti(random);
                }

                dirIndex++;

                // With followCount 1 the index goes from 1 to 2 and wraps to 0, so chasing and
                // random headings alternate.
                if (dirIndex > followCount)
                {
                    dirIndex = 0;
                }
            }
        }

        // The step is scaled by the time left, so with an interval of 0.5 the factor falls from
        // 0.5 toward zero within each burst.
        position += direction * _deltaTime * currentSpeed * changeTime;
    }
}
