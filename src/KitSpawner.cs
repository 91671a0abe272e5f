/*
 * Runs enemy spawning for one level as a state machine. SetGame resets timers, classifies the
 * level, seeds spawnRandom and enters Spawn_None; after that UpdateSpawn is called each frame and
 * dispatches to the Normal or Challenge update by game mode. Each spawn picks a kit and a point.
 * Spawn places the kit's units, skips those outside GameBounds, raises the pending counter for its
 * category and starts PreSpawn, which waits, shows a warning and, in the warning's callback,
 * creates the enemy and lowers the counter. Timers and state changes wait on those counters, and
 * in several states on the active enemy count, so the end of a wave waits for its warnings to
 * finish.
 */
using Doozy.Engine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KitSpawner : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; any later KitSpawner leaves it pointing at the first.
    /// </summary>
    public static KitSpawner Instance;
    /// <summary>
    /// Per-level reduction read by GetSpawnBuffer; in Normal mode every interval is shortened by
    /// ((level - 1) % 10) times this value.
    /// </summary>
    [SerializeField]
    [Header("每关刷怪递减时间")]
    private float spawnIntervalBuffer;
    /// <summary>
    /// In Normal mode, centre kits spawn only when this is set, and that is the only place Normal
    /// mode advances currentPatch, so the patch count is reached only while it is true.
    /// </summary>
    public bool center;
    [SerializeField]
    [Header("中心刷怪间隔")]
    private float spawnInterval = 5f;
    [SerializeField]
    [Header("四周刷怪间隔")]
    private float aroundSpawnInterval = 5f;
    [SerializeField]
    [Header("填充刷怪间隔")]
    private float fillSpawnInterval = 5f;
    [SerializeField]
    [Header("BOSS刷怪间隔")]
    private float bossKitSpawnInterval = 3f;

    /// <summary>
    /// Indices of the six side points used by SpawnAroundKits: 0 to 2 on the left edge and 3 to 5
    /// on the right, from the top downward.
    /// </summary>
    private int[] points = { 0, 1, 2, 3, 4, 5 }; //上中下 左中右
    /// <summary>
    /// SpawUpDownKits maps these to top-left, top-right and top-centre.
    /// </summary>
    private int[] specialPoints_UpDown = { 0, 1, 2 };
    /// <summary>
    /// SpawLeftRightKits maps these to the left edge at 10%, 40% and 70% below the top, and to the
    /// right edge at the same heights.
    /// </summary>
    private int[] specialPoints_LeftRight = { 0, 1, 2, 3, 4, 5 }; //上中下 左中右
    /// <summary>
    /// Number of patches for the current round: centre spawns in Normal mode, or kits of the
    /// current wave in Challenge mode; Spawn_NormalKit keeps spawning while currentPatch is below
    /// it.
    /// </summary>
    private int patchCount = 30;
    /// <summary>
    /// Challenge wave counter; SetNextWave raises it on every call, so once a wave is loaded this
    /// is one past that wave's index.
    /// </summary>
    private int waveIndex;

    /// <summary>
    /// Units of each category that Spawn has scheduled but whose warning callback has not yet
    /// created the enemy.
    /// </summary>
    private int centerCount;
    private int aroundCount;
    private int fillCount;

    private int inBossCount;
    private int BossCount;

    /// <summary>
    /// Seeded from save data, so every draw through it repeats for the same seed; calls through
    /// Helper.RandomRange do not draw from it.
    /// </summary>
    private System.Random spawnRandom;
    private ObsKitDifficulty currentDifficulty;
    /// <summary>
    /// Index into KitController.Instance.specialLevels for Challenge mode.
    /// </summary>
    private int selectedLevel = 0;

    private SpawnState currentState = SpawnState.Spawn_None;
    private SpecialLevelWave specialWaveData;

    private void Awake()
    {
        if (Instance == null)
            Instance = this;
    }

    /// <summary>
    /// Must run before UpdateSpawn for each level; it resets the timers and patch counters and
    /// finally re-enters Spawn_None, which restarts the ready countdown even when the state already
    /// is Spawn_None.
    /// </summary>
    public void SetGame(ObsKitDifficulty difficulty, int level)
    {
        levelNum = level;

        // Staggered start values, though in Normal mode all categories fire together on the first
        // Spawn_NormalKit frame if no enemy is active.
        timer = 1;
        aroundTimer = 2;
        bossKitsTimer = 3;
        fillTimer = 3;
        waveIndex = 0;
        currentPatch = 0;
        currentDifficulty = difficulty;
        patchCount = FormulaVariable.instance.GetWaveAmountFromLevel(level);
        // Level 10 gives LevelType 1 with no patches, so Spawn_NormalKit ends at once and the boss
        // follows; level 8 gives LevelType 2; level 7 gives 0.
        if (level % 5 == 0)
        {
            LevelType = 1; //boss level
            patchCount = 0;
        }
        else if(level%5 == 3)
        {
            LevelType = 2; //big wave level
        }
        else
        {
            LevelType = 0;
        }

        Debug.LogFormat(" RandomSeed:{0}", SaveData.CurrentRandomSeed);
        spawnRandom = new System.Random(SaveData.CurrentRandomSeed);

        if (GameDontDestroy.instance.CurrentMode == GameMode.Challenge)
        {
            LevelType = 0;

            // Challenge reseeds before ReSelectEnmeies so the enemy selection draws from the
            // special-level seed. It sets selectedLevel before Spawn_None is entered, because
            // entering that state calls SetNextWave.
            spawnRandom = new System.Random(SaveData.CurrentSpecialLevelRandomSeed);
            selectedLevel = GameDontDestroy.instance.SpecialLevelsIndex[SaveData.PlayerData.CurSpecialLevel];
        }
        else if (GameDontDestroy.instance.CurrentMode == GameMode.Normal)
        {

        }

        // This gets spawnRandom before any spawn does, so its draws come first in the seeded
        // sequence.
        KitController.Instance.ReSelectEnmeies(level, spawnRandom);

        ChangeState(SpawnState.Spawn_None);
    }

    public int LevelType;

    public void UpdateSpawn(float _deltaTime)
    {
        float deltaTime = _deltaTime;
        if (GameDontDestroy.instance.CurrentMode == GameMode.Normal)
        {
            UpdateNormal(deltaTime);

        }
        else if (GameDontDestroy.instance.CurrentMode == GameMode.Challenge)
        {
            UpdateChallenge(deltaTime);
        }
    }

    /// <summary>
    /// Cycles through Spawn_None, Spawn_NormalKit and Spawn_Delay once per wave; a wave ends only
    /// when all its kits are issued, nothing is pending and no enemy is active.
    /// </summary>
    private void UpdateChallenge(float time)
    {
        switch (currentState)
        {
            case SpawnState.Spawn_None:
                readyTimer -= time;
                if (readyTimer <= 0)
                {
                    this.ChangeState(SpawnState.Spawn_NormalKit);
                }
                break;

            case SpawnState.Spawn_NormalKit:
                if (currentPatch < patchCount)
                    this.SpawnSpecial(time);
                else
                {
                    if (EnemyController.Instance.activeEnemies.Count == 0
                                        && centerCount == 0
                                        && aroundCount == 0
                                        && fillCount == 0)
                    {
                        this.ChangeState(SpawnState.Spawn_Delay);
                    }
                }
                break;

            case SpawnState.Spawn_Delay:
                nextDelayTimer -= time;

                if (nextDelayTimer <= 0)
                {
                    // waveIndex is already one past the next wave, because entering Spawn_Delay
                    // ran SetNextWave. With 3 waves it reads 2 and 3 before waves 1 and 2, then 4
                    // after wave 2 when nothing was loaded, which ends the level.
                    if (waveIndex <= KitController.Instance.specialLevels[selectedLevel].levelWaves.Count)
                    {
                        this.ChangeState(SpawnState.Spawn_NormalKit);
                    }
                    else
                    {
                        this.ChangeState(SpawnState.Spawn_Done);
                    }
                }

                break;

            case SpawnState.Spawn_BigWave:
 
                break;

            case SpawnState.Spawn_Boss:

                break;

            case SpawnState.Spawn_BossKit:

                break;

            case SpawnState.Spawn_Done:
                break;
        }
    }

    /// <summary>
    /// LevelType 0 ends as soon as the last patch has no pending warnings, without waiting for
    /// active enemies; types 1 and 2 wait for an empty field, pass through Spawn_Delay and then
    /// spawn a boss or a big wave.
    /// </summary>
    private void UpdateNormal(float time)
    {
        switch (currentState)
        {
            case SpawnState.Spawn_None:

                readyTimer -= time;
                if (readyTimer <= 0)
                {
                    this.ChangeState(SpawnState.Spawn_NormalKit);
                }

                break;

            case SpawnState.Spawn_NormalKit:

                if (currentPatch < patchCount)
                    this.SpawnNormal(time);
                else
                {
                    // This unbraced if governs the whole LevelType chain below it.
                    if (centerCount == 0 && aroundCount == 0 && fillCount == 0)

                        if (LevelType == 0)
                        {
                            this.ChangeState(SpawnState.Spawn_Done);
                        }
                        else if (LevelType == 1)
                        {
                            if (EnemyController.Instance.activeEnemies.Count == 0)
                            {
                                this.ChangeState(SpawnState.Spawn_Delay);
                            }
                        }
                        else if (LevelType == 2 )
                        {
                            if (EnemyController.Instance.activeEnemies.Count == 0)
                            {
                                this.ChangeState(SpawnState.Spawn_Delay);
                            }
                        }

                }

                break;

            case SpawnState.Spawn_Delay:

                nextDelayTimer -= time;

                if (nextDelayTimer <= 0)
                {
                    if (LevelType == 1)
                    {
                        this.ChangeState(SpawnState.Spawn_Boss);
                    }
                    else if (LevelType == 2)
                    {
                        this.ChangeState(SpawnState.Spawn_BigWave);
                    }
                }

                break;

            case SpawnState.Spawn_BigWave:
                // Entering Spawn_BigWave already spawned everything, so this only waits for those
                // warnings to finish.
                if (aroundCount == 0 && fillCount == 0 && centerCount == 0)
                {
                    this.ChangeState(SpawnState.Spawn_Done);
                }
                break;

            case SpawnState.Spawn_Boss:

                // BossCount counts boss units whose warning has not yet fired, so this waits until
                // every boss has been created.
                if (BossCount == 0)
                {
                    this.ChangeState(SpawnState.Spawn_BossKit);
                }
                break;

            case SpawnState.Spawn_BossKit:

                // Entering Spawn_BossKit only zeroed bossKitsTimer, so the next update ends
                // spawning.
                this.ChangeState(SpawnState.Spawn_Done);
                break;

            case SpawnState.Spawn_Done:

                break;
        }
    }

    /// <summary>
    /// Runs the leave and enter handlers before assigning currentState, so the handlers still see
    /// the old state; calling it with the current state re-runs that state's entry.
    /// </summary>
    private void ChangeState(SpawnState _state)
    {
        OnStateLeft(currentState);
        OnStateEntered(_state);
        currentState = _state;
    }

    private void OnStateLeft(SpawnState _state)
    {
        switch (_state)
        {
            case SpawnState.Spawn_None:

                break;

            case SpawnState.Spawn_NormalKit:

                break;

            case SpawnState.Spawn_Delay:
                break;

            case SpawnState.Spawn_BigWave:

                break;

            case SpawnState.Spawn_Boss:

                break;

            case SpawnState.Spawn_BossKit:

                break;

            case SpawnState.Spawn_Done:

                break;
        }
    }

    private void OnStateEntered(SpawnState _state)
    {
        switch (_state)
        {
            case SpawnState.Spawn_None:

                // Delay before the first spawn, counted down by Spawn_None's update.
                readyTimer = 2.5f;

                if (GameDontDestroy.instance.CurrentMode == GameMode.Normal)
                {

                }
                else if (GameDontDestroy.instance.CurrentMode == GameMode.Challenge)
                {
                    // Challenge loads its first wave here, since SetGame's ChangeState enters this
                    // state.
                    SetNextWave();
                }

                break;

            case SpawnState.Spawn_Delay:
                if (GameDontDestroy.instance.CurrentMode == GameMode.Normal)
                {
                    nextDelayTimer = 3;
                    // Normal mode reaches Spawn_Delay only for LevelType 1 and 2, so this warning
                    // comes before both bosses and big waves.
                    UIPopup.GetPopup("BossWarning").Show();
                }
                else if (GameDontDestroy.instance.CurrentMode == GameMode.Challenge)
                {
                    nextDelayTimer = 2.5f;
                    // Loads the next wave on entry, so its kits are ready when the delay runs out.
                    SetNextWave();
                }
                break;

            case SpawnState.Spawn_BigWave:
                SpawnBigWave();
                break;

            case SpawnState.Spawn_Boss:

                SpawnBoss();
                break;

            case SpawnState.Spawn_BossKit:
                bossKitsTimer = 0;
                break;
            case SpawnState.Spawn_NormalKit:

                break;

            case SpawnState.Spawn_Done:

                break;
        }
    }

    /// <summary>
    /// Loads the wave at waveIndex when one is left. It initialises each kit so its enemyList and
    /// boundsR exist, and gives all three intervals the wave's spawnInterval. It raises waveIndex
    /// even when no wave is left, which is how Spawn_Delay sees the end.
    /// </summary>
    void SetNextWave()
    {
        if (waveIndex < KitController.Instance.specialLevels[selectedLevel].levelWaves.Count)
        {
            UIPopup.GetPopup("NextWaveWarning").Show();

            specialWaveData = KitController.Instance.SelectWave(selectedLevel, waveIndex);
            var kits = specialWaveData.kitData;
            for (int i = 0; i < kits.Count; i++)
            {
                kits[i].Init();
            }

            spawnInterval = specialWaveData.spawnInterval;
            fillSpawnInterval = specialWaveData.spawnInterval;
            aroundSpawnInterval = specialWaveData.spawnInterval;

            currentPatch = 0;
            patchCount = specialWaveData.kitData.Count;

            // Shows the zero-based index of the loaded wave, before the increment below.
            GameUI.Instance.SetWave(waveIndex);
        }
        waveIndex++;
    }

    /// <summary>
    /// In Challenge mode this is one more than the last loaded wave's index; Normal mode leaves it
    /// at 0.
    /// </summary>
    public int CurrentWave()
    {
        return waveIndex;
    }

    /// <summary>
    /// Each category's timer counts down only while that category has nothing pending, and fires
    /// when it runs out or when no enemy is active. activeEnemies is read once, so on an empty
    /// field every category can fire in the same frame.
    /// </summary>
    private void SpawnNormal(float _deltaTime)
    {
        int activeEnemies = EnemyController.Instance.activeEnemies.Count;

        if (centerCount == 0)
        {
            timer -= _deltaTime;

            if (timer <= 0 || activeEnemies == 0)
            {
                if (center)
                {
                    // Raised before spawning so the progress that SpawnCenterKits reports reaches
                    // 1 on the last patch, e.g. 30 of 30.
                    currentPatch++;
                    SpawnCenterKits();
                }
            }
        }

        if (aroundCount == 0)
        {
            aroundTimer -= _deltaTime;

            if (aroundTimer <= 0 || activeEnemies == 0)
            {
                // Next's upper bound is exclusive, so this picks 1 to 3 side points.
                var count = spawnRandom.Next(1, 4);
                SpawnAroundKits(count);
            }
        }

        if (fillCount == 0)
        {
            fillTimer -= _deltaTime;

            if (fillTimer <= 0 || activeEnemies == 0)
            {
                // Draws 0 or 1, since the upper bound is exclusive.
                float y = spawnRandom.Next(0, 2);
                SpawnFillKits(y);
            }
        }
    }

    /// <summary>
    /// Issues the current wave's kits in kitData order, one kit per trigger, placed by the wave's
    /// spawnPosition. A trigger is the category's timer running out, or a completely empty field
    /// with no active enemy and nothing pending in any category. The caller keeps currentPatch
    /// below kitData.Count, which keeps these indexes valid. A spawnPosition outside the six cases
    /// never advances currentPatch, so that wave never ends.
    /// </summary>
    private void SpawnSpecial(float _deltaTime)
    {
        int activeEnemies = EnemyController.Instance.activeEnemies.Count;

        switch (specialWaveData.spawnPosition)
        {

            case SpawnType.Around:

                aroundTimer -= _deltaTime;
                if (aroundTimer <= 0 || (activeEnemies == 0 && aroundCount == 0 && fillCount == 0 && centerCount == 0))
                {
                    var count = spawnRandom.Next(1, 4);
                    // Places the same kit at four of the six side points.
                    SpawnAroundKits(4, specialWaveData.kitData[currentPatch]);
                    currentPatch += 1;
                }

                break;
            case SpawnType.Up_Down:

                aroundTimer -= _deltaTime;
                if (aroundTimer <= 0 || (activeEnemies == 0 && aroundCount == 0 && fillCount == 0 && centerCount == 0))
                {
                    // Places the kit at one of the three top points.
                    SpawUpDownKits(1, specialWaveData.kitData[currentPatch]);
                    currentPatch += 1;
                }

                break;

            case SpawnType.Left_Right:

                aroundTimer -= _deltaTime;
                if (aroundTimer <= 0 || (activeEnemies == 0 && aroundCount == 0 && fillCount == 0 && centerCount == 0))
                {
                    // Places the kit at two of the six side points, each copy facing 90 or 270.
                    SpawLeftRightKits(2, specialWaveData.kitData[currentPatch]);
                    currentPatch += 1;
                }
                break;

            case SpawnType.Center:

                timer -= _deltaTime;
                if (timer <= 0 || (activeEnemies == 0 && aroundCount == 0 && fillCount == 0 && centerCount == 0))
                {
                    SpawnCenterKits(specialWaveData.kitData[currentPatch]);
                    currentPatch += 1;
                }

                break;

            case SpawnType.Fill:
                fillTimer -= _deltaTime;
                if (fillTimer <= 0 || (activeEnemies == 0 && aroundCount == 0 && fillCount == 0 && centerCount == 0))
                {
                    SpawnFillKits(0, specialWaveData.kitData[currentPatch]);
                    SpawnFillKits(1, specialWaveData.kitData[currentPatch]);
                    currentPatch += 1;
                }

                break;

            case SpawnType.Player:
                fillTimer -= _deltaTime;
                if (fillTimer <= 0 || (activeEnemies == 0 && aroundCount == 0 && fillCount == 0 && centerCount == 0))
                {
                    // Centres the kit on the player; this type shares fillTimer with Fill.
                    SpawnPlayerPositionKits(specialWaveData.kitData[currentPatch]);
                    currentPatch += 1;
                }

                break;
        }
    }

    /// <summary>
    /// Uses a fixed 0.5 inset rather than the kit's boundsR, and when no kit is given it picks one
    /// per point, so the points can get different kits.
    /// </summary>
    private void SpawUpDownKits(int pointCount, EnemysKit _kit = null)
    {
        var possiblePoints = new ArrayList(specialPoints_UpDown);
        var selectedPoints = new ArrayList(pointCount);

        // Draws pointCount distinct points without replacement by removing each pick; pointCount
        // must not exceed the list size, or indexing the emptied list throws.
        for (int i = pointCount - 1; i >= 0; i--)
        {
            int random = spawnRandom.Next(0, possiblePoints.Count);
            selectedPoints.Add(possiblePoints[random]);
            possiblePoints.RemoveAt(random);
        }

        var bounds = GameController.Instance.GameBounds;

        float rotate = (Helper.RandomRange(0, 10) > 5 ? 0 : 1) * 180;
        rotate = 0;
        var space = 0.5f;
        for (int i = 0; i < selectedPoints.Count; i++)
        {
            EnemysKit kit = _kit;
            if (kit == null)
                kit = KitController.Instance.SelectAroundKitToSpawn(spawnRandom);

            var point = (int)selectedPoints[i];
            Vector2 position = Vector2.zero;
            if (point == 0)
            {
                position.x = bounds.xMin + space;
                position.y = bounds.yMax - space;
            }
            else if (point == 1)
            {
                position.x = bounds.xMax - space;
                position.y = bounds.yMax - space;
            }
            else if (point == 2)
            {
                position.x = bounds.xMax - bounds.width / 2f;
                position.y = bounds.yMax - space;
            }
            Spawn(position, rotate, kit, SpawnType.Around);
        }
        // The next trigger comes after the around interval minus the level buffer, kept between
        // 0.5 and 100 seconds; e.g. 5 - 0.4 gives 4.6.
        aroundTimer = Mathf.Clamp(aroundSpawnInterval - GetSpawnBuffer(), 0.5f, 100f);
    }

    private void SpawLeftRightKits(int pointCount, EnemysKit _kit = null)
    {
        var possiblePoints = new ArrayList(specialPoints_LeftRight);
        var selectedPoints = new ArrayList(pointCount);

        for (int i = pointCount - 1; i >= 0; i--)
        {
            int random = spawnRandom.Next(0, possiblePoints.Count);
            selectedPoints.Add(possiblePoints[random]);
            possiblePoints.RemoveAt(random);
        }

        var bounds = GameController.Instance.GameBounds;
        // Gives 90 or 270, chosen through Helper.RandomRange, so the seed does not fix it.
        var angle = (Helper.RandomRange(0, 10) > 5 ? 1 : 3) * 90f;

        var space = 0.5f;
        for (int i = 0; i < selectedPoints.Count; i++)
        {
            EnemysKit kit = _kit;
            if (kit == null)
                kit = KitController.Instance.SelectAroundKitToSpawn(spawnRandom);

            var point = (int)selectedPoints[i];

            Vector2 position = Vector2.zero;
            if (point == 0)
            {
                position.x = bounds.xMin + space;
                position.y = bounds.yMax - bounds.height * 0.1f - space;
            }
            else if (point == 1)
            {
                position.x = bounds.xMin + space;
                position.y = bounds.yMax - bounds.height * 0.4f - space;
            }
            else if (point == 2)
            {
                position.x = bounds.xMin + space;
                position.y = bounds.yMax - bounds.height * 0.7f - space;
            }
            else if (point == 3)
            {
                position.x = bounds.xMax - space;
                position.y = bounds.yMax - bounds.height * 0.1f - space;
            }
            else if (point == 4)
            {
                position.x = bounds.xMax - space;
                position.y = bounds.yMax - bounds.height * 0.4f - space;
            }
            else if (point == 5)
            {
                position.x = bounds.xMax - space;
                position.y = bounds.yMax - bounds.height * 0.7f - space;
            }
            Spawn(position, angle, kit, SpawnType.Around);
        }
        aroundTimer = Mathf.Clamp(aroundSpawnInterval - GetSpawnBuffer(), 0.5f, 100f);
    }

    /// <summary>
    /// Counted as Fill, so its warnings keep fillCount above zero.
    /// </summary>
    private void SpawnPlayerPositionKits(EnemysKit _kit = null)
    {
        var bounds = GameController.Instance.GameBounds;
        Vector2 position = PlayerController.Instance.position;
        // Next(0, 360) gives whole degrees from 0 to 359.
        var angle = (float)spawnRandom.Next(0, 360);

        EnemysKit kit = _kit;
        if (kit == null)
            kit = KitController.Instance.SelectFillKitToSpawn(spawnRandom);

        Spawn(position, angle, kit, SpawnType.Fill);
        fillTimer = Mathf.Clamp(fillSpawnInterval - GetSpawnBuffer(), 0.5f, 100f);
    }

    /// <summary>
    /// Unlike the other side spawners, this picks one kit for all points and insets each point by
    /// that kit's boundsR, leaving the formation's radius between the point and the edge.
    /// </summary>
    private void SpawnAroundKits(int pointCount, EnemysKit _kit = null)
    {
        var possiblePoints = new ArrayList(points);
        var selectedPoints = new ArrayList(pointCount);

        // Same draw without replacement as the other side spawners; pointCount above 6 would index
        // an emptied list.
        for (int i = pointCount - 1; i >= 0; i--)
        {
            int random = spawnRandom.Next(0, possiblePoints.Count);
            selectedPoints.Add(possiblePoints[random]);
            possiblePoints.RemoveAt(random);
        }

        var bounds = GameController.Instance.GameBounds;

        EnemysKit kit = _kit;
        if (kit == null)
            kit = KitController.Instance.SelectAroundKitToSpawn(spawnRandom);

        for (int i = 0; i < selectedPoints.Count; i++)
        {

            var point = (int)selectedPoints[i];
            Vector2 position = Vector2.zero;
            if (point == 0)
            {
                position.x = bounds.xMin + kit.boundsR;
                position.y = bounds.yMax - kit.boundsR;
            }
            else if (point == 1)
            {
                position.x = bounds.xMin + kit.boundsR;
                position.y = bounds.yMax - bounds.height * 0.3f - kit.boundsR;
            }
            else if (point == 2)
            {
                position.x = bounds.xMin + kit.boundsR;
                position.y = bounds.yMax - bounds.height * 0.6f - kit.boundsR;
            }
            else if (point == 3)
            {
                position.x = bounds.xMax - kit.boundsR;
                position.y = bounds.yMax - kit.boundsR;
            }
            else if (point == 4)
            {
                // E.g. yMax 5, height 10 and boundsR 1.1 put point 4 at x = xMax - 1.1 and y = 5 -
                // 3 - 1.1 = 0.9.
                position.x = bounds.xMax - kit.boundsR;
                position.y = bounds.yMax - bounds.height * 0.3f - kit.boundsR;
            }
            else if (point == 5)
            {
                position.x = bounds.xMax - kit.boundsR;
                position.y = bounds.yMax - bounds.height * 0.6f - kit.boundsR;
            }

            // Each copy is turned toward the player's current position.
            float rotate = Helper.AngleFromDir(PlayerController.Instance.position - position);

            Spawn(position, rotate, kit, SpawnType.Around);
        }
        aroundTimer = Mathf.Clamp(aroundSpawnInterval - GetSpawnBuffer(), 0.5f, 100f);
    }

    /// <summary>
    /// Places the kit at x 0 and the vertical middle of the bounds with a random whole-degree
    /// angle, and may add a coin kit at the same spot.
    /// </summary>
    private void SpawnCenterKits(EnemysKit _kit = null)
    {
        var bounds = GameController.Instance.GameBounds;
        Vector2 position = new Vector2(0, bounds.yMax - bounds.height * 0.5f);
        var angle = (float)spawnRandom.Next(0, 360);

        EnemysKit kit = _kit;
        if (kit == null)
            kit = KitController.Instance.SelectKitToSpawn(spawnRandom);

        Spawn(position, angle, kit, SpawnType.Center);
        // The coin roll uses Helper.RandomRange, not spawnRandom, and applies only past level 5 in
        // Normal mode.
        if (Helper.RandomRange(0f, 100f) < 1.5f
            && SaveData.PlayerData.CurPlayingLevel > 5
            && GameDontDestroy.instance.CurrentMode == GameMode.Normal)
        {
            angle = (float)spawnRandom.Next(0, 360);
            var coinKit = KitController.Instance.coinEnemyKit;
            Spawn(position, angle, coinKit, SpawnType.Center);
        }

        // The float cast makes 3 of 30 give 0.1 rather than integer 0.
        GameController.Instance.SetProgress((float)currentPatch / patchCount);

        timer = Mathf.Clamp(spawnInterval - GetSpawnBuffer(), 0.5f, 100f);
    }

    private void SpawnFillKits(float yOffset, EnemysKit _kit = null)
    {
        // An offset of 1 means no fill this time, until the timer runs out again; only offset 0
        // spawns, at 10% below the top.
        if (yOffset == 1)
        {
            fillTimer = Mathf.Clamp(fillSpawnInterval - GetSpawnBuffer(), 0.5f, 100f);
            return;
        }

        var bounds = GameController.Instance.GameBounds;
        // With yOffset 0, yMax 5 and height 10, this gives y = 5 - 1 = 4.
        Vector2 position = new Vector2(0, bounds.yMax - bounds.height * 0.1f - yOffset * 0.6f * bounds.height);
        var angle = (float)spawnRandom.Next(0, 360);

        EnemysKit kit = _kit;
        if (kit == null)
            kit = KitController.Instance.SelectFillKitToSpawn(spawnRandom);

        Spawn(position, angle, kit, SpawnType.Fill);
        fillTimer = Mathf.Clamp(fillSpawnInterval - GetSpawnBuffer(), 0.5f, 100f);
    }

    /// <summary>
    /// Places one boss kit at the fixed world point (0, 3); the kit index is the current level in
    /// Normal mode and waveIndex in Challenge. Its units count under BossCount, which Spawn_Boss
    /// waits on.
    /// </summary>
    private void SpawnBoss()
    {
        var position = new Vector2(0, 3);
        var angle = (float)spawnRandom.Next(0, 360);
        var index = GameController.Instance.level;
        if (GameDontDestroy.instance.CurrentMode == GameMode.Challenge)
        {
            index = waveIndex;
        }
        EnemysKit kit = KitController.Instance.SelectBossToSpawn(index, spawnRandom);

        Spawn(position, angle, kit, SpawnType.Boss);
    }

    /// <summary>
    /// Fires one round of side, centre and fill spawns at once; the order of these calls sets the
    /// order of their spawnRandom draws.
    /// </summary>
    private void SpawnBigWave()
    {

        SpawnAroundKits(4);
        SpawnCenterKits();
            float y = spawnRandom.Next(0, 2);
        SpawnFillKits(y);

    }

    private void SpawnBossKit()
    {
        var position = PlayerController.Instance.position + Helper.InsideUnitCircle() * 3f;
        var angle = (float)spawnRandom.Next(0, 360);

        EnemysKit kit = KitController.Instance.SelectBossKitToSpawn(spawnRandom);
        Spawn(position, angle, kit, SpawnType.BossKit);
        bossKitsTimer = 0;
    }

    int SpawnKitIndex = 0;
    /// <summary>
    /// Each call gets a new SpawnKitIndex, which becomes the BoidIndex of every enemy it creates,
    /// so the units of one placement share an index.
    /// </summary>
    private void Spawn(Vector2 position, float angle, EnemysKit kit, SpawnType _type)
    {
        SpawnKitIndex += 1;
        int count = kit.enemyList.Count;

        for (int i = 0; i < count; i++)
        {
            EnemyUnit unit = kit.enemyList[i];
            // Turns the unit's offset by angle about Vector3.back, the same turn
            // SpawnRequestedEnemy later applies with RotateAround, so the warning sits where the
            // enemy appears.
            var warningPos = Quaternion.AngleAxis(angle, Vector3.back) * new Vector3(unit.positon.x, unit.positon.y, 0);
            warningPos = warningPos + new Vector3(position.x, position.y, 0);

            // Units outside GameBounds are dropped entirely: no counter, no warning and no enemy.
            if (GameController.Instance.GameBounds.Contains(warningPos))
            {
                switch (_type)
                {
                    case SpawnType.Center:
                        // Counting here, before the coroutine waits, marks the category as pending
                        // at once, which pauses its timer and holds back state changes.
                        centerCount += 1;
                        break;

                    case SpawnType.Around:
                        aroundCount += 1;
                        break;

                    case SpawnType.Fill:
                        fillCount += 1;
                        break;

                    case SpawnType.BossKit:
                        inBossCount += 1;
                        break;

                    case SpawnType.Boss:
                        BossCount += 1;
                        break;
                }

                // The delay uses the unit's index in the whole list, so dropped units still leave
                // gaps; with delayInterval 0.2, unit 3 waits 0.6 seconds.
                StartCoroutine(PreSpawn(i * kit.delayInterval, warningPos, position, kit.prefabStr, unit, angle, _type, SpawnKitIndex));
            }
        }
    }

    /// <summary>
    /// Level 13 with a buffer of 0.2 gives (12 % 10) × 0.2 = 0.4; level 11 gives 0 again, so the
    /// reduction repeats every ten levels. Challenge mode has none.
    /// </summary>
    private float GetSpawnBuffer()
    {
        if (GameDontDestroy.instance.CurrentMode == GameMode.Challenge)
        {
            return 0;
        }

        var level = GameController.Instance.level - 1;
        return ((level % 10)) * spawnIntervalBuffer;
    }

    /// <summary>
    /// Waits the unit's delay, then takes a Warning from the pool at the turned position and
    /// parents it under EnemyController; boss and boss-kit units use their own animation names.
    /// </summary>
    private IEnumerator PreSpawn(float delayTime, Vector2 warningPosition, Vector2 position, string prefabStr, EnemyUnit unit, float angle, SpawnType _type, int _index)
    {
        yield return new WaitForSeconds(delayTime);

        var warning = ObjectPoolMgr.Instance.Alloc("Warning", warningPosition, Quaternion.identity);
        warning.transform.SetParent(EnemyController.Instance.transform);
        string _animName = "animation";

        if (_type == SpawnType.Boss)
        {
            _animName = "animation2";
        }
        else if (_type == SpawnType.BossKit)
        {
            _animName = "animation3";
        }

        // The enemy is created and the counter lowered only in this callback; if Warning never
        // invokes it, the counter stays above zero and the states waiting on it do not advance.
        warning.GetComponent<Warning>().Show(() =>
        {
            SpawnRequestedEnemy(prefabStr, unit, position, angle, _index);
            switch (_type)
            {
                case SpawnType.Center:
                    centerCount -= 1;
                    break;

                case SpawnType.Around:
                    aroundCount -= 1;
                    break;

                case SpawnType.Fill:
                    fillCount -= 1;
                    break;

                case SpawnType.BossKit:
                    inBossCount -= 1;
                    break;

                case SpawnType.Boss:
                    BossCount -= 1;
                    break;
            }
        }, _animName);
    }

    /// <summary>
    /// Creates the enemy at the unit's unturned spot with the unit's own rotation, then turns it
    /// about the kit origin by angle so its final position matches the warning, and passes that
    /// position and eulerAngle + angle to Init.
    /// </summary>
    private void SpawnRequestedEnemy(string prefabStr, EnemyUnit unit, Vector2 position, float angle, int _index)
    {
        Vector2 pos = unit.positon + position;
        float eulerAngle = unit.rotate;
        GameObject go = EnemyController.Instance.AddEnemy(prefabStr, new Vector3(pos.x, pos.y, 0), Quaternion.AngleAxis(eulerAngle, Vector3.forward));

        go.transform.SetParent(EnemyController.Instance.transform);
        go.transform.position = pos;
        Enemy enemy = go.GetComponent<Enemy>();
        enemy.BoidIndex = _index;

        go.transform.RotateAround(position, Vector3.back, angle);

        // Spawned enemies start with a spawn time of 0.
        var spawnTime = 0;
        enemy.Init((Vector2)go.transform.position, eulerAngle + angle, spawnTime);
    }

    private int levelNum;

    /// <summary>
    /// Countdown to the next centre kit.
    /// </summary>
    private float timer;

    /// <summary>
    /// Shared by around, up-down and left-right spawns.
    /// </summary>
    private float aroundTimer;

    /// <summary>
    /// Shared by fill and player-position spawns.
    /// </summary>
    private float fillTimer;

    private float readyTimer;

    /// <summary>
    /// Counts down Spawn_Delay: 3 seconds in Normal mode, 2.5 in Challenge.
    /// </summary>
    private float nextDelayTimer;

    private int currentPatch = 0;

    private float bossKitsTimer;

    /// <summary>
    /// Draws from the seeded spawnRandom with _to exclusive, so each outside call shifts every
    /// later spawn choice for the same seed.
    /// </summary>
    public float RandomFromTo(int _from, int _to)
    {
        return spawnRandom.Next(_from, _to);
    }

    /// <summary>
    /// True only in Spawn_Done; LevelType 0 reaches it without waiting for active enemies, so
    /// enemies can still be alive.
    /// </summary>
    public bool IsSpawnDone()
    {
        if (currentState == SpawnState.Spawn_Done)
        {
            return true;
        }

        return false;
    }
}
