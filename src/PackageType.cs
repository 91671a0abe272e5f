/// <summary>
/// Reward of the online air-drop: reward aircraft or the earnings buffer.
/// </summary>
public enum PackageType
{
    Crafts,
    IncreaseEarn
}
