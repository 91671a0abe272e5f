/// <summary>
/// The red dots that RedPointManager drives.
/// </summary>
public enum RedPointType
{
    Shop,
    Dial,
    FishTab,
    SignIn,
    WeaponSlot1,
    WeaponSlot2,
    LevelRwd
}
