/*
 * Fires a bullet along the object's up direction every shootSpeed seconds: Update counts the timer
 * down, and Shoot spawns the prefab half a unit ahead, rotated to match, under bulletParent,
 * tweens it 10 units over flyTime and destroys it when the tween completes.
 */
using DG.Tweening;
using UnityEngine;

public class Shooter : MonoBehaviour
{
    [SerializeField] private Sprite bulletSprite;
    [SerializeField] private GameObject bulletPrefab;
    [SerializeField] private float flyTime;
    [SerializeField] private float shootSpeed;
    [SerializeField] private Transform bulletParent;


    private float timer;

    void Start()
    {

    }

    void Update()
    {
        timer -= Time.deltaTime;
        // The timer starts at 0, so the first shot fires on the first frame.
        if (timer <= 0) {
            Shoot();
            timer = shootSpeed;
        }
    }

    private void Shoot()
    {
        float angle = Helper.AngleFromDirAnti(transform.up);
        var bullet = Instantiate(bulletPrefab, transform.position+transform.up*0.5f, Quaternion.AngleAxis(angle, Vector3.forward),bulletParent);
        bullet.transform.DOBlendableMoveBy(transform.up * 10, flyTime)
            .OnComplete(() =>
            {
                Destroy(bullet);
            });
    }
}
