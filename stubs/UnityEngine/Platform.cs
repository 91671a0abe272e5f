// Stand-in for Unity's platform classes: Screen, Application, KeyCode, GUI/GUILayout, AndroidJavaClass (engine not available here).
using System;

namespace UnityEngine
{
    // A portrait phone screen; world coordinates equal screen pixels here.
    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Application
    {
        // The game assembly's version (set in the project file).
        public static string version
        {
            get
            {
                Version v = typeof(Application).Assembly.GetName().Version;
                return v == null ? "" : v.ToString(3);
            }
        }

        // There is no browser here: the address is printed.
        public static void OpenURL(string url) => Console.Out.WriteLine("OpenURL: " + url);
    }

    // Keys of a keyboard; the phone has none, so no key is ever pressed.
    public enum KeyCode
    {
        E = 101, G = 103, K = 107, R = 114
    }

    // Immediate-mode GUI: nothing is drawn here.
    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style) { }
    }

    public class GUIStyle
    {
        public int fontSize;
    }

    // Immediate-mode layout GUI: nothing is drawn, so no field is edited and no button is clicked.
    public static class GUILayout
    {
        public static string TextField(string text, params GUILayoutOption[] options) => text;
        public static bool Button(string text, params GUILayoutOption[] options) => false;
        public static GUILayoutOption Width(float width) => new GUILayoutOption();
        public static GUILayoutOption Height(float height) => new GUILayoutOption();
    }

    public sealed class GUILayoutOption
    {
    }

    // Java bridge: there is no Android runtime, so calls do nothing and return default values.
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }

        public T GetStatic<T>(string fieldName) => default;

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
