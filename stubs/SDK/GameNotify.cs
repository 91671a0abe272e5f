// Stand-in for the local-notification SDK GameNotify (nothing to schedule on this machine).
using UnityEngine;

public static class GameNotify
{
    public static void Init() { Debug.Log("[GameNotify] init"); }
}
