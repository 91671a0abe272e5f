/*
 * Builds a formation of enemy units as an editable asset. Init clears enemyList and rebuilds it
 * from shape; each unit stores an offset from the kit's origin and a rotation, and Init also sets
 * boundsR, the formation's radius plus a 0.1 margin. Random and Torus read spawnCount and
 * spawnRadius, Triangle reads sizeX and spawnSpace, and Rectangle reads sizeX, sizeY and
 * spawnSpace. enemyList and boundsR are filled only by Init, so a kit must be initialised before
 * KitSpawner places it.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "EnmeyKit_1", menuName = "Kit/Create Enemy Kit")]
public class EnemysKit : ScriptableObject
{
    [Header("形状")]
    public EnemysShape shape;

    [Header("方向类型")]
    public DirectionType direction;

    [Range(0, 360)]
    [Header("旋转角度")]
    public float rotate;

    [Header("生成预设")]
    public string prefabStr;

    [Header("半径")]
    [Range(1, 999)]
    public float spawnRadius = 1;

    [Header("间隔")]
    [Range(0, 999)]
    public float spawnSpace = 1;

    [Header("长")]
    [Range(1, 999)]
    public int sizeX;
    [Header("宽")]
    [Range(1, 999)]
    public int sizeY;

    [Header("产生数量")]
    public int spawnCount;

    [Header("元素延迟出现间隔")]
    public float delayInterval;

    [Header("出现最小关卡")]
    [Min(1)]
    public int minLevel = 1;
    [Header("出现最大关卡")]
    public int maxLevel = 99999;

    /// <summary>
    /// KitSpawner insets its side spawn points by this radius, which keeps the formation clear of
    /// the bounds' edge.
    /// </summary>
    [HideInInspector]
    public float boundsR;

    [HideInInspector]
    public List<EnemyUnit> enemyList = new List<EnemyUnit>();

    public void Init()
    {
        // Clearing first lets Init run again without appending a second copy; a shape outside the
        // four cases below leaves the list empty and boundsR unchanged.
        enemyList.Clear();
        switch (shape)
        {
            case EnemysShape.Random:
                CreateRandom();
                break;

            case EnemysShape.Triangle:
                CreateTriangle();
                break;

            case EnemysShape.Torus:
                CreateTorus();
                break;

            case EnemysShape.Rectangle:
                CreateRectangle();
                break;
        }
    }

    private void CreateRandom()
    {
        for (int i = 0; i < spawnCount; i++)
        {
            Vector2 positon = Helper.InsideUnitCircle() * spawnRadius;
            float rotate = Helper.RandomRange(0f, 360f);
            rotate = 0;
            EnemyUnit unit = new EnemyUnit(positon, rotate);
            enemyList.Add(unit);
        }
        boundsR = spawnRadius + 0.1f;
    }

    private void CreateTriangle()
    {
        // Row height for equilateral spacing, sin 60° ≈ 0.866: with spawnSpace 1 and sizeX 3 the
        // rows hold 1, 2 and 3 units at y 0, -0.866 and -1.732, with the apex at the origin.
        float y = Mathf.Sin(Mathf.PI * 1f / 3f) * spawnSpace;
        for (int i = 1; i <= sizeX; i++)
        {
            for (int j = 0; j < i; j++)
            {
                Vector2 positon = new Vector2(-(i - 1) * spawnSpace / 2 + j * spawnSpace, -y * (i - 1));

                float rotate = 0;
                EnemyUnit unit = new EnemyUnit(positon, rotate);
                enemyList.Add(unit);
            }
        }
        // The bottom corners lie (sizeX - 1) * spawnSpace from the apex, the farthest units.
        boundsR = (sizeX - 1) * spawnSpace + 0.1f;
    }

    private void CreateRectangle()
    {
        // The grid's middle, so the units sit centred on the origin.
        Vector2 centerPos = new Vector2((sizeX - 1) * spawnSpace / 2f, (sizeY - 1) * spawnSpace / 2f);
        // Rows are the outer loop, so enemyList runs row by row from the lowest row, and
        // KitSpawner's per-index delay makes the units appear in that order.
        for (int i = 0; i < sizeY; i++)
        {
            for (int j = 0; j < sizeX; j++)
            {
                Vector2 positon = new Vector2(spawnSpace * j, spawnSpace * i) - centerPos;
                float rotate = 0;
                EnemyUnit unit = new EnemyUnit(positon, rotate);
                enemyList.Add(unit);
            }
        }
        // Half the diagonal in grid cells times the spacing, plus a margin; for 3 by 4 at spacing 1
        // that is 5 / 2 + 0.1 = 2.6.
        boundsR = spawnSpace * Mathf.Sqrt(sizeX * sizeX + sizeY * sizeY) / 2 + 0.1f;
    }

    private void CreateTorus()
    {
        for (int i = 0; i < spawnCount; i++)
        {
            // Even spacing round the ring, e.g. spawnCount 4 gives 0, 90, 180 and 270; with
            // spawnCount 0 neither the loop body nor this division runs.
            float angle = (360f / spawnCount) * i;

            Vector2 dir = Helper.DirFromAngle(angle);
            Vector2 positon = dir * spawnRadius;

            // Inner units take the angle of the reversed direction instead of their placement
            // angle.
            if (direction == DirectionType.Inner)
                angle = Helper.AngleFromDir(dir * -1f);

            EnemyUnit unit = new EnemyUnit(positon, angle);
            enemyList.Add(unit);

        }
        boundsR = spawnRadius + 0.1f;
    }
}
