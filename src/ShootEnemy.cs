/*
 * Extends a chasing enemy with periodic shooting. While it chases, a countdown timer triggers
 * either a single burst or a staggered spread of spawned enemies of type shootType, timed by the
 * event_shoot event of the shoot animation. The inShooting flag blocks new shots and pushes until
 * the animation ends, when idle resumes and the timer restarts at shootInterval.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShootEnemy : FollowEnemy
{
    /// <summary>
    /// 射击间隔
    /// </summary>
    [SerializeField]
    protected float shootInterval = 4.0f;
    /// <summary>
    /// 发射数量
    /// </summary>
    [SerializeField]
    protected int shootCount = 2;
    [SerializeField]
    private Shoot_Type shoot_Type;
    [SerializeField]
    private string shootType = "";
    [SerializeField]
    [Header("发射距离")]
    private float shootDinstance = 0.1f;
    private float timer;
    private bool inShooting;
    public override void Init(Vector2 p, float r, float t)
    {
        base.Init(p, r, t);
        // A zero timer makes the first chase update fire straight away.
        timer = 0;
    }
    protected override void ChasePlayer(float _deltaTime)
    {
        base.ChasePlayer(_deltaTime);
        timer -= _deltaTime;
        if (timer <= 0 && !inShooting)
        {
            switch (shoot_Type)
            {
                case Shoot_Type.Once:
                    {
                        ShootOnce();
                        break;
                    }
                case Shoot_Type.OnceAround:
                    {
                        ShootAround();
                        break;
                    }
            }
        }
    }
    public override void OnPush(float time)
    {
        // Pushes are ignored while shooting, after death, or while pushTime is still positive.
        if (IsAlive() && pushTime <= 0 && !inShooting)
        {
            pushTime = time;
            ChangeState(EnemyState.Pushing);
        }
    }
    void ShootOnce()
    {
        inShooting = true;
        skeletonAnimater.ClearEvents();
        skeletonAnimater.SetEventAction("event_shoot", () =>
        {
            for (int i = 0; i < shootCount; ++i)
            {
                // Each projectile takes its own angle, a multiple of 45 degrees, and spawns two
                // units from this enemy in that direction. Spawns outside GameBounds are skipped,
                // so fewer than shootCount may appear.
                float angle = KitSpawner.Instance.RandomFromTo(0, 7) * 45;
                var dir = Helper.DirFromAngle(angle);
                var pos = position + dir * 2;
                if (GameController.Instance.GameBounds.Contains(pos))
                {
                    var obj = EnemyController.Instance.AddEnemy(shootType, pos, Quaternion.AngleAxis(angle, Vector3.forward));
                    obj.transform.SetParent(EnemyController.Instance.transform);
                    obj.GetComponent<Enemy>().Init(pos, angle, shootDinstance);
                }
            }
        });
        skeletonAnimater.Play("animate_shoot", false, () =>
        {
            skeletonAnimater.Play("animate_idle", true);
            // The cooldown restarts only when the shoot animation completes, not when the
            // projectiles spawn.
            timer = shootInterval;
            inShooting = false;
        });
    }
    void ShootAround()
    {
        inShooting = true;
        skeletonAnimater.ClearEvents();
        skeletonAnimater.SetEventAction("event_shoot", () =>
        {
            // The spawns run in a coroutine so they come out 0.1 seconds apart rather than all at
            // once.
            StartCoroutine(DelayCreate());
        });
        skeletonAnimater.Play("animate_shoot", false, () =>
        {
            skeletonAnimater.Play("animate_idle", true);
            timer = shootInterval;
            inShooting = false;
        });
    }
    IEnumerator DelayCreate()
    {
        float angle = KitSpawner.Instance.RandomFromTo(0, 7) * 45;
        for (int i = 0; i < shootCount; ++i)
        {
            // The offset grows by i times 45 at each step, so from a start of 0 the angles run 0,
            // 45, 135, 270.
            angle += i * 45;
            var dir = Helper.DirFromAngle(angle);
            var pos = position + dir * 2;
            if (GameController.Instance.GameBounds.Contains(pos))
            {
                var obj = EnemyController.Instance.AddEnemy(shootType, pos, Quaternion.AngleAxis(angle, Vector3.forward));
                obj.transform.SetParent(EnemyController.Instance.transform);
                obj.GetComponent<Enemy>().Init(pos, angle, shootDinstance);
            }
            yield return new WaitForSeconds(0.1f);
        }
    }
}
