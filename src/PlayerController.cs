/*
 * Moves and fires the player craft. SetGame loads the sprites and the per-pickup coin value for a
 * run and tweens the craft into place. After that, UpdatePlayer, called from the game's logic
 * tick, reads touch input, refills power, fires bullets on a timer and steers the aim toward the
 * nearest enemy. Logic code writes position, and FixedUpdate hands it to the Rigidbody2D. Fire
 * rate and damage combine base values, aircraft level, saved upgrade bonuses and active buffs, and
 * a full power bar enables Rampage, which starts a 5-second buff. Dead reports a loss to
 * GameController, and ContinueGame revives the craft with a short invulnerability.
 */
using UnityEngine;

using DG.Tweening;
using Keiwando.BigInteger;

/// <summary>
/// 玩家逻辑控制
/// </summary>
public class PlayerController : MonoBehaviour // 玩家 火箭
{
    #region 属性
    /// <summary>
    /// Set by the first instance to wake; a later instance leaves it unchanged.
    /// </summary>
    public static PlayerController Instance;

    [SerializeField]
    [Header("初始射速")]
    [Min(1)]
    private float defaultShotSpeed = 10f; // 射速

    [SerializeField]
    [Header("初始伤害")]
    [Min(0f)]
    private float defaultShotDamage = 1f;//伤害

    [SerializeField]
    [Header("射速等级递增")]
    [Min(0)]
    private float shotSpeedMultiply = 1f; // 射速载具等级增长

    [SerializeField]
    [Header("伤害等级递增")]
    [Min(0)]
    private float damageMultiply = 1f; //伤害载具等级增长

    [SerializeField]
    [Header("暴走增加伤害")]
    [Min(0)]
    private float rampageDamage;//暴走增加伤害

    [SerializeField]
    [Header("暴走攻速增加倍数")]
    [Min(0)]
    private float rampageShotSpeed = 1;//暴走攻速增加倍数

    /// <summary>
    /// Logic time since the last shot; a shot fires once this exceeds 1 / shotInterval.
    /// </summary>
    private float intervalForShot;

    /// <summary>
    /// Value of one coin pickup, set per run in SetGame. CoinCount counts pickups, and GetCoin
    /// multiplies the two.
    /// </summary>
    public Keiwando.BigInteger.BigInteger origiCoin = new Keiwando.BigInteger.BigInteger(0);//硬币数
    public int CoinCount = 0;

    [Header("每秒自动增加能量")]
    public float AutoAddPowerAmount = 1;//每秒自动增加能量

    [Header("能量最大值")]
    public float maxPower = 10f;//最大能量值

    [Header("收集能量距离")]
    [SerializeField]
    private float collectionDistance = 4f;//收集距离

    [SerializeField]
    [Header("移动速度")]
    private float moveSpeed = 4f;
    /// <summary>
    /// Shots per second, and also the number of shots per batch cycle over which Shot spreads
    /// ShotSpeed() bullets.
    /// </summary>
    [SerializeField]
    [Header("每秒发射次数")]
    private float shotInterval = 10f;//子弹发射周期

    [SerializeField]
    [Header("道具增加射速")]
    private float powerupShootSpeedUp = 0.25f;

    /// <summary>
    /// Current power, kept within 0..maxPower by AddPower and reset to 0 by Rampage.
    /// </summary>
    float power;//能量

    #endregion

    /// <summary>
    /// batchCount and batchIndex track the bullets fired and shots taken in the current batch
    /// cycle; see Shot.
    /// </summary>
    private int batchCount;
    private float shotSpeed = 10f;
    private int batchIndex = 1;

    [Header("射击方向延迟时间")]
    [Range(0f, 1f)]
    public float rotateTime = 0.5f;
    private float dirAngle;
    Vector2 rotateVelocity = Vector2.zero;

    /// <summary>
    /// Facing of the craft. It comes from the latest finger movement and sets the body rotation,
    /// and it serves as the aim when no enemy is targeted.
    /// </summary>
    public Vector2 headDirection = Vector2.zero;
    Vector2 moveDirection = Vector2.zero;
    public Vector2 shotDirection = Vector2.up;
    Vector2 targetDirection = Vector2.up;

    private bool isShoting;
    private bool isDead;

    [HideInInspector]
    public Vector2 position = Vector2.zero;//位置

    Rigidbody2D rb;
    SpriteRenderer sr;
    Sprite bulletSprite;//子弹图片
    [SerializeField]
    private Sprite rampageBulletSprite;

    [SerializeField]
    private GameObject RampageObject;//暴走动画

    Vector2 preTouch = Vector2.zero;
    Vector2 currentTouch = Vector2.zero;
    Vector2 moveVelocity;

    /// <summary>
    /// Seconds of invulnerability after a continue; Dead is ignored while this is positive.
    /// </summary>
    float godTime;//复活后无敌持续时间

    bool isInControl = true;//是否完全控制

    private float powerTimer;//自动补充能量

    SkeletonAnimater skeletonAnimater;

    /// <summary>
    /// False until the entry tween ends; UpdatePlayer and Dead do nothing before then.
    /// </summary>
    bool isReady = false;

    /// <summary>
    /// Unscaled seconds since the last frame that had a touch.
    /// </summary>
    float afkTime;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
    void Start()
    {
        if (rb == null)
        {
            rb = GetComponent<Rigidbody2D>();
        }
        if (skeletonAnimater == null)
        {
            skeletonAnimater = GetComponentInChildren<SkeletonAnimater>();
        }

        position = rb.position;
        dirAngle = rb.rotation;

        // The formula setting replaces the inspector value of maxPower at start.
        maxPower = FormulaVariable.instance.GetMaxPower;

        StartShot();
    }

    #region Logic
    /// <summary>
    /// 逻辑初始化
    /// </summary>
    public void SetGame(int level)
    {
        if (sr == null)
        {
            sr = GetComponent<SpriteRenderer>();
        }

        //玩家专属硬币
        int airid = AirCraftSet.instance.GetInfo(SaveData.PlayerData.CurPlayerMaxLevel).RewardCraftLevel;
        // The coin value comes from the price of the reward craft for the saved max player level.
        // It is scaled by a remote multiplier with a local default and raised to at least 1.
        origiCoin = AirCraftSet.instance.GetInfo(airid).OriginalPriceCoin;

        origiCoin = BigInteger.MultiplierBigIntByFloat(origiCoin, RemoteSettingHandler.GetRemoteSettingFLOAT(RemoteSettingHandler.InGameCoinMultiplier, FormulaVariable.instance.InGameCoinMultiplier));
        if (origiCoin < (BigInteger)1)
        {
            origiCoin = (BigInteger)1;
        }

        // The parameter is the aircraft level, and it selects the in-game, bullet and rampage
        // sprites.
        var info = AirCraftSet.instance.GetInfo(level);
        sr.sprite = info.spriteInGame;
        bulletSprite = info.spriteBullet;
        rampageBulletSprite = info.rampageBullet;

        isReady = false;

        CoinCount = 0;

        position = transform.position;

        WingmanController.Instance.SetGame();
        WeaponController.Instance.SetGame();

        // Tweens the craft to (0, -2, 0) over 1 s; only then is position synced and isReady set,
        // which allows updates.
        transform.DOMove(Vector3.down * 2f, 1f).SetEase(Ease.OutCirc).OnComplete(() =>
        {
            position = transform.position;
            isReady = true;
        });
    }

    public void AddCoin()
    {
        CoinCount++;
        GameUI.Instance.UpdateCoin(Helper.GetNumForUI(GetCoin()));
    }
    public BigInteger GetCoin()
    {
        // Total run coins are value × pickups × (1 + battle income bonus); for example, 50 × 4 ×
        // 1.5 gives 300.
        return BigInteger.MultiplierBigIntByFloat(origiCoin * CoinCount, 1 + BenefitFishSet.instance.GetFish(FishType.battelIncome).valueTotal);
    }
    /// <summary>
    /// 取得收集距离
    /// </summary>
    /// <returns></returns>
    public float CollectDistance()
    {
        // The collect-range buff sets the radius to 999, far larger than the 9 × 17 play area.
        if (BuffController.Instance.HasBuff(BuffType.Buff_CollectRange))
        {
            return 999f;
        }
        else
            return collectionDistance;
    }

    /// <summary>
    /// 添加能量
    /// </summary>
    public void AddPower(float amount)
    {
        // Nothing is added once power is full. An overshoot is clamped, and the skill tip appears
        // when power lands exactly on maxPower.
        if (power < maxPower)
        {
            power += amount;
            if (power > maxPower)
                power = maxPower;

            if (power == maxPower)
            {
                GameUI.Instance.ShowSkillTips(true);
            }
        }
    }

    /// <summary>
    /// 自动增加能量
    /// </summary>
    /// <param name="_deltaTime"></param>
    private void AutoAddPower(float _deltaTime)
    {
        powerTimer += _deltaTime;
        // The timer resets to 0 instead of subtracting 1, so any time past the full second is
        // dropped.
        if (powerTimer >= 1)
        {
            AddPower(AutoAddPowerAmount);
            powerTimer = 0;
        }
    }

    /// <summary>
    /// 取得能量百分比
    /// </summary>
    /// <returns></returns>
    public float PowerProgress()
    {
        return power / maxPower;
    }

    /// <summary>
    /// 是否能量满
    /// </summary>
    /// <returns></returns>
    public bool IsPowerFill()
    {
        return power >= maxPower;
    }

    /// <summary>
    /// 暴走
    /// </summary>
    public void Rampage()
    {
        CameraController.Instance.Shake();
        AudioController.instance.PlayRampage();
        SaveData.PlayerData.UseSkillTimes += 1;
        GameUI.Instance.ShowSkillTips(false);
        // Spends all power; the rampage buff lasts 5 s.
        power = 0;
        BuffController.Instance.AddBuff(BuffType.Buff_Rampage, 5f);
    }

    /// <summary>
    /// 玩家逻辑更新
    /// </summary>
    /// <param name="_deltaTime"></param>
    public void UpdatePlayer(float _deltaTime)
    {
        if (!isReady)
            return;

        if (godTime > 0)
            godTime -= _deltaTime;

        // Automatic refill starts at level 3, the level where GameController shows the power
        // tutorial.
        if (GameController.Instance.level >= 3)
        {
            AutoAddPower(_deltaTime);
        }
        // 是否开启射击
        if (isShoting)
        {
            CheckControl(_deltaTime);
            intervalForShot += _deltaTime;

            // Fires about shotInterval times per second of logic time.
            if (intervalForShot > 1f / shotInterval)
                Shot(); // 射击

            WeaponController.Instance.UpdateWeapons(_deltaTime);// 更新武器
            WingmanController.Instance.UpdateWingman(_deltaTime);// 更新副机

            CheckShotDirection();
        }
    }
    private void FixedUpdate()
    {
        // While the player is dead, the body is not moved.
        if (isDead)
            return;
        rb.MovePosition(position);

        rb.MoveRotation(Helper.AngleFromDirAnti(headDirection));
    }

    /// <summary>
    /// 是否处于操控
    /// </summary>
    /// <returns></returns>
    public bool IsInControl()
    {
        // Counts as controlled for 0.2 s after the finger lifts, so short gaps between touches do
        // not trigger GameController's slow motion.
        return isInControl || afkTime < 0.2f;
    }

    /// <summary>
    /// 手指控制
    /// </summary>
    /// <param name="_deltaTime"></param>
    private void CheckControl(float _deltaTime)
    {
        isInControl = false;

        if (Input.touchCount > 0) // 滑动时
        {
            isInControl = true;
            Touch touch = Input.GetTouch(0);

            Vector2 touchPos = touch.position;
            if (touch.phase == TouchPhase.Began)
            {
                currentTouch = touchPos;
                preTouch = touchPos;
            }
            else if (touch.phase == TouchPhase.Moved)
            {
                currentTouch = touchPos;

                // Finger movement since the last frame is clamped to 40 pixels per axis and
                // smoothed over 0.05 s. The result becomes both the move vector and the facing.
                Vector2 posOff = currentTouch - preTouch;
                posOff.x = Mathf.Clamp(posOff.x, -40, 40);
                posOff.y = Mathf.Clamp(posOff.y, -40, 40);
                moveDirection = Vector2.SmoothDamp(moveDirection, posOff, ref moveVelocity, 0.05f);

                headDirection = moveDirection;
                preTouch = currentTouch;
            }
            else if (touch.phase == TouchPhase.Stationary)
            {
                // Holding the finger still, lifting it or a cancelled touch stops movement but
                // keeps the last facing.
                moveDirection = Vector2.zero;
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                moveDirection = Vector2.zero;
            }
            else if (touch.phase == TouchPhase.Canceled)
            {
                moveDirection = Vector2.zero;
            }
        }

        // If there is no facing yet, fall back to the transform's up axis.
        if (headDirection == Vector2.zero)
        {
            headDirection = new Vector2(transform.up.x, transform.up.y);
        }

        // Moves by move vector × moveSpeed × the saved control setting × step, then clamps the
        // result into GameBounds.
        position = Helper.InToBox(position + moveDirection * moveSpeed * SaveData.PlayerData.Control * _deltaTime, GameController.Instance.GameBounds);

        if (isInControl)
        {
            afkTime = 0;
        }
        else
        {
            // Unscaled time keeps the 0.2 s grace in real seconds even while slow motion shrinks
            // the logic step.
            afkTime += Time.unscaledDeltaTime;
        }
    }

    /// <summary>
    /// 开启射击
    /// </summary>
    public void StartShot()
    {
        isShoting = true;
    }
    public float ShotSpeed()
    {
        // Fire rate in bullets per second: base + floor(aircraftLevel × shotSpeedMultiply) + base
        // × speed bonus. Both buffs add a share of that buff-free value, so they stack additively.
        // For example, base 10, level 3, multiplier 1 and bonus 0.2 give 15; rampage with
        // multiplier 1 adds 15 and the shot-power buff adds 3.75, for 33.75.
        float value = defaultShotSpeed + Mathf.Floor(GameController.Instance.aircraftLevel * shotSpeedMultiply);
        value += defaultShotSpeed * BenefitFishSet.instance.GetFish(FishType.AddSpeed).valueTotal;
        float result = value;
        if (BuffController.Instance.HasBuff(BuffType.Buff_Rampage))
        {
            result += value * rampageShotSpeed;
        }

        if (BuffController.Instance.HasBuff(BuffType.Buff_ShotPower))
        {
            result = result + value * powerupShootSpeedUp;
        }

        return result;
    }
    /// <summary>
    /// 射击
    /// </summary>
    private void Shot()
    {
        if (isDead)
            return;

        if (BuffController.Instance.HasBuff(BuffType.Buff_Rampage))
        {
            AudioController.instance.PlayShoot();
        }

        int amount;//子弹数量目标，整数
        // Spreads ShotSpeed() bullets over a cycle of shotInterval shots. Each shot gets the floor
        // of the remaining bullets divided by the remaining shots. With speed 15 and 10 shots
        // after a reset, the shots give 1, 1, 1, 1, 1, 2, 2, 2, 2, 2, for 15 in all. The first
        // cycle starts at index 1, so it has one shot fewer.
        amount = Mathf.FloorToInt((ShotSpeed() - batchCount) / (shotInterval - batchIndex));
        batchCount += amount;
        batchIndex += 1;
        // The cycle resets when the int index equals shotInterval, which requires shotInterval to
        // be a whole number.
        if (batchIndex == shotInterval)
        {
            batchCount = 0;
            batchIndex = 0;
        }
        bool showRampage = false;


        if (BuffController.Instance.HasBuff(BuffType.Buff_Rampage))
        {
            showRampage = true;
        }
        float shotAngle = Helper.AngleFromDirAnti(shotDirection);//角度，单方向角

        float half = -amount / 2;
        for (int i = 0; i < amount; i++)
        {
            half += 1f;
            // Each bullet deviates by up to 2 × amount degrees to either side of the aim, so
            // larger batches scatter wider.
            float angle = shotAngle + Helper.RandomRange(-amount * 2f, amount * 2f);
            Vector2 dir = Helper.DirFromAngleAnti(angle);
            Vector2 pos = position + dir;

            GameObject bullet;
            // The pooled bullet is placed one dir step ahead of the craft, with its angle carried
            // in z. It is parented under the enemy controller and registered with
            // BulletController, whose UpdateBullets runs each logic tick.
            bullet = ObjectPoolMgr.Instance.Alloc("Bullet", new Vector3(pos.x, pos.y, angle), Quaternion.AngleAxis(angle, Vector3.forward), true, 3f);
            bullet.transform.SetParent(EnemyController.Instance.transform);
            Bullet bulletCtl = bullet.GetComponent<Bullet>();

            if (showRampage)
            {
                bulletCtl.Init(pos, dir, rampageBulletSprite, true);
            }
            else
            {
                bulletCtl.Init(pos, dir, bulletSprite, true);
            }
            BulletController.Instance.activeBullets.Add(bulletCtl);
        }

        intervalForShot = 0f;
    }

    private void CheckShotDirection()
    {
        // The returned vector is used as a direction target; a zero result falls back to the
        // craft's facing.
        targetDirection = EnemyController.Instance.NearestEnemyPosition();
        if (targetDirection == Vector2.zero)
        {
            targetDirection = headDirection;
        }

        // The aim turns smoothly toward the target, taking roughly rotateTime seconds of logic
        // time.
        shotDirection = Vector2.SmoothDamp(shotDirection, targetDirection, ref rotateVelocity, rotateTime);
    }

    /// <summary>
    /// 继续游戏
    /// </summary>
    public void ContinueGame()
    {
        isDead = false;
        // Two seconds of invulnerability after reviving; ShowDead hid the sprite, so it is shown
        // again here.
        godTime = 2f;
        sr.enabled = true;
    }

    /// <summary>
    /// 死亡
    /// </summary>
    public void Dead()
    {
        // Ignored while invulnerable, already dead or still entering. Otherwise it reports a loss,
        // and GameController decides between a continue and the final game over.
        if (godTime > 0 || isDead || !isReady)
            return;

        isDead = true;

        GameController.Instance.GameOver(false);
    }

    /// <summary>
    /// 展示死亡动画等
    /// </summary>
    public void ShowDead()
    {
        AudioController.instance.PlayBoom();

        sr.enabled = false;

        FXController.Instance.Show("PlayerDead", position);
    }

    /// <summary>
    /// 玩家是否死亡
    /// </summary>
    /// <returns></returns>
    public bool IsDead()
    {
        return isDead;
    }

    /// <summary>
    /// 伤害值
    /// </summary>
    /// <returns></returns>
    public float Damage()
    {
        float value = defaultShotDamage;
        // Damage is base + aircraftLevel × damageMultiply, plus rampageDamage and 0.15 from the
        // buffs, plus base × attack bonus, all times the global multiplier. For example, 1 + 3 × 1
        // + 1 × 0.5 gives 4.5 before the multiplier.
        value += GameController.Instance.aircraftLevel * damageMultiply;

        if (BuffController.Instance.HasBuff(BuffType.Buff_Rampage))
        {
            value += rampageDamage;
        }
        if (BuffController.Instance.HasBuff(BuffType.Buff_ShotPower)){
            value += 0.15f;
        }

        value += defaultShotDamage * BenefitFishSet.instance.GetFish(FishType.AddAtk).valueTotal;

        value *= FormulaVariable.instance.GetGlobalDamageMultiply;

        return value;
    }

    public void ShowRampage(bool isShow)
    {
        RampageObject.SetActive(isShow);
    }

    private void OnGUI()
    {
        // The debug readout of fire rate, damage and craft level appears only when the remote
        // debug setting is above 1.
        bool ShowDebug = RemoteSettingHandler.GetRemoteSettingINT("DEBUG_INFO", FormulaVariable.instance.DebugInfoType) > 1;
        if (ShowDebug)
        {
            GUIStyle gs = new GUIStyle();
            gs.fontSize = 40;
            GUI.Label(new Rect(Screen.width/10, 50, 300, 100), "攻速: "+ ShotSpeed(), gs);
            GUI.Label(new Rect(Screen.width/10, 50 + 30, 300, 100), "攻击力: " + Damage(), gs);
            GUI.Label(new Rect(Screen.width/10, 80 + 30, 300, 100), "潜艇等级: " + GameController.Instance.aircraftLevel , gs);
        }
    }
    #endregion
}
