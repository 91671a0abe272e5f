/*
 * Makes an aiming enemy split into several smaller enemies when it dies. On death, before the base
 * death handling runs, it spawns splitCount enemies of the splitEnemy kind at its own position.
 * Each one faces a random angle from 0 to 360 and is initialised with splitRange. An empty
 * splitEnemy turns splitting off.
 */
using UnityEngine;

public class AimSplitEnemy : AimEnemy
{
    [SerializeField]
    private string splitEnemy = "";
    [SerializeField]
    private float splitRange = 0.1f;
    [SerializeField]
    private int splitCount = 2;
    protected override void FinishDead ()
    {
        Split ();
        // Split runs first, while position still holds the dying enemy's location.
        base.FinishDead ();
    }

    private void Split()
    {
        if (splitEnemy.Equals (string.Empty))
            return;
        for (int i = 0; i < splitCount; i++) 
        {
            float angle = KitSpawner.Instance.RandomFromTo(0, 360);
            GameObject enemyObject = EnemyController.Instance.AddEnemy (splitEnemy, position, Quaternion.AngleAxis(angle, Vector3.forward));
            enemyObject.transform.SetParent (EnemyController.Instance.transform);
            enemyObject.GetComponent<Enemy> ().Init (position, angle, splitRange);
        }
    }
}
