// Stand-in for the Bugly crash-report agent: unhandled exceptions are printed instead of uploaded.
using System;
using UnityEngine;

public static class BuglyAgent
{
    static bool debugMode, handling;
    static string appId;

    public static void ConfigDebugMode(bool enable) { debugMode = enable; }

    public static void InitWithAppId(string id)
    {
        appId = id;
        if (debugMode)
            Debug.Log("[Bugly] init " + id);
    }

    public static void EnableExceptionHandler()
    {
        if (handling)
            return;
        handling = true;
        AppDomain.CurrentDomain.UnhandledException += (s, e) => Debug.LogError($"[Bugly] crash report ({appId}): {e.ExceptionObject}");
    }
}
