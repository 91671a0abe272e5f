/*
 * Moves an enemy straight along its direction at currentSpeed, entering Roaming once spawning or a
 * push ends.
 */
using UnityEngine;

/// <summary>
/// 直线移动
/// </summary>
public class LineMoveEnemy : Enemy
{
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
            ChangeState(EnemyState.Roaming);
        }
    }

    protected override void Roaming(float _deltaTime)
    {
        position += direction * _deltaTime * currentSpeed;
    }
}
