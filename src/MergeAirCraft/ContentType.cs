namespace MergeAirCraft
{
    /// <summary>
    /// What a board slot holds. Saved as a number, so the order must not change.
    /// </summary>
    public enum ContentType
    {
        Empty = 0,
        AirCraft = 1,
        Package = 2,
        StorePackage = 3,
        ClickedPackage = 4,
        Hb = 5
    }
}
