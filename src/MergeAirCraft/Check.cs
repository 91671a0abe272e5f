namespace MergeAirCraft
{
    /// <summary>
    /// Returns {dragged slot, target slot} for GridManager to merge or swap.
    /// </summary>
    public delegate int[] Check();
}
