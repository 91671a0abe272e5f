using UnityEngine;

/// <summary>
/// 能量道具: scatters from the killed enemy, flies to the player once in collect range and fills
/// the rampage power; left uncollected it fades after its life time.
/// </summary>
public class Power : MonoBehaviour
{
    [Header("能量值")]
    [SerializeField]
    private float amount = 1f;
    [Header("存在时间")]
    [SerializeField]
    private float lifeTime = 8f;
    [Header("散开时间")]
    [SerializeField]
    protected float scatterTime = 0.3f;
    [Header("散开速度")]
    [SerializeField]
    protected float scatterSpeed = 3f;
    [Header("飞行加速度")]
    [SerializeField]
    protected float flyAcceleration = 40f;

    protected Vector2 position;
    protected Vector2 direction;
    private float timer;
    private float flySpeed;
    private bool isFlying;

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="p">位置</param>
    /// <param name="dir">散开方向</param>
    public void Init(Vector2 p, Vector2 dir)
    {
        position = p;
        direction = dir;
        timer = 0;
        flySpeed = 0;
        isFlying = false;
        transform.position = new Vector3(p.x, p.y, 0);
    }

    /// <summary>
    /// 更新
    /// </summary>
    /// <returns>still in play (true) or done (false)</returns>
    public bool UpdatePower(float _deltaTime)
    {
        timer += _deltaTime;

        if (!isFlying)
        {
            if (timer < scatterTime)
            {
                // Slows down to a stop at the end of the scatter.
                position += direction * scatterSpeed * (1 - timer / scatterTime) * _deltaTime;
            }
            else if (CanCollect())
            {
                isFlying = true;
            }
            else if (lifeTime > 0 && timer >= lifeTime)
            {
                return false;
            }
        }

        if (isFlying)
        {
            Vector2 target = Target();
            flySpeed += flyAcceleration * _deltaTime;
            float step = flySpeed * _deltaTime;
            Vector2 offset = target - position;
            if (offset.sqrMagnitude <= step * step)
            {
                OnCollected();
                return false;
            }
            position += offset.normalized * step;
        }

        transform.position = new Vector3(position.x, position.y, 0);
        return true;
    }

    protected virtual bool CanCollect()
    {
        return !PlayerController.Instance.IsDead()
            && Vector2.Distance(position, PlayerController.Instance.position) <= PlayerController.Instance.CollectDistance();
    }

    protected virtual Vector2 Target()
    {
        return PlayerController.Instance.position;
    }

    protected virtual void OnCollected()
    {
        PlayerController.Instance.AddPower(amount);
    }
}
