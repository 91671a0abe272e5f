/// <summary>
/// 阵列难度 (GameController steps it up with the level)
/// </summary>
public enum ObsKitDifficulty
{
    Difficulty_0 = 0,
    Difficulty_1 = 1,
    Difficulty_2 = 2,
    Difficulty_3 = 3,
    Difficulty_4 = 4,
    Difficulty_5 = 5,
    Difficulty_6 = 6,
    Difficulty_7 = 7,
    Difficulty_8 = 8,
    Difficulty_9 = 9
}

/// <summary>
/// 刷怪状态
/// </summary>
public enum SpawnState
{
    Spawn_None,
    Spawn_NormalKit,
    Spawn_Delay,
    Spawn_BigWave,
    Spawn_Boss,
    Spawn_BossKit,
    Spawn_Done
}

/// <summary>
/// 刷怪位置
/// </summary>
public enum SpawnType
{
    Center,
    Around,
    Fill,
    BossKit,
    Boss,
    Up_Down,
    Left_Right,
    Player
}

/// <summary>
/// 敌人状态
/// </summary>
public enum EnemyState
{
    Spawning,
    Idle,
    Roaming,
    Chasing,
    Pushing,
    Dying,
    BaseDying,
    DeadFinish
}

/// <summary>
/// 发射方式
/// </summary>
public enum Shoot_Type
{
    None,
    Once,
    OnceAround
}

/// <summary>
/// 阵列形状
/// </summary>
public enum EnemysShape
{
    Random,
    Triangle,
    Torus,
    Rectangle
}

/// <summary>
/// 阵列朝向
/// </summary>
public enum DirectionType
{
    Outer,
    Inner
}

/// <summary>
/// 鱼的移动方式
/// </summary>
public enum Move_Type
{
    Line,
    LineStop,
    Rotate,
    RotateSlow
}

/// <summary>
/// 鱼的移动状态
/// </summary>
public enum Move_States
{
    Stay,
    Move
}

/// <summary>
/// 增益类型
/// </summary>
public enum BuffType
{
    Buff_CollectRange,
    Buff_Rampage,
    Buff_ShotPower
}

/// <summary>
/// 强化道具类型, each gives the buff of the same name
/// </summary>
public enum PowerUpType
{
    CollectRange,
    Rampage,
    ShotPower
}
