// Stand-in for Unity's UnityEngine.UI.Selectable (target image; interactable, also switched off by parent CanvasGroups).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;

        private Graphic m_TargetGraphic;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

        // The target graphic; when none was set, the Graphic on the same object (as Unity's Reset picks it).
        public Image image
        {
            get { return (m_TargetGraphic != null ? m_TargetGraphic : m_TargetGraphic = GetComponent<Graphic>()) as Image; }
            set { m_TargetGraphic = value; }
        }

        public virtual bool IsInteractable()
        {
            if (!m_Interactable)
                return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.interactable)
                    return false;
            }
            return true;
        }
    }
}
