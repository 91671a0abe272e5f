// Stand-in for Unity's UnityEngine.UI.CanvasScaler (keeps its width/height match; screen = world here, so it scales nothing).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        [SerializeField] private float m_MatchWidthOrHeight = 0f;

        public float matchWidthOrHeight { get { return m_MatchWidthOrHeight; } set { m_MatchWidthOrHeight = Mathf.Clamp01(value); } }
    }
}
