// Stand-in for Unity's UnityEngine.SceneManagement (engine not available here): scenes are built from Resources/Scenes.json.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityStandIn;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }

        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        // The build settings' scene list: the scenes of Scenes.json in their order.
        private static string[] build => SceneBuilder.SceneNames();
        private static Scene active = new Scene { name = "", buildIndex = -1 };
        internal static readonly List<AsyncOperation> pending = new List<AsyncOperation>();

        public static Scene GetActiveScene() => active;

        // Loads at the end of the current frame, as Unity does.
        public static void LoadScene(string sceneName) => Queue(sceneName, true);

        public static void LoadScene(int sceneBuildIndex) => Queue(sceneBuildIndex >= 0 && sceneBuildIndex < build.Length ? build[sceneBuildIndex] : "#" + sceneBuildIndex, true);

        public static AsyncOperation LoadSceneAsync(string sceneName) => Queue(sceneName, false);

        private static AsyncOperation Queue(string sceneName, bool sync)
        {
            if (!SceneBuilder.HasScene(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var op = new AsyncOperation { scene = sceneName, sync = sync };
            pending.Add(op);
            return op;
        }

        // End of frame: a synchronous load happens now; an asynchronous one loads over two frames up to 0.9,
        // then waits for allowSceneActivation.
        internal static void Tick()
        {
            AsyncOperation op = pending.FirstOrDefault(o => o.sync) ?? pending.FirstOrDefault();
            if (op == null)
                return;
            if (!op.sync && op.progress < 0.9f)
            {
                op.progress = Math.Min(0.9f, op.progress + 0.45f);
                return;
            }
            if (!op.allowSceneActivation)
                return;
            pending.Remove(op);
            Load(op.scene);
            op.progress = 1f;
            op.isDone = true;
        }

        // Destroys everything of the last scene except DontDestroyOnLoad objects, then builds the new one.
        internal static void Load(string sceneName)
        {
            foreach (GameObject root in Player.Roots().Where(g => !g.keepOnLoad).ToList())
                Player.DestroyNow(root);
            active = new Scene { name = sceneName, buildIndex = Array.IndexOf(build, sceneName) };
            SceneBuilder.BuildScene(sceneName);
        }
    }
}
