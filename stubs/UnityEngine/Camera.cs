// Stand-in for Unity's UnityEngine.Camera and RectTransformUtility: UI world space equals screen space here; the
// camera maps sprites (world objects) orthographically.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        // The first camera in the loaded scenes.
        public static Camera main => FindObjectOfType<Camera>();

        public float aspect => (float)Screen.width / Screen.height;

        // Orthographic: the screen height spans 2 * orthographicSize world units, centred on the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float k = Screen.height / (2f * orthographicSize);
            Vector3 c = transform.position;
            return new Vector3((position.x - Screen.width / 2f) / k + c.x, (position.y - Screen.height / 2f) / k + c.y, position.z + c.z);
        }

        // Where a world point (a sprite, not a UI element) appears on the screen, in pixels.
        internal Vector3 ToScreen(Vector3 world)
        {
            float k = Screen.height / (2f * orthographicSize);
            Vector3 c = transform.position;
            return new Vector3((world.x - c.x) * k + Screen.width / 2f, (world.y - c.y) * k + Screen.height / 2f, world.z - c.z);
        }

        // A ray from the camera's plane straight into the scene through the screen point.
        public Ray ScreenPointToRay(Vector3 position) =>
            new Ray(new Vector3(position.x, position.y, transform.position.z), Vector3.forward);
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => worldPoint;

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }
}
