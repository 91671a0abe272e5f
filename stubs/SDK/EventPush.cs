// Stand-in for the game's analytics push SDK EventPush (events are printed, nothing is sent).
using UnityEngine;

public static class EventPush
{
    public static void PushEvent(string name) { Debug.Log("[EventPush] " + name); }

    public static void PushEventWithLabel(string name, string label) { Debug.Log($"[EventPush] {name} ({label})"); }

    public static void PushEventAdjust(string token) { Debug.Log("[EventPush] adjust " + token); }
}
