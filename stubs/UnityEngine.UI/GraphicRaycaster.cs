// Stand-in for Unity's UnityEngine.UI.GraphicRaycaster (reports what the stand-in pointer points at on its canvas).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GraphicRaycaster : BaseRaycaster
    {
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            EventSystem.Hits(this, resultAppendList);
        }
    }
}
