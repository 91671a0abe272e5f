/// <summary>
/// How a shop item is paid: coins, gems or a reward video.
/// </summary>
public enum SellType
{
    Coin,
    GEM,
    AD
}
