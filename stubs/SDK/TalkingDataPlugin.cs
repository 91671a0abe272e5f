// Stand-in for the TalkingData analytics plugin (the session is printed, nothing is sent).
using UnityEngine;

public static class TalkingDataPlugin
{
    public static void SessionStarted(string appId, string channel)
    {
        Debug.Log($"[TalkingData] session started app={appId} channel={channel}");
    }
}
