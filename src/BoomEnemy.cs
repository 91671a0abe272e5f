/*
 * Makes an enemy explode as its death finishes. It shows the blast at its position and deals
 * healthMax times damageMultiplier to every enemy within boomRange, so 100 health at 1.5 deals
 * 150, before the base death runs.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// 死亡(近身自爆)敌人
/// </summary>
public class BoomEnemy : RandomMoveEnemy
{
    [Header("爆炸伤害系数")]
    [SerializeField]
    private float damageMultiplier = 1f;
    [Header("爆炸范围")]
    [SerializeField]
    private float boomRange = 2f;

    /// <summary>
    /// 完全死亡..
    /// </summary>
    protected override void FinishDead()
    {
        Boom();
        base.FinishDead();
    }

    /// <summary>
    /// 爆炸
    /// </summary>
    private void Boom()
    {
        EffectController.Instance.ShowEffect("BoomEffect", position, "animation_1", Quaternion.identity, 1f);
        EnemyController.Instance.DamageRangeEnemys(boomRange, position, healthMax * damageMultiplier);
    }
}
