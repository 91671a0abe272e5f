using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 敌人管理: creates enemies from the pool, drives their state machines from the game loop and
/// recycles the finished ones. Its transform is the parent of the battle objects.
/// </summary>
public class EnemyController : MonoBehaviour
{
    public static EnemyController Instance;

    [HideInInspector]
    public List<Enemy> activeEnemies = new List<Enemy>();

    private bool inBoss;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// 创建敌人; the caller places it and runs Init
    /// </summary>
    public GameObject AddEnemy(string _name, Vector3 _position, Quaternion _rotation)
    {
        GameObject go = ObjectPoolMgr.Instance.Alloc(_name, _position, _rotation);
        activeEnemies.Add(go.GetComponent<Enemy>());
        return go;
    }

    /// <summary>
    /// 更新敌人
    /// </summary>
    /// <param name="_deltaTime"></param>
    public void UpdateEnemies(float _deltaTime)
    {
        // Backwards, so enemies added during the update (splits, shots) wait for the next frame.
        for (int i = activeEnemies.Count - 1; i >= 0; i--)
        {
            Enemy enemy = activeEnemies[i];
            if (enemy.UpdateEnemy(_deltaTime))
            {
                activeEnemies.RemoveAt(i);
                ObjectPoolMgr.Instance.Recycle(enemy.gameObject);
            }
            else if (enemy.IsNotDead())
            {
                KeepInBounds(enemy);
            }
        }
    }

    /// <summary>
    /// The walls around the field are solid: an enemy's body stays inside GameBounds. Touching a
    /// wall turns it through the contact message (Enemy.OnCollisionEnter2D).
    /// </summary>
    private void KeepInBounds(Enemy _enemy)
    {
        Rect bounds = GameController.Instance.GameBounds;
        float r = _enemy.Radius;
        _enemy.position = Helper.InToBox(_enemy.position, new Rect(bounds.xMin + r, bounds.yMin + r, bounds.width - r * 2, bounds.height - r * 2));
    }

    /// <summary>
    /// 同一阵列中附近的敌人
    /// </summary>
    public void GetNeighbors(ref List<Enemy> _neighbors, int _boidIndex, Vector2 _position, float _range)
    {
        float sqrRange = _range * _range;
        for (int i = 0; i < activeEnemies.Count; i++)
        {
            Enemy enemy = activeEnemies[i];
            if (enemy.BoidIndex != _boidIndex || !enemy.IsAlive() || enemy.position == _position)
            {
                continue;
            }

            if ((enemy.position - _position).sqrMagnitude <= sqrRange)
            {
                _neighbors.Add(enemy);
            }
        }
    }

    /// <summary>
    /// Direction from the player to the nearest live enemy on the field, zero when there is none.
    /// </summary>
    public Vector2 NearestEnemyPosition()
    {
        Vector2 player = PlayerController.Instance.position;
        Rect bounds = GameController.Instance.GameBounds;
        Enemy nearest = null;
        float nearestDistance = float.MaxValue;

        for (int i = 0; i < activeEnemies.Count; i++)
        {
            Enemy enemy = activeEnemies[i];
            if (!enemy.IsAlive() || !bounds.Contains(enemy.position))
            {
                continue;
            }

            float distance = (enemy.position - player).sqrMagnitude;
            if (distance < nearestDistance)
            {
                nearestDistance = distance;
                nearest = enemy;
            }
        }

        if (nearest == null)
        {
            return Vector2.zero;
        }
        return (nearest.position - player).normalized;
    }

    /// <summary>
    /// 推开范围内的敌人; each is pushed (at 20 units per second) out to the edge of the range.
    /// </summary>
    public void PushEnemys(float _range, Vector2 _position)
    {
        for (int i = 0; i < activeEnemies.Count; i++)
        {
            Enemy enemy = activeEnemies[i];
            if (enemy.FixedPosition)
            {
                continue;
            }

            float distance = Vector2.Distance(enemy.position, _position);
            if (distance < _range)
            {
                enemy.OnPush((_range - distance) / 20f);
            }
        }
    }

    /// <summary>
    /// 减慢所有敌人动画
    /// </summary>
    public void SlowDownAnimation()
    {
        for (int i = 0; i < activeEnemies.Count; i++)
        {
            activeEnemies[i].SlowDownAnimation();
        }
    }

    /// <summary>
    /// 范围伤害
    /// </summary>
    public void DamageRangeEnemys(float _range, Vector2 _position, float _damage)
    {
        // Damage can kill and split enemies, so the list is copied first.
        List<Enemy> enemies = new List<Enemy>(activeEnemies);
        for (int i = 0; i < enemies.Count; i++)
        {
            Enemy enemy = enemies[i];
            if (enemy.IsAlive() && Vector2.Distance(enemy.position, _position) <= _range + enemy.Radius)
            {
                enemy.Damage(_damage);
            }
        }
    }

    /// <summary>
    /// 存活的BOSS数量
    /// </summary>
    public int BossCount()
    {
        int count = 0;
        for (int i = 0; i < activeEnemies.Count; i++)
        {
            if (activeEnemies[i].IsBoss && activeEnemies[i].IsNotDead())
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Health left of the living bosses, 0 to 1.
    /// </summary>
    public float GetBossHealth()
    {
        float health = 0;
        float healthMax = 0;
        for (int i = 0; i < activeEnemies.Count; i++)
        {
            Enemy enemy = activeEnemies[i];
            if (enemy.IsBoss && enemy.IsNotDead())
            {
                health += enemy.currentHealth > 0 ? enemy.currentHealth : 0;
                healthMax += enemy.healthMax;
            }
        }
        return healthMax > 0 ? health / healthMax : 0;
    }

    /// <summary>
    /// BOSS出现/死亡. When the last boss is gone, the enemies it left behind die with it.
    /// </summary>
    public void IntoBoss(bool _isIn)
    {
        if (inBoss == _isIn)
        {
            return;
        }
        inBoss = _isIn;

        GameUI.Instance.ShowBOSSHealth(_isIn);
        if (!_isIn)
        {
            GameUI.Instance.ShowBossBreak();
            for (int i = 0; i < activeEnemies.Count; i++)
            {
                if (activeEnemies[i].IsNotDead())
                {
                    activeEnemies[i].Deadimmediately();
                }
            }
        }
    }
}
