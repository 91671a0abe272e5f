/*
 * Enemy runs a per-enemy state machine that an owner drives from outside: Init resets health,
 * position, spawn time and heading, then UpdateEnemy is called each frame and returns true once
 * the enemy reaches DeadFinish or BaseDying. The state handlers only move the position field, and
 * FixedUpdate copies it into the Rigidbody2D so physics collisions still fire. ChangeState runs
 * the old state's leave hook and the new state's enter hook, and the enter hooks start death
 * effects, drops and boss handling. Damage, OnPush and OnSlow come from bullets and other callers,
 * and they only act while IsAlive.
 */
using UnityEngine;

/// <summary>
/// 获取敌人的类
/// </summary>
[System.Serializable]
public class EnemyStats
{
    [Header("Enemy Time to Die")]
    public float timeToDeath = 1;
    [Header("Enemy Burn Time")]
    public float burningTime = 0.2f;
    [Header("Enemy Speed")]
    public float movementSpeed = 2;
    [Header("Enemy Rotation")]
    public float rotationSpeed = 1;
    [Header("Sight Distance")]
    public float sightDistance = 15;
    [Header("Score for Killing")]
    public float scoreToGive = 100;
}

/// <summary>
/// 敌人
/// </summary>
public class Enemy : MonoBehaviour
{
    public string deadName = "dead_1";
    public float deadSize = 1;

    /// <summary>
    /// Compared with a random int from 0 to 999, so 3 gives a 3 in 1000 chance per FinishDead. This
    /// roll is skipped while AirCraftSet has a queued unused power-up.
    /// </summary>
    [Header("道具掉落概率")]
    [Range(0, 999)]
    [SerializeField]
    protected int PowerUpDrop = 3;

    /// <summary>
    /// Used only outside Normal mode, where FormulaVariable's NormalLevelDropPower replaces it. One
    /// roll decides whether all PowerDropCount drops appear.
    /// </summary>
    [Header("能量掉落概率")]
    [Range(0, 1)]
    [SerializeField]
    protected float PowerDropChance = 0.5f;
    [Header("能量掉落数量")]
    [Min(0)]
    [SerializeField]
    protected int PowerDropCount = 1;
    [Header("金币掉落数量")]
    [Min(0)]
    [SerializeField]
    protected int CoinDropCount = 1;

    /// <summary>
    /// Set by GetComponent in Init and null until then, so UpdateEnemy and FixedUpdate need Init to
    /// have run first.
    /// </summary>
    protected Transform transform;
    protected Rigidbody2D rigidbody;
    public int BoidIndex;

    protected EnemyState currentEnemyState = EnemyState.Spawning;

    /// <summary>
    /// Seconds left of the current push. OnPush ignores new pushes while this is above zero.
    /// </summary>
    protected float pushTime;

    /// <summary>
    /// Simulated position: bullets test hits against it, and FixedUpdate moves the body to it.
    /// </summary>
    [HideInInspector]
    public Vector2 position;
    protected Vector2 direction;

    public float healthPlus;
    public float healthCoefficient = 1;
    public float healthMax;
    public float currentHealth = 3;
    public float currentSpeed = 3;
    protected float idleTime;

    [Header("是否朝向移动方向")]
    [SerializeField]
    protected bool faceDirection = true;
    [Header("是否受推动影响")]
    public bool FixedPosition;
    public bool IsBoss;

    protected SkeletonAnimater skeletonAnimater;
    private HurtFlashEffect hurtFlash;
    float deadTimer = 0.2f;

    protected float spawnTime;

    private CircleCollider2D m_collider;

    /// <summary>
    /// Taken from the collider the first time Init runs. Bullet adds its own radius to it for the
    /// hit test.
    /// </summary>
    public float Radius;

    /// <summary>
    /// Seconds of slow left; a new OnSlow overwrites it rather than adding to it.
    /// </summary>
    private float slowTimer;

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="p">位置</param>
    /// <param name="r">角度</param>
    /// <param name="t">诞生时间</param>
    public virtual void Init(Vector2 p, float r, float t)
    {
        // Recomputed on every Init, so a reused enemy starts again with full health from the
        // current formula.
        healthMax = GameController.Instance.ExcuteHealth(healthCoefficient, healthPlus);

        if (transform == null)
        {
            transform = GetComponent<Transform>();
        }

        if (rigidbody == null)
        {
            rigidbody = GetComponent<Rigidbody2D>();
        }

        // Radius is read only when the collider is first cached, so a later change to the
        // collider's radius is not picked up.
        if (m_collider == null)
        {
            m_collider = GetComponent<CircleCollider2D>();
            Radius = m_collider.radius;
        }

        if (skeletonAnimater == null)
        {
            skeletonAnimater = GetComponentInChildren<SkeletonAnimater>();
        }

        if (hurtFlash == null)
        {
            // The flash effect is looked up on the skeleton's object, so it needs a
            // SkeletonAnimater in the children.
            hurtFlash = skeletonAnimater.GetComponent<HurtFlashEffect>();
        }

        currentHealth = healthMax;
        pushTime = 0;
        position = p;
        spawnTime = t;
        direction = Helper.DirFromAngle(r);
        ChangeState(EnemyState.Spawning);

        if (IsBoss)
        {
            // Every boss tells EnemyController about boss mode when it is initialised.
            EnemyController.Instance.IntoBoss(true);
        }
    }

    /// <summary>
    /// 减慢状态动画速度
    /// </summary>
    public virtual void SlowDownAnimation()
    {
        skeletonAnimater.SetAnimationSpeed(0.1f);
    }


    /// <summary>
    /// 更新
    /// </summary>
    /// <param name="_deltaTime">帧数</param>
    /// <returns>死亡(true)或未死亡(false)</returns>
    public virtual bool UpdateEnemy(float _deltaTime)
    {
        // The slow timer counts down in unscaled frame time, but the rest of the frame runs at a
        // third: 0.03 s becomes 0.01 s.
        if (slowTimer > 0)
        {
            slowTimer -= _deltaTime;
            _deltaTime /= 3;
        }

        // Caps the step so one long frame moves at most 0.02 s worth. A slowed 0.09 s frame
        // becomes 0.03 s, then 0.02 s.
        if (_deltaTime > 0.02f)
        {
            _deltaTime = 0.02f;
        }

        // Short steps, such as under a low time scale, and slowed enemies both play their
        // animation at a tenth of normal speed.
        if (_deltaTime < 0.01 || slowTimer > 0)
        {
            skeletonAnimater.SetAnimationSpeed(0.1f);
        }
        else
        {
            skeletonAnimater.SetAnimationSpeed(1);
        }

        switch (currentEnemyState)
        {
            case EnemyState.Spawning:
                // The check comes before the move, so on the frame that switches to Idle, Spawning
                // still moves the enemy once more. Dying has no case here, because the death
                // animation's callback ends it.
                CheckForSpawningFinished();
                Spawning(_deltaTime);
                break;
            case EnemyState.Idle:
                Idle(_deltaTime);
                break;
            case EnemyState.Roaming:
                Roaming(_deltaTime);
                break;
            case EnemyState.Chasing:
                ChasePlayer(_deltaTime);
                break;
            case EnemyState.Pushing:
                Pushing(_deltaTime);
                CheckForPush();
                break;
            case EnemyState.DeadFinish:
                Debug.Log("DeadFinish");
                break;
        }

        // 角度转换..
        float angle = Helper.AngleFromDirAnti(direction);
        // Enemies that don't face their direction stay upright however they move.
        if (faceDirection)
        {
            transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
        else
        {
            transform.rotation = Quaternion.identity;
        }

        // Dying still returns false until its animation finishes and moves it to DeadFinish.
        return currentEnemyState == EnemyState.DeadFinish || currentEnemyState == EnemyState.BaseDying;
    }

    void FixedUpdate()
    {
        // Once dying, the body is left where it is instead of following position.
        if (currentEnemyState != EnemyState.Dying &&
            currentEnemyState != EnemyState.DeadFinish &&
            currentEnemyState != EnemyState.BaseDying
            )
        {
            rigidbody.MovePosition(position);
        }
    }

    /// <summary>
    /// 改变状态
    /// </summary>
    /// <param name="_state">新状态</param>
    public void ChangeState(EnemyState _state)
    {
        // The hooks run before the new state is stored, so enter handlers still see the old
        // currentEnemyState.
        OnStateLeft(currentEnemyState);
        OnStateEntered(_state);

        currentEnemyState = _state;

        Debug.Log("change state:" + _state);
    }

    /// <summary>
    /// 检查出生完成
    /// </summary>
    protected virtual void CheckForSpawningFinished()
    {
        if (spawnTime <= 0)
        {
            ChangeState(EnemyState.Idle);
        }
    }

    /// <summary>
    /// 离开状态
    /// </summary>
    /// <param name="_state">当前状态</param>
    private void OnStateLeft(EnemyState _state)
    {
        switch (_state)
        {
            case EnemyState.Pushing:
                // After a push, the enemy heads toward the player again.
                direction = (PlayerController.Instance.position - position).normalized;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 进入状态
    /// </summary>
    /// <param name="_state">当前状态</param>
    private void OnStateEntered(EnemyState _state)
    {
        switch (_state)
        {
            case EnemyState.Spawning:
                skeletonAnimater.Play("animate_idle", true);
                break;
            case EnemyState.Idle:
                idleTime = 0f;
                skeletonAnimater.Play("animate_idle", true);
                break;
            case EnemyState.Chasing:
                skeletonAnimater.Play("animate_idle", true);
                break;
            case EnemyState.Roaming:
                skeletonAnimater.Play("animate_idle", true);
                break;
            case EnemyState.Dying:
                if (IsBoss)
                {
                    CameraController.Instance.Shake();
                }
                deadTimer = 0.1f;
                // DeadFinish is reached only through the animation's completion callback, so Dying
                // lasts as long as that animation.
                skeletonAnimater.Play("animate_dead", false, delegate { ChangeState(EnemyState.DeadFinish); });
                break;
            case EnemyState.BaseDying:
                // This path drops coins and power and shows the effect, but it skips FinishDead's
                // sound, vibration and power-up drop.
                JustDead();
                if (IsBoss && EnemyController.Instance.BossCount() == 0)
                {
                    EnemyController.Instance.IntoBoss(false);
                }
                break;
            case EnemyState.Pushing:
                // Aims straight away from the player; Pushing then moves at 20 units per second.
                direction = (position - PlayerController.Instance.position).normalized;
                break;
            case EnemyState.DeadFinish:
                FinishDead();

                if (IsBoss && EnemyController.Instance.BossCount() == 0)
                {
                    EnemyController.Instance.IntoBoss(false);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// A push only starts on a live enemy that has no push in progress. Pushing counts the time
    /// down and CheckForPush ends it in Roaming.
    /// </summary>
    public virtual void OnPush(float time)
    {
        if (IsAlive() && pushTime <= 0)
        {
            pushTime = time;
            ChangeState(EnemyState.Pushing);
        }
    }

    public void OnSlow(float time)
    {
        if (IsAlive())
        {
            hurtFlash.Slow(time);
            slowTimer = time;
        }
    }

    /// <summary>
    /// 更新推动状态
    /// </summary>
    /// <param name="_deltaTime"></param>
    protected virtual void Pushing(float _deltaTime)
    {
        position += direction * _deltaTime * 20f;
        // Clamped to GameBounds so a push cannot carry the enemy out of the play area.
        position = Helper.InToBox(position, GameController.Instance.GameBounds);
        pushTime -= _deltaTime;
    }

    /// <summary>
    /// 检测推动状态是否结束
    /// </summary>
    protected virtual void CheckForPush()
    {
        if (pushTime <= 0)
        {
            ChangeState(EnemyState.Roaming);
        }
    }

    /// <summary>
    /// 更新出生状态
    /// </summary>
    /// <param name="_deltaTime">时间</param>
    protected virtual void Spawning(float _deltaTime)
    {
        // Moves 15 units per second along the spawn angle: a spawnTime of 0.5 carries it about 7.5
        // units.
        position += direction * _deltaTime * 15f;
        spawnTime -= _deltaTime;
    }

    /// <summary>
    /// 更新移动
    /// </summary>
    /// <param name="_deltaTime">时间</param>
    protected virtual void Roaming(float _deltaTime)
    {

    }

    protected virtual void Idle(float _deltaTime)
    {

    }

    protected virtual void ChasePlayer(float _deltaTime)
    {
        direction = (PlayerController.Instance.position - position).normalized;
        position += direction * _deltaTime * currentSpeed;
    }

    protected virtual void CheckChaseForPlayer()
    {
        ChangeState(EnemyState.Chasing);
    }

    protected virtual void CheckForPlayer()
    {
        ChangeState(EnemyState.Chasing);
    }

    public bool IsAlive()
    {
        // Spawning enemies count as not alive, so bullets pass through them and they can't be
        // damaged, pushed, slowed or kill the player. IsNotDead differs only by counting Spawning
        // as live.
        return currentEnemyState != EnemyState.Spawning &&
            currentEnemyState != EnemyState.DeadFinish &&
            currentEnemyState != EnemyState.Dying &&
            currentEnemyState != EnemyState.BaseDying;
    }

    public bool IsNotDead()
    {
        return currentEnemyState != EnemyState.DeadFinish &&
            currentEnemyState != EnemyState.Dying &&
             currentEnemyState != EnemyState.BaseDying;
    }

    protected virtual void Die(bool _criticalHit = false)
    {
        ChangeState(EnemyState.Dying);
    }

    protected virtual void FinishDead()
    {
        AudioController.instance.PlayDead();

        DropCoin(CoinDropCount);

        MoreMountains.NiceVibrations.MMVibrationManager.Haptic(MoreMountains.NiceVibrations.HapticTypes.LightImpact);

        // A queued unused power-up takes priority over the random PowerUpDrop roll; the first
        // entry drops on each death while the list has any.
        if (AirCraftSet.instance.unusePowerups.Count > 0)
        {
            PowerUpController.Instance.AddPowerUp(position, AirCraftSet.instance.unusePowerups[0]);
        }
        else if (Helper.RandomRange(0, 1000) < PowerUpDrop)
        {
            PowerUpController.Instance.AddPowerUp(position);
        }

        float _dropChance = PowerDropChance;
        // In Normal mode the formula's chance replaces this enemy's own PowerDropChance.
        if (GameDontDestroy.instance.CurrentMode == GameMode.Normal)
        {
            _dropChance = FormulaVariable.instance.NormalLevelDropPower;
        }

        if (Helper.RandomRange(0f, 1f) < _dropChance)
        {
            for (int i = 0; i < PowerDropCount; i++)
            {
                PowerController.Instance.AddPower(position);
            }
        }

        EffectController.Instance.ShowEffect("DeadEffect", position, deadName, deadSize);
    }

    public void Deadimmediately()
    {
        ChangeState(EnemyState.BaseDying);
    }

    private void JustDead()
    {
        DropCoin(CoinDropCount);

        float _dropChance = PowerDropChance;
        if (GameDontDestroy.instance.CurrentMode == GameMode.Normal)
        {
            _dropChance = FormulaVariable.instance.NormalLevelDropPower;
        }

        if (Helper.RandomRange(0f, 1f) < _dropChance)
        {
            for (int i = 0; i < PowerDropCount; i++)
            {
                PowerController.Instance.AddPower(position);
            }
        }

        EffectController.Instance.ShowEffect("DeadEffect", position, deadName, deadSize);
    }

    public virtual void Damage(float amount)
    {
        if (!IsAlive())
        {
            return;
        }

        // 3 of the 10 values from 0 to 9 pass, so about 30% of hits play the hurt sound.
        if (Helper.RandomRange(0, 10) < 3)
        {
            AudioController.instance.PlayDamage();
        }

        // 计算剩余生命值.. 检查死亡..
        currentHealth -= amount;
        // At zero or below, Die moves the enemy to Dying, and IsAlive then rejects any further
        // hits.
        if (currentHealth <= 0)
        {
            Die();
        }
        else
        {
            hurtFlash.Flash();
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        // Every collision, whether with the player or a wall, bounces the heading off the first
        // contact normal. Pushing keeps its heading instead.
        OnTouchWall(other.contacts[0].normal);

        // Touching the player kills the player only while this enemy is alive.
        if (other.gameObject.CompareTag("Player") && IsAlive())
        {
            PlayerController.Instance.Dead();
        }
    }

    protected virtual void OnTouchWall(Vector2 normal)
    {
        if (currentEnemyState != EnemyState.Pushing)
        {
            direction = Vector2.Reflect(direction, normal);
        }
    }

    /// <summary>
    /// 掉落金币
    /// </summary>
    /// <param name="_count"></param>
    public void DropCoin(int _count)
    {
        // The coin sound plays once per call, even when _count is zero.
        AudioController.instance.PlayCoin();

        for (int i = 0; i < _count; i++)
        {
            PowerController.Instance.AddCoin(position);
        }
    }
}
