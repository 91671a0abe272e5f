/*
 * Groups five public methods, Attack, Merge, Pass, AirDrop and Random, each returning without
 * doing anything.
 */
using UnityEngine;

public class HongBaoSystem
{
    public void Attack()
    {

    }

    public void Merge()
    {

    }

    public void Pass()
    {

    }

    public void AirDrop()
    {

    }

    public void Random()
    {

    }
}
