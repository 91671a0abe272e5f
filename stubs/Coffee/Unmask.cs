// Stand-in for Coffee.UIExtensions.Unmask: a hole in a mask that fits itself onto a target RectTransform.
using UnityEngine;

namespace Coffee.UIExtensions
{
    public class Unmask : MonoBehaviour
    {
        [SerializeField] RectTransform m_FitTarget;

        // Setting a target fits onto it at once; it then follows the target every frame.
        public RectTransform fitTarget
        {
            get { return m_FitTarget; }
            set { m_FitTarget = value; FitTo(value); }
        }

        void LateUpdate()
        {
            FitTo(m_FitTarget);
        }

        void FitTo(RectTransform target)
        {
            if (target == null) return;
            var rt = GetComponent<RectTransform>();
            if (rt == null) return;
            rt.sizeDelta = target.sizeDelta;
            rt.position = target.position;
            rt.rotation = target.rotation;
        }
    }
}
