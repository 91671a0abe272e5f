/*
 * Moves an enemy in a weaving line: while Roaming it keeps turning its direction at rotateSpeed
 * degrees per second and reverses the turn every interval seconds. Spawning and pushes both end in
 * Roaming.
 */
using UnityEngine;

/// <summary>
/// 电鳗enemy
/// </summary>
public class PathEnemy : Enemy
{
    public float rotateSpeed = 3f;
    public float interval = 2f;
    float rotateTime = 0;
    float rotateDir = 1;

    float moveDistance = 0;

    Vector2 point0 = new Vector2(0f, 0f);
    Vector2 point1 = new Vector2(0f, 0f);
    Vector2 point2 = new Vector2(0f, 0f);

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="p">位置</param>
    /// <param name="r">角度</param>
    /// <param name="t">诞生时间</param>
    public override void Init(Vector2 p, float r, float t)
    {
        // Reset the turn so a reused pooled enemy starts turning the positive way with a full
        // interval.
        base.Init(p, r, t);
        rotateDir = 1;
        rotateTime = 0;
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
            ChangeState(EnemyState.Roaming);
        }
    }

    /// <summary>
    /// 更新移动
    /// </summary>
    /// <param name="_deltaTime"></param>
    protected override void Roaming(float _deltaTime)
    {
        rotateTime += _deltaTime;

        // Flip the turn direction, so with 3 degrees per second and an interval of 2 it swings 6
        // degrees one way, then back.
        if (rotateTime >= interval)
        {
            rotateDir *= -1;
            rotateTime = 0;
        }

        // AngleAxis works in degrees, so the turn is rotateSpeed degrees per second, scaled by
        // delta time.
        direction = Quaternion.AngleAxis(rotateDir * rotateSpeed * _deltaTime, Vector3.forward) * direction;
        position += direction * _deltaTime * currentSpeed; ;
    }

    /// <summary>
    /// Quadratic Bézier with three control points; for t=0.5 the result is 0.25·p0
    /// + 0.5·p1 + 0.25·p2.
    /// </summary>
    Vector2 CalculateQuadraticBezierPoint(float t, Vector2 p0, Vector2 p1, Vector2 p2)
    {
        float u = 1 - t;
        float uu = u * u;
        float tt = t * t;

        return  uu * p0 + 2 * u * t * p1 + tt * p2;
    }
}
