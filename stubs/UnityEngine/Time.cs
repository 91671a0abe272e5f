// Stand-in for Unity's UnityEngine.Time: the clock advances only when the stand-in player loop steps a frame.
namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
    }
}

namespace UnityStandIn
{
    // Called by the player loop once per frame with the unscaled frame time. Real time here is the sum of
    // unscaled frame times, so WaitForSecondsRealtime follows the loop like everything else.
    public static class Clock
    {
        public static float realtime { get; private set; }

        public static void Advance(float dt)
        {
            UnityEngine.Time.unscaledDeltaTime = dt;
            UnityEngine.Time.deltaTime = dt * UnityEngine.Time.timeScale;
            UnityEngine.Time.time += UnityEngine.Time.deltaTime;
            realtime += dt;
        }
    }
}
