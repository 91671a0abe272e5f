using UnityEngine;

/// <summary>
/// 强化道具: drifts over the field bouncing off its edges; touching it gives the player its buff
/// for buffTime, left alone it disappears after lifeTime.
/// </summary>
public class PowerUp : MonoBehaviour
{
    public PowerUpType type;
    [Header("增益时间")]
    [SerializeField]
    private float buffTime = 10f;
    [Header("存在时间")]
    [SerializeField]
    private float lifeTime = 10f;
    [Header("移动速度")]
    [SerializeField]
    private float moveSpeed = 1f;
    [Header("拾取半径")]
    [SerializeField]
    private float pickRadius = 0.8f;

    private Vector2 position;
    private Vector2 direction;
    private float timer;
    private float spawnTime;

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="p">位置</param>
    /// <param name="t">出现时间, not collectable before it ends</param>
    public void Init(Vector2 p, float t)
    {
        position = p;
        spawnTime = t;
        timer = lifeTime;
        direction = Helper.DirFromAngle(Helper.RandomRange(0f, 360f));
        transform.position = new Vector3(p.x, p.y, 0);
    }

    /// <summary>
    /// 更新
    /// </summary>
    /// <returns>still in play (true) or done (false)</returns>
    public bool UpdatePowerUp(float _deltaTime)
    {
        timer -= _deltaTime;
        if (timer <= 0)
        {
            return false;
        }

        position += direction * moveSpeed * _deltaTime;
        Rect bounds = GameController.Instance.GameBounds;
        if (position.x < bounds.xMin || position.x > bounds.xMax)
        {
            direction.x = -direction.x;
        }
        if (position.y < bounds.yMax - bounds.height || position.y > bounds.yMax)
        {
            direction.y = -direction.y;
        }
        position = Helper.InToBox(position, bounds);
        transform.position = new Vector3(position.x, position.y, 0);

        if (spawnTime > 0)
        {
            spawnTime -= _deltaTime;
            return true;
        }

        if (!PlayerController.Instance.IsDead()
            && Vector2.Distance(position, PlayerController.Instance.position) <= pickRadius)
        {
            BuffController.Instance.AddBuff(GetBuffType(), buffTime);
            return false;
        }
        return true;
    }

    private BuffType GetBuffType()
    {
        switch (type)
        {
            case PowerUpType.Rampage:
                return BuffType.Buff_Rampage;
            case PowerUpType.ShotPower:
                return BuffType.Buff_ShotPower;
            default:
                return BuffType.Buff_CollectRange;
        }
    }
}
