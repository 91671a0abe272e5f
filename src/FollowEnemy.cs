/*
 * Chases the player by steering each frame toward a jittered point near them. Boid members also
 * drift away from close flockmates, and spawning and pushes both end in Chasing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 追击敌人
/// </summary>
public class FollowEnemy : Enemy
{
    [Header("旋转灵敏度")]
    public float rotateDelay = 0.7f;

    Vector2 rotateSpeed = new Vector2();
    int frameIndex = 0;

    List<Enemy> neighbors = new List<Enemy>();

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
        // 目标方向..
        float random = Helper.RandomRange(0, 360);
        Vector2 dir = Helper.DirFromAngle(random);
        // Aim at a random point 3 units from the player, re-rolled every frame, so the approach
        // wobbles.
        Vector2 target = (PlayerController.Instance.position + dir * 3 - position).normalized;

        // Within 3 units the jitter is dropped and the enemy heads straight at the player.
        if (Vector2.SqrMagnitude(PlayerController.Instance.position - position) < 3 * 3)
        {
            target = (PlayerController.Instance.position - position).normalized;
        }

        // Only enemies in a boid group, on roughly three frames in ten, look for neighbours within
        // 0.2.
        if (BoidIndex != 0 && Helper.RandomRange(0, 10) < 3)
        {
            neighbors.Clear();
            EnemyController.Instance.GetNeighbors(ref neighbors, BoidIndex, position, 0.2f);
            Vector2 averagePos = Vector2.zero;

            if (neighbors.Count > 0)
            {
                for (int i = 0; i < neighbors.Count; i++)
                {
                    averagePos += neighbors[i].position;
                }
                averagePos /= neighbors.Count;

                // Stay away from neightbours
                Vector2 dirNeighbour = position - averagePos;
                // Push away from the neighbours' average. An average 0.1 to the right adds 0.6 to
                // the left, so the target is no longer unit length.
                target += dirNeighbour * 6f;
            }
        }

        direction = Vector2.SmoothDamp(direction, target, ref rotateSpeed, rotateDelay * Helper.RandomRange(0.8f, 1.2f));
        position += direction * _deltaTime * currentSpeed;
    }
}
