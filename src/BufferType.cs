/// <summary>
/// Earnings buffers: Accelerate and DoubleTimes run for a time, Persistent holds for good.
/// </summary>
public enum BufferType
{
    Accelerate,
    Persistent,
    DoubleTimes
}
