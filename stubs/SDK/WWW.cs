// Stand-in for Unity's UnityEngine.WWW: there is no network here, so every request ends at once with an error.
namespace UnityEngine
{
    public class WWW
    {
        public WWW(string url) { error = "no network: " + url + " not reached"; }

        public bool isDone { get { return true; } }
        public string error { get; private set; }
        public string text { get { return ""; } }

        public void Dispose() { }
    }
}
