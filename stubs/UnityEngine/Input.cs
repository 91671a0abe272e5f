// Stand-in for Unity's UnityEngine.Input: one pointer (mouse button 0 / first finger) driven by the stand-in player.
namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        public static Vector3 mousePosition => UnityStandIn.Pointer.Position;

        public static bool GetMouseButtonDown(int button) => button == 0 && UnityStandIn.Pointer.Down;
        public static bool GetMouseButtonUp(int button) => button == 0 && UnityStandIn.Pointer.Up;

        public static int touchCount => UnityStandIn.Pointer.Down || UnityStandIn.Pointer.Held || UnityStandIn.Pointer.Up ? 1 : 0;

        public static Touch GetTouch(int index)
        {
            if (index != 0 || touchCount == 0)
                throw new System.ArgumentException("Index out of bounds.");
            var phase = UnityStandIn.Pointer.Down ? TouchPhase.Began : UnityStandIn.Pointer.Up ? TouchPhase.Ended : TouchPhase.Moved;
            return new Touch { position = mousePosition, phase = phase };
        }

        // There is no keyboard on the phone.
        public static bool GetKeyDown(KeyCode key) => false;
    }
}

namespace UnityStandIn
{
    using UnityEngine;

    // The pointer as the player sets it for each frame of a drag: over Target, pressed (Down), held (Held)
    // or released (Up) this frame. Its screen position is Target's position for UI (world == screen for a
    // Canvas), and a world object's position seen through the main camera, in pixels.
    public static class Pointer
    {
        public static GameObject Target;
        public static bool Down, Held, Up;
        private static Vector3 last;

        public static Vector3 Position
        {
            get
            {
                Camera camera = Camera.main;
                if (Target != null)
                    last = Target.GetComponentInParent<Canvas>() == null && camera != null
                        ? camera.ToScreen(Target.transform.position) : Target.transform.position;
                return last;
            }
        }
    }
}
