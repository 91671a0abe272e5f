// Stand-in for Unity's UnityEngine.EventSystems BaseEventData, PointerEventData and RaycastResult.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    /// <summary>
    /// Unity's distance, depth, sorting and hit position fields are absent here.
    /// </summary>
    public struct RaycastResult
    {
        public GameObject gameObject;
        public BaseRaycaster module;
        public int index;

        public override string ToString()
        {
            return "Name: " + (gameObject != null ? gameObject.name : "null") + "\nmodule: " + module + "\nindex: " + index;
        }
    }
}
