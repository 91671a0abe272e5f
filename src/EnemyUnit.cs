/*
 * Plain value pairing a 2D position with a rotation value.
 */
using UnityEngine;
public struct EnemyUnit
{
    public Vector2 positon;
    public float rotate;
    public EnemyUnit(Vector2 p, float r)
    {
        this.positon = p;
        this.rotate = r;
    }
}
