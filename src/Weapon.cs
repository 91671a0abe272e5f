/*
 * Fires bullets from a point fixed relative to the player, on a regular interval, while the player
 * is alive. Init and every UpdateBehavior first move the weapon to the player's position plus
 * offset. The timer then counts down, and when it runs out it is reset and bulletCount bullets go
 * to BulletController along the player's shot direction. Calling Init first makes the first volley
 * wait a full interval.
 */
using UnityEngine;

/// <summary>
/// 武器: sits beside the player and fires its own bullets toward the player's aim, at a share of
/// the player's damage.
/// </summary>
public class Weapon : MonoBehaviour
{
    [Header("相对玩家位置")]
    [SerializeField]
    private Vector2 offset = new Vector2(-0.8f, 0);
    [Header("射击间隔")]
    [SerializeField]
    private float shootInterval = 0.5f;
    [Header("每次子弹数量")]
    [SerializeField]
    private int bulletCount = 1;
    [Header("散射角度")]
    [SerializeField]
    private float spreadAngle = 0f;
    [Header("伤害倍数")]
    [SerializeField]
    private float damageScale = 0.5f;
    [Header("命中减速时间")]
    [SerializeField]
    private float slowTime = 0f;
    [SerializeField]
    private Sprite bulletSprite;

    private float timer;

    public void Init()
    {
        timer = shootInterval;
        Follow();
    }

    /// <summary>
    /// 更新武器
    /// </summary>
    public void UpdateBehavior(float _deltaTime)
    {
        // Following comes before the death check, so the weapon keeps up with a dead player while
        // its timer stays paused.
        Follow();

        if (PlayerController.Instance.IsDead())
        {
            return;
        }

        timer -= _deltaTime;
        if (timer > 0)
        {
            return;
        }
        // Resets to a full interval and drops any overshoot from this frame.
        timer = shootInterval;

        Vector2 position = transform.position;
        float shotAngle = Helper.AngleFromDirAnti(PlayerController.Instance.shotDirection);
        for (int i = 0; i < bulletCount; i++)
        {
            // Spread evenly over spreadAngle, centred on the aim.
            float angle = shotAngle;
            if (bulletCount > 1)
            {
                // With 3 bullets and a spreadAngle of 30, the offsets are -15, 0 and 15.
                angle += -spreadAngle / 2f + spreadAngle * i / (bulletCount - 1);
            }
            BulletController.Instance.Fire(position, Helper.DirFromAngleAnti(angle), bulletSprite, damageScale, slowTime);
        }
    }

    private void Follow()
    {
        Vector2 position = PlayerController.Instance.position + offset;
        // z is forced to 0 whatever the offset or the player's depth.
        transform.position = new Vector3(position.x, position.y, 0);
    }
}
