/*
 * Adds spikes to the random mover. Entering Idle plays the shoot animation once, then shows the
 * stab object and loops the second idle animation; the first Roaming frame hides them again.
 * isStabing makes each switch happen once per phase, and Init retracts the spikes for reuse.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// 海胆敌人
/// </summary>
public class SeaUrchinEnemy : RandomMoveEnemy
{
    public GameObject stab;

    private bool isStabing;

    public override void Init(Vector2 p, float r, float t)
    {
        base.Init(p, r, t);
        UnStab();
    }

    protected override void Idle(float _deltaTime)
    {
        if (!isStabing)
        {
            Stab();
        }
        base.Idle(_deltaTime);
    }

    protected override void Roaming(float _deltaTime)
    {
        if (isStabing)
        {
            UnStab();
        }
        base.Roaming(_deltaTime);
    }

    /// <summary>
    /// 伸刺
    /// </summary>
    private void Stab()
    {
        isStabing = true;
        // The spikes appear only when the shoot animation completes, not when it starts.
        skeletonAnimater.Play("animate_shoot", false, delegate
        {
            stab.SetActive(true);
            skeletonAnimater.Play("animate_idle_2", true);
        });
    }

    /// <summary>
    /// 收刺
    /// </summary>
    private void UnStab()
    {
        isStabing = false;
        stab.SetActive(false);
    }
}
