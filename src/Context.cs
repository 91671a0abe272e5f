/// <summary>
/// Holds static flags and the current challenge level, shared across game code.
/// </summary>
public class Context
{
    public static bool RecentlyLoseGame = false;

    public static bool RecentlyUsePartner = false;

    public static bool showGetNewCraftState = false;

    public static int curPlayingChallengeLevel = 0;
}
