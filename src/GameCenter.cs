using UnityEngine;

/// <summary>
/// Leaderboards of the normal level reached and of the best challenge wave.
/// </summary>
public class GameCenter : Singleton<GameCenter>
{
    private const string LevelBoard = "leaderboard_level";
    private const string ChallengeBoard = "leaderboard_challenge";

    /// <summary>
    /// Signs the player in once at start; scores are only taken after that.
    /// </summary>
    public static void Init()
    {
        Social.localUser.Authenticate(success => Debug.Log("GameCenter sign-in: " + success));
    }

    public void ReportLevel(int _level)
    {
        Report(LevelBoard, _level);
    }

    public void ReportChallenge(int _wave)
    {
        Report(ChallengeBoard, _wave);
    }

    public void OpenLeaderboard()
    {
        Social.ShowLeaderboardUI();
    }

    private void Report(string _board, long _score)
    {
        Social.ReportScore(_score, _board, success => Debug.LogFormat("GameCenter report {0} {1}: {2}", _board, _score, success));
    }
}
