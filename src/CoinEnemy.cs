using UnityEngine;

/// <summary>
/// 金币敌人
/// </summary>
public class CoinEnemy : RandomMoveEnemy
{
    [SerializeField]
    private float appearDuration = 20f;

    private int damagedTimes;
    private float timer;

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="p">位置</param>
    /// <param name="r">角度</param>
    /// <param name="t">诞生时间</param>
    public override void Init(Vector2 p, float r, float t)
    {
        base.Init(p, r, t);
        // Lifetime restarts on each Init so pooled instances get a full appearDuration.
        timer = 0;
    }

    /// <summary>
    /// 受到伤害
    /// </summary>
    /// <param name="amount"></param>
    public override void Damage(float amount)
    {
        // Takes no health damage; every third hit drops coins instead, so this enemy dies only by
        // timing out.
        base.Damage(0);
        damagedTimes++;
        if (damagedTimes == 3)
        {
            damagedTimes = 0;
            DropCoin(CoinDropCount);
        }
    }

    /// <summary>
    /// 更新静止
    /// </summary>
    /// <param name="_deltaTime"></param>
    protected override void Idle(float _deltaTime)
    {
        base.Idle(_deltaTime);

        timer += _deltaTime;
        if (timer >= appearDuration)
        {
            // On timeout while idle it drops 15 extra coins before dying; timing out while roaming
            // does not.
            DropCoin(15);
            Die(true);
        }
    }

    /// <summary>
    /// 更新移动
    /// </summary>
    /// <param name="_deltaTime"></param>
    protected override void Roaming(float _deltaTime)
    {
        base.Roaming(_deltaTime);

        timer += _deltaTime;
        if (timer >= appearDuration)
        {
            Die(true);
        }
    }
}
