using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 子弹管理: moves the bullets in play and recycles the spent ones.
/// </summary>
public class BulletController : MonoBehaviour
{
    public static BulletController Instance;

    [HideInInspector]
    public List<Bullet> activeBullets = new List<Bullet>();

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// 发射一颗子弹 (weapons and wingmen)
    /// </summary>
    public void Fire(Vector2 _position, Vector2 _direction, Sprite _sprite, float _damageScale, float _slowTime)
    {
        float angle = Helper.AngleFromDirAnti(_direction);
        GameObject bullet = ObjectPoolMgr.Instance.Alloc("Bullet", new Vector3(_position.x, _position.y, 0), Quaternion.AngleAxis(angle, Vector3.forward), true, 3f);
        bullet.transform.SetParent(EnemyController.Instance.transform);
        Bullet bulletCtl = bullet.GetComponent<Bullet>();
        bulletCtl.Init(_position, _direction, _sprite, true, _damageScale, _slowTime);
        activeBullets.Add(bulletCtl);
    }

    /// <summary>
    /// 更新子弹
    /// </summary>
    public void UpdateBullets(float _deltaTime)
    {
        for (int i = activeBullets.Count - 1; i >= 0; i--)
        {
            Bullet bullet = activeBullets[i];
            // A bullet the pool already took back (its 3 s life ran out) is only dropped.
            if (bullet == null || !bullet.gameObject.activeSelf)
            {
                activeBullets.RemoveAt(i);
                continue;
            }

            if (!bullet.UpdateBullet(_deltaTime))
            {
                activeBullets.RemoveAt(i);
                ObjectPoolMgr.Instance.Recycle(bullet.gameObject);
            }
        }
    }
}
