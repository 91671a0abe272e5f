using I2.Loc;
using UnityEngine;

/// <summary>
/// Something a level unlocks, as the reward screens show it.
/// </summary>
public interface IRewardInfo
{
    Sprite GetIcon();

    Sprite GetIconBg();

    LocalizedString ShowName();

    string GetDesc();
}
