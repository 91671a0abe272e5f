/// <summary>
/// Where a purchase was made: the shop places the aircraft at once, quick-buy drops a package.
/// </summary>
public enum PurchaseFrom
{
    StoreUI,
    MainUI
}
