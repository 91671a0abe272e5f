using UnityEngine;

/// <summary>
/// 僚机: follows the player with a delay at its side and fires toward the player's aim.
/// </summary>
public class WingMan : MonoBehaviour
{
    [Header("相对玩家位置")]
    [SerializeField]
    private Vector2 offset = new Vector2(1.2f, -0.5f);
    [Header("跟随延迟")]
    [SerializeField]
    private float followTime = 0.2f;
    [Header("射击间隔")]
    [SerializeField]
    private float shootInterval = 0.3f;
    [Header("伤害倍数")]
    [SerializeField]
    private float damageScale = 0.5f;
    [SerializeField]
    private Sprite bulletSprite;

    private Vector2 position;
    private float timer;

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="_id">僚机id</param>
    public void Init(int _id)
    {
        position = PlayerController.Instance.position + offset;
        timer = shootInterval;
        transform.position = new Vector3(position.x, position.y, 0);
    }

    /// <summary>
    /// 更新僚机
    /// </summary>
    public void UpdateBehavior(float _deltaTime)
    {
        Vector2 target = PlayerController.Instance.position + offset;
        // Closes a share of the gap each step, so it trails the player by about followTime.
        position += (target - position) * Mathf.Clamp(_deltaTime / followTime, 0, 1);
        transform.position = new Vector3(position.x, position.y, 0);

        if (PlayerController.Instance.IsDead())
        {
            return;
        }

        timer -= _deltaTime;
        if (timer > 0)
        {
            return;
        }
        timer = shootInterval;

        BulletController.Instance.Fire(position, PlayerController.Instance.shotDirection, bulletSprite, damageScale, 0);
    }
}
