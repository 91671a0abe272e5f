/*
 * An enemy that stops to aim at the player, shows a predicted path, then dashes and slows to a
 * halt. After spawning or being pushed it goes Idle. Idle fixes its heading toward the player
 * during the first 30% of stayTime and draws a white line. It turns the line red for the rest of
 * stayTime, then switches to Roaming. Roaming moves it at currentSpeed scaled by the shrinking
 * moveTimer, so it decelerates to zero over moveDuration and then returns to Idle.
 */
using UnityEngine;

public class AimEnemy : Enemy 
{
    [Header("停留时间")]
    [SerializeField]
    private float stayTime = 2f;
    [Header("移动时间")]
    [SerializeField]
    private float moveDuration = 3f;
    /// <summary>
    /// Only walls on these layers are hit by the aiming raycast that bends the preview line.
    /// </summary>
    public LayerMask wallMask;

    /// <summary>
    /// Counts down from moveDuration while Roaming; it also scales the speed, so the dash slows as
    /// it drains.
    /// </summary>
    private float moveTimer;

    private bool isAimed;

    public LineRenderer line;

    /// <summary>
    /// Resets the aiming flag, hides the preview line and refills moveTimer so a reused enemy
    /// starts a fresh cycle.
    /// </summary>
    public override void Init(Vector2 p, float r, float t)
    {
        base.Init(p, r, t);
        isAimed = false;
        line.gameObject.SetActive(false);
        moveTimer = moveDuration;
    }

    protected override void CheckForSpawningFinished()
    {
        if (spawnTime <= 0)
        {
            ChangeState(EnemyState.Idle);
        }
    }

    protected override void CheckForPush()
    {
        if (pushTime <= 0f)
        {
            ChangeState(EnemyState.Idle);
        }
    }

    protected override void Idle(float _deltaTime)
    {
        idleTime += _deltaTime;

        // With the default stayTime of 2, the line is white and tracks the player for 0 to 0.6
        // seconds, is red from 0.6 to 2, and is hidden from 2 on.
        if(idleTime < stayTime*0.3f)
        {
            direction = (PlayerController.Instance.position - position).normalized;
            // The ray starts 0.1 units ahead of the enemy and looks for the first wall along the
            // heading, up to 1000 units away.
            RaycastHit2D hit = Physics2D.Raycast(position + direction * 0.1f, direction, 1000f, wallMask);

            Vector2 normal = hit.normal;

            Vector2 endDir = Vector2.Reflect(direction,normal);

            line.SetPosition(0, position);

            // t is the number of Roaming frames if each lasts _deltaTime. x sums the steps from
            // Roaming, where moveTimer falls by dt before each move: dt·speed·(t·D − dt·t(t+1)/2).
            // For D=3 and dt=0.5, t=6 and the timers are 2.5, 2, 1.5, 1, 0.5, 0, so x =
            // 3.75·speed.
            float t = moveDuration / _deltaTime;
            float x = _deltaTime * currentSpeed * (t * moveDuration - _deltaTime * (1 + t) * t / 2f);

            // If the dash would reach the wall, the line runs to the hit point and then continues
            // along the reflected direction for the leftover distance. Otherwise the last two
            // points coincide at the end of a straight line.
            if(x - hit.distance > 0f)
            {
                line.SetPosition(1, hit.point);
                line.SetPosition(2, hit.point + endDir * (x-hit.distance));

            }
            else
            {
                line.SetPosition(1, position + direction * x);
                line.SetPosition(2, position + direction * x);
            }

            line.gameObject.SetActive(true);
            line.startColor = Color.white;
            line.endColor = Color.white;
        }
        else if (idleTime < stayTime)
        {
            line.gameObject.SetActive(true);
            line.startColor = Color.red;
            line.endColor = Color.red;
        }
        else
        {
            line.gameObject.SetActive(false);
        }

        if (idleTime >= stayTime)
        {
            // moveTimer is refilled before entering Roaming, because the speed in Roaming depends
            // on it.
            moveTimer = moveDuration;
            ChangeState(EnemyState.Roaming);
        }
    }

    protected override void Roaming(float _deltaTime)
    {
        moveTimer -= _deltaTime;

        if(moveTimer <= 0)
        {
            // moveTimer is clamped to zero, so the move below adds nothing on the frame the dash
            // ends.
            moveTimer = 0f;
            isAimed = false;
            ChangeState(EnemyState.Idle);
        }

        position += direction * _deltaTime * currentSpeed * moveTimer;
    }

    public override void OnPush(float time)
    {
        // A push is ignored if the enemy is dead, is already being pushed, or has isAimed set.
        if (!IsAlive () || pushTime > 0 || isAimed)
            return;

        pushTime = time;
        ChangeState(EnemyState.Pushing);
    }
}
