// Stand-in for Unity's UnityEngine.Debug: log lines go to standard output, one line per call; no drawing.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        private static void Write(string prefix, object message)
        {
            string text = message?.ToString() ?? "Null";
            Console.Out.WriteLine(prefix + text.Replace("\r", "").Replace("\n", " | "));
        }

        public static void Log(object message) => Write("", message);
        public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogErrorFormat(string format, params object[] args) => Write("Error: ", string.Format(format, args));

        // The start plays as a release player, not a development build.
        public static bool isDebugBuild => false;

        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}
