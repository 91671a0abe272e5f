using UnityEngine;

/// <summary>
/// 子弹: flies along its direction and hits the first live enemy it touches.
/// </summary>
public class Bullet : MonoBehaviour
{
    [Header("速度")]
    [SerializeField]
    private float speed = 20f;
    [Header("半径")]
    [SerializeField]
    private float radius = 0.15f;

    private Vector2 position;
    private Vector2 direction;
    private float damage;
    private float slowTime;
    private SpriteRenderer sr;

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="p">位置</param>
    /// <param name="dir">方向</param>
    /// <param name="sprite">子弹图片</param>
    /// <param name="faceDirection">是否朝向飞行方向</param>
    /// <param name="damageScale">玩家伤害倍数</param>
    /// <param name="slowTime">命中减速时间</param>
    public void Init(Vector2 p, Vector2 dir, Sprite sprite, bool faceDirection, float damageScale = 1f, float slowTime = 0f)
    {
        if (sr == null)
        {
            sr = GetComponent<SpriteRenderer>();
        }
        if (sr != null && sprite != null)
        {
            sr.sprite = sprite;
        }

        position = p;
        direction = dir.normalized;
        // The damage is taken when fired, so a buff that ends later still counts for this bullet.
        damage = PlayerController.Instance.Damage() * damageScale;
        this.slowTime = slowTime;

        transform.position = new Vector3(p.x, p.y, 0);
        transform.rotation = faceDirection ? Quaternion.AngleAxis(Helper.AngleFromDirAnti(direction), Vector3.forward) : Quaternion.identity;
    }

    /// <summary>
    /// 更新子弹
    /// </summary>
    /// <returns>still flying (true) or spent (false)</returns>
    public bool UpdateBullet(float _deltaTime)
    {
        position += direction * speed * _deltaTime;
        transform.position = new Vector3(position.x, position.y, 0);

        if (!GameController.Instance.GameBounds.Contains(position))
        {
            return false;
        }

        var enemies = EnemyController.Instance.activeEnemies;
        for (int i = 0; i < enemies.Count; i++)
        {
            Enemy enemy = enemies[i];
            if (!enemy.IsAlive())
            {
                continue;
            }

            float range = enemy.Radius + radius;
            if ((enemy.position - position).sqrMagnitude <= range * range)
            {
                enemy.Damage(damage);
                if (slowTime > 0)
                {
                    enemy.OnSlow(slowTime);
                }
                return false;
            }
        }
        return true;
    }
}
