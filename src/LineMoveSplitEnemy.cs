/*
 * Splits the straight-line enemy on death. Before the base death runs, it spawns splitCount
 * enemies from the splitEnemy pool name at its position, each facing a random angle.
 */
using UnityEngine;

/// <summary>
/// 直线移动分裂敌人
/// </summary>
public class LineMoveSplitEnemy : LineMoveEnemy
{
    [SerializeField]
    private string splitEnemy = "";
    [SerializeField]
    private int splitCount = 2;

    /// <summary>
    /// 死亡完成
    /// </summary>
    protected override void FinishDead()
    {
        Split();
        base.FinishDead();
    }

    private void Split()
    {
        // An empty name turns splitting off.
        if (splitEnemy.Equals(string.Empty))
        {
            return;
        }

        for (int i = 0; i < splitCount; i++)
        {
            float angle = KitSpawner.Instance.RandomFromTo(0, 360);
            GameObject go = EnemyController.Instance.AddEnemy(splitEnemy, position, Quaternion.AngleAxis(angle, Vector3.forward));

            go.transform.SetParent(EnemyController.Instance.transform);
            // Each child is registered with EnemyController and given a 0.05 second spawn time.
            go.GetComponent<Enemy>().Init(position, angle, 0.05f);
        }
    }
}
