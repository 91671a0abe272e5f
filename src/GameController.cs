/*
 * Runs one level. SetGame reads the saved level and aircraft, picks a spawn difficulty, colors the
 * background, sets up the player and the spawner, and may start a tutorial. Each frame, Update
 * eases a slow-motion factor toward 1 while the player is touching and toward 0.1 otherwise, then
 * drives the subsystems through UpdateLogic with that scaled step. After the game ends, bullets,
 * effects and power pickups keep updating while the player, enemies, spawner and buffs stop. A win
 * or a player death leads to GameOver, whose coroutine shows either the result screen or, on the
 * first death only, a continue offer that ContinueGame answers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 控制游戏逻辑
/// </summary>
public class GameController : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; a later instance leaves it unchanged.
    /// </summary>
    public static GameController Instance;

    public SpriteRenderer bg;

    [Header("关卡")]
    [Min(1)]
    public int level = 1; // 关卡
    [Header("玩家等级")]
    [Min(1)]
    public int playerLevel = 1; // 玩家等级
    [Header("载具等级")]
    [Min(1)]
    public int aircraftLevel = 1; //载具等级

    /// <summary>
    /// Play area in world units, spanning x from -4.5 to 4.5 and y from -8.5 to 8.5;
    /// PlayerController clamps the player position into it.
    /// </summary>
    public Rect GameBounds = new Rect(-4.5f, -8.5f, 9, 17);

    public GameUI gameUI;

    /// <summary>
    /// Once true, UpdateLogic skips the gameplay updates until ContinueGame clears it.
    /// </summary>
    private bool gameOver = false;

    private float levelPorgress = 0f;

    private int levelArrayCount = 10;

    /// <summary>
    /// Allows one continue per game: the first loss offers it and sets this flag, and a second loss
    /// ends the game.
    /// </summary>
    private bool isContinued = false;

    /// <summary>
    /// Velocity state that Mathf.SmoothDamp carries between frames for slowValue.
    /// </summary>
    private float slowSpeed;

    /// <summary>
    /// Logic speed factor: 1 at full speed, eased toward 0.1 while the player is not in control.
    /// </summary>
    private float slowValue = 1f;

    private float healthMultiplier;

    private ObsKitDifficulty currentDifficulty;

    /// <summary>
    /// Invoked only when the level is won, to mark the tutorial started in SetGame as finished.
    /// </summary>
    private System.Action OnPassCurLv;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start()
    {
        SetGame();
    }

    /// <summary>
    /// 设置关卡进度
    /// </summary>
    /// <param name="progress"></param>
    public void SetProgress(float progress)
    {
        levelPorgress = progress;
        gameUI.UpdateProgress(levelPorgress);
    }

    #region gameLogic

    /// <summary>
    /// 启动关卡
    /// </summary>
    public void SetGame()
    {
        if (GameDontDestroy.instance.CurrentMode == GameMode.Normal)
        {
            bg.color = new Color(0, 0.52f, 1);
        }
        else if (GameDontDestroy.instance.CurrentMode == GameMode.Challenge)
        {
            bg.color = new Color(37 / 255f, 212 / 255f, 212 / 255f);
        }
        isContinued = false;
        level = SaveData.PlayerData.CurPlayingLevel;
        playerLevel = SaveData.PlayerData.CurPlayerMaxLevel;
        aircraftLevel = SaveData.PlayerData.CurUsingAirCraftIndex + 1;

        // Every fifth level (5, 10, 15…) overrides the mode color.
        if (level % 5 == 0)
        {
            bg.color = new Color(224 / 255f, 75 / 255f, 121 / 255f);
        }

        // Levels 1 to 10 raise difficulty every two levels: levels 1-2 give 0, 3-4 give 1, and so
        // on up to 9-10 giving 4. Later levels raise it every ten levels starting from 5: level 11
        // gives 5, 21 gives 6 and 51 gives 9, and the result is capped at 9.
        if (level <= 10)
        {
            int difficulty = ((level - 1 )/ 2) >= 10 ? 9 : ((level - 1) / 2);
            currentDifficulty = (ObsKitDifficulty)difficulty;
        }
        else
        {
            int difficulty = ((((level - 1) / 10) + 4)>= 10 ? 9 : ((level - 1) / 10) + 4);
            currentDifficulty = ((ObsKitDifficulty)difficulty);
        }

        healthMultiplier = FormulaVariable.instance.GetHealthMultiplier(level);

        //逻辑初始化
        PlayerController.Instance.SetGame(aircraftLevel);
        KitSpawner.Instance.SetGame(currentDifficulty,level);

        // Level 1 shows the first-game tutorial only until it has been passed. Level 3 scatters 65
        // power pickups around (0, -2), each offset by Helper.InsideUnitCircle() scaled by 4, and
        // shows the power tutorial.
        if (level == 1 && !Tutorials.IsPassed(Tutorials.tutorial_firstgame))
        {
            Tutorials.Instance.Show(Tutorials.tutorial_firstgame);
            OnPassCurLv = () =>
            {
                Tutorials.Instance.Finish(Tutorials.tutorial_firstgame);
            };
        }
        else if(level == 3)
        {
            for (int i = 0; i < 65; i++)
            {
                PowerController.Instance.AddPower(Vector2.down * 2 + Helper.InsideUnitCircle() * 4);
            }
            Tutorials.Instance.Show(Tutorials.tutorial_power);
            OnPassCurLv = () =>
            {
                Tutorials.Instance.Finish(Tutorials.tutorial_power);
            };
        }

        // UI初始化
        gameUI.Init();
    }


    /// <summary>
    /// The slow-motion factor uses two smoothing times: 0.2 s to return to full speed and 0.1 s to
    /// drop to 0.1.
    /// </summary>
    void Update()
    {
        if (PlayerController.Instance.IsInControl())
        {
            slowValue = Mathf.SmoothDamp(slowValue, 1, ref slowSpeed, 0.2f);
        }
        else
        {
            slowValue = Mathf.SmoothDamp(slowValue, 0.1f, ref slowSpeed, 0.1f);
        }
        // Maps slowValue onto the pause display: 1 gives 1, 0.6 gives 0.5, 0.2 gives 0, and the
        // 0.1 floor gives -0.125.
        GameUI.Instance.ShowPauseUI((slowValue - 0.2f) / 0.8f, PlayerController.Instance.IsInControl());

        // Logic advances by a fixed 0.016 s per frame scaled by slowValue rather than by measured
        // frame time, so at 0.1 each frame steps 0.0016 s.
        UpdateLogic(0.016f * slowValue);
    }

    /// <summary>
    /// 逻辑更新
    /// </summary>
    /// <param name="_deltaTime"></param>
    public void UpdateLogic(float _deltaTime)
    {
        // 新手时不执行
        if (!Tutorials.tutorial.Equals(string.Empty))
            return;

        // 子弹更新
        BulletController.Instance.UpdateBullets(_deltaTime);
        // 爆炸动画更新
        EffectController.Instance.UpdateEffects(_deltaTime);
        // 特效更新
        FXController.Instance.UpdateEffects(_deltaTime);
        //道具更新
        PowerController.Instance.UpdatePowers(_deltaTime);


        // 游戏未结束
        if (gameOver)
            return;

        // Everything from here down is gameplay and stops while gameOver is set. The whole tick,
        // including the updates above, is skipped while Tutorials.tutorial holds a name.
        BuffController.Instance.UpdateBuff(_deltaTime);

        // 玩家更新
        PlayerController.Instance.UpdatePlayer(_deltaTime);
        // 敌人更新
        EnemyController.Instance.UpdateEnemies(_deltaTime);
        // 生成阵列
        KitSpawner.Instance.UpdateSpawn(_deltaTime);
        //强化道具更新
        PowerUpController.Instance.UpdatePowerUps(_deltaTime);

        //UI系统
        gameUI.UpdatePowerProgress(PlayerController.Instance.PowerProgress());



        CheckGameOver();
        // Development-build shortcut: pressing E forces an immediate win with full progress.
        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.E))
        {
            SetProgress(1);
            GameOver(true);
            if (GameDontDestroy.instance.CurrentMode == GameMode.Challenge)
            {
                SaveData.PlayerData.CurSpecialLevel++;
            }
        }
    }
    /// <summary>
    /// 检查游戏是否结束
    /// </summary>
    private void CheckGameOver()
    {
        //敌机为0， generateFinish == true,游戏结束
        if (KitSpawner.Instance.IsSpawnDone() && EnemyController.Instance.activeEnemies.Count == 0)
        {
            SetProgress(1);
            GameOver(true);

            // Challenge progress advances by one on each win, both here and on the key shortcut
            // below (development builds only). Game over sets gameOver before the next frame, so
            // this runs once per win.
            if (GameDontDestroy.instance.CurrentMode == GameMode.Challenge)
            {
                SaveData.PlayerData.CurSpecialLevel++;
            }
        }
    }
    /// <summary>
    /// 取得敌机血量倍率
    /// </summary>
    /// <returns></returns>
    public float GetEnemyHealthMultiplier()
    {
        return healthMultiplier;
    }

    /// <summary>
    /// Enemy health from a coefficient and a flat term. Challenge mode scales by the saved max
    /// player level and the challenge multiplier, and ignores level and healthMultiplier. Normal
    /// mode gives ((level × coefficient) + n) × healthMultiplier; for example, level 4, coefficient
    /// 2, n 3 and multiplier 1.5 give 16.5.
    /// </summary>
    public float ExcuteHealth(float coefficient, float n)
    {
        if (GameDontDestroy.instance.CurrentMode == GameMode.Challenge)
        {
            return SaveData.PlayerData.CurPlayerMaxLevel * coefficient * FormulaVariable.instance.EnemyChallengeHealthMultiplier + n;
        }
        else
            return ((level * coefficient) + n) * healthMultiplier;
    }

    /// <summary>
    /// 游戏结束
    /// </summary>
    /// <param name="success"></param>
    public void GameOver(bool success)
    {
        // Setting gameOver first halts gameplay updates from the next tick while the coroutine
        // plays out.
        gameOver = true;
        EnemyController.Instance.SlowDownAnimation();
        StartCoroutine(ExcuteGameOver(success));
    }

    /// <summary>
    /// 游戏结束逻辑
    /// </summary>
    /// <param name="success"></param>
    /// <returns></returns>
    IEnumerator ExcuteGameOver(bool success)
    {
        // Slows Unity time for the end sequence. The waits use real time, so the 0.7 scale does
        // not stretch them, and the scale goes back to 1 once any branch finishes.
        Time.timeScale = 0.7f;

        if (success)
        {
            SaveData.StopDirectlyLoadLv1();

            if (GameDontDestroy.instance.CurrentMode == GameMode.Normal)
            {
                // A normal-mode win advances the saved random seed by one.
                SaveData.CurrentRandomSeed++;
            }

            // A normal level whose spawner LevelType is 1 waits 3.5 s before the result screen;
            // every other win waits 1.5 s.
            if (GameDontDestroy.instance.CurrentMode == GameMode.Normal && KitSpawner.Instance.LevelType == 1)
            {
                yield return new WaitForSecondsRealtime(3.5f);
            }
            else
            {
                yield return new WaitForSecondsRealtime(1.5f);
            }
            gameUI.ShowGameOver(success);
            OnPassCurLv?.Invoke();
        }
        else if (!isContinued)
        {
            yield return new WaitForSecondsRealtime(1.5f);
            // First loss: offer a continue instead of ending, and mark it as used so a later loss
            // takes the final branch.
            gameUI.ShowContinue();
            isContinued = true;
        }
        else
        {
            // Second loss: play the death effect, then show the losing result.
            PlayerController.Instance.ShowDead();
            yield return new WaitForSecondsRealtime(1f);
            gameUI.ShowGameOver(success);
        }
        Time.timeScale = 1f;
    }

    public bool Continued()
    {
        return isContinued;
    }

    /// <summary>
    /// 继续游戏
    /// </summary>
    public void ContinueGame()
    {
        // Resumes gameplay updates, pushes enemies using 6 and the player position, and revives
        // the player with its invulnerability window.
        isContinued = true;
        gameOver = false;
        AudioController.instance.PlayRevive();
        AudioController.instance.PlayPush();


        EnemyController.Instance.PushEnemys(6, PlayerController.Instance.position);

        PlayerController.Instance.ContinueGame();
    }
    #endregion
}
