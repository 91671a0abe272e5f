namespace MergeAirCraft
{
    /// <summary>
    /// Same static flags as the global Context; both names reach one storage.
    /// </summary>
    public class Context : global::Context
    {
    }
}
