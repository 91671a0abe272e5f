/*
 * Describes one challenge wave: KitSpawner issues kitData in order, one kit per trigger, places
 * the kits by spawnPosition and uses spawnInterval for its three timers.
 */
using Doozy.Engine.UI;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "SpecialLevelWave", menuName = "Kit/Create SpecialLevelWave Kit")]
public class SpecialLevelWave : ScriptableObject
{
    public List<EnemysKit> kitData = new List<EnemysKit>();

    public SpawnType spawnPosition = SpawnType.Around;

    [Header("生成间隔")]
    public float spawnInterval = 5;
}
