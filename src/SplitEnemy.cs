/*
 * On death, spawns splitCount enemies of type splitEnemy at this position with random angles,
 * before the base death handling runs; an empty splitEnemy spawns nothing.
 */
using UnityEngine;

public class SplitEnemy : FollowEnemy
{
    [SerializeField]
    private string splitEnemy = "";
    [SerializeField]
    private float splitRange = 0.1f;
    [SerializeField]
    private int splitCount = 2;

    protected override void FinishDead()
    {
        Split();
        base.FinishDead();
    }

    void Split()
    {
        if (splitEnemy.Equals(string.Empty))
        {
            return;
        }
        for (int i = 0; i < splitCount; ++i)
        {
            float angle = KitSpawner.Instance.RandomFromTo(0, 360);
            var obj = EnemyController.Instance.AddEnemy(splitEnemy, position, Quaternion.AngleAxis(angle, Vector3.forward));
            obj.transform.SetParent(EnemyController.Instance.transform);
            // splitRange is passed as Init's third argument, the same slot ShootEnemy fills with
            // its shooting distance.
            obj.GetComponent<Enemy>().Init(position, angle, splitRange);
        }
    }
}
