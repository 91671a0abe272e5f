// Stand-in for Unity's UnityEngine.Canvas (sorting kept; nothing is drawn).
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
    }
}
