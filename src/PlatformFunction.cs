/// <summary>
/// Static entry points for platform services: vibration, leaderboard login, score submission and
/// display, cloud key-value save and read, local and remote notifications, and review requests.
/// Every method here does nothing; ReadiCloud returns no data and HasNotificationByID returns
/// false, so callers can invoke them anywhere without effect.
/// </summary>
public class PlatformFunction
{
    public static void Vibrate(string msg)
    {
    }

    //登陆 gamecenter
    public static void GameCenterLogin()
    {
    }

    public static void SendScore(int score, string rankName)
    {
    }

    public static void ShowRank(string rankName)
    {
    }

    public static void SaveiCloud(string data, string key)
    {
    }

    public static string ReadiCloud(string key)
    {
        return "";
    }

    public static void SetLocalNotification(string notification_id, string title, string body, string fireDate, int repeatUnit)
    {
    }

    public static bool HasNotificationByID(string notificationId)
    {
        return false;
    }

    public static void CancelNotification(string notificationId)
    {
    }

    public static void CancelAllNotification()
    {
    }

    public static void RegisterRemoteNotification()
    {
    }

    public static void RequestReview()
    {
    }
}
