/// <summary>
/// Result of an ad: finished is true when it played to the end.
/// </summary>
public delegate void RewardVideoComplete(bool finished);
