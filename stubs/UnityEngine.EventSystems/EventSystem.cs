// Stand-in for Unity's UnityEngine.EventSystems.EventSystem and input module (raycasts and handlers follow UnityStandIn.Pointer).
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityStandIn;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static EventSystem s_Current;

        // The enabled one in the scene, else a new one (as if the scene carried it).
        public static EventSystem current
        {
            get
            {
                // Unity's getter never searches or creates; it gives null when no EventSystem is
                // enabled.
                if (s_Current == null || !s_Current.enabled)
                    s_Current = FindObjectOfType<EventSystem>();
                if (s_Current == null)
                    s_Current = new GameObject("EventSystem").AddComponent<EventSystem>();
                return s_Current;
            }
            set { s_Current = value; }
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            // eventData is unused here; Unity raycasts at its position through every active
            // raycaster and sorts the hits.
            Hits(null, raycastResults);
        }

        // The pointed object first, then its active ancestors. Skipped: objects whose Graphic is off or
        // ignores raycasts, objects under a CanvasGroup that does not block raycasts, and objects of a canvas
        // whose GraphicRaycaster is off (or, for one raycaster, not that raycaster).
        internal static void Hits(GraphicRaycaster module, List<RaycastResult> results)
        {
            GameObject target = Pointer.Target;
            if (target == null || !target.activeInHierarchy)
                return;
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                GraphicRaycaster raycaster = RaycasterOf(t);
                // With no module given, an object under a canvas without a GraphicRaycaster, or
                // under no canvas, is still hit here; in Unity only a raycaster produces UI hits.
                if (module != null ? raycaster != module : raycaster != null && !raycaster.enabled)
                    continue;
                Graphic graphic = t.GetComponent<Graphic>();
                if (graphic != null && (!graphic.enabled || !graphic.raycastTarget) || !BlocksRaycasts(t))
                    continue;
                results.Add(new RaycastResult { gameObject = t.gameObject, module = raycaster, index = results.Count });
            }
        }

        private static GraphicRaycaster RaycasterOf(Transform t)
        {
            for (; t != null; t = t.parent)
                if (t.GetComponent<Canvas>() != null)
                    return t.GetComponent<GraphicRaycaster>();
            return null;
        }

        private static bool BlocksRaycasts(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.blocksRaycasts)
                    return false;
            }
            return true;
        }

        // Input module: the press, drag and release of the pointer, as Unity's StandaloneInputModule sends them.
        private static PointerEventData s_Data;
        private static GameObject s_Press, s_Drag;
        private static Vector2 s_PressPosition;
        private static bool s_Dragging, s_EligibleForClick;

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Register()
        {
            Player.FrameHooks.Add(Process);
        }

        /// <summary>
        /// Only press, drag and release run here; Unity's input module also sends pointer enter and
        /// exit, scroll and selection events.
        /// </summary>
        private static void Process(float dt)
        {
            if (Pointer.Down)
                Press();
            else if (s_Data != null && (Pointer.Held || Pointer.Up))
                Move();
            if (s_Data != null && Pointer.Up)
                Release();
        }

        private static GameObject Raycast()
        {
            var results = new List<RaycastResult>();
            Hits(null, results);
            s_Data.position = Input.mousePosition;
            s_Data.pointerCurrentRaycast = results.Count > 0 ? results[0] : new RaycastResult();
            return s_Data.pointerCurrentRaycast.gameObject;
        }

        private static void Press()
        {
            s_Data = new PointerEventData(s_Current);
            GameObject hit = Raycast();
            s_PressPosition = s_Data.position;
            s_Dragging = false;
            s_EligibleForClick = true;
            s_Press = Execute<IPointerDownHandler>(Handler<IPointerDownHandler>(hit), h => h.OnPointerDown(s_Data))
                ?? Handler<IPointerClickHandler>(hit);
            // Unity also sends OnInitializePotentialDrag to this drag target at press; no such
            // call is made here.
            s_Drag = Handler<IDragHandler>(hit);
        }

        private static void Move()
        {
            Raycast();
            if (s_Drag == null)
                return;
            // Any change of position starts the drag here; Unity waits until the pointer has moved
            // past EventSystem.pixelDragThreshold.
            if (!s_Dragging && s_Data.position != s_PressPosition)
            {
                Execute<IBeginDragHandler>(s_Drag, h => h.OnBeginDrag(s_Data));
                s_Dragging = true;
                if (s_Press != s_Drag)
                {
                    Execute<IPointerUpHandler>(s_Press, h => h.OnPointerUp(s_Data));
                    s_EligibleForClick = false;
                    s_Press = null;
                }
            }
            if (s_Dragging)
                Execute<IDragHandler>(s_Drag, h => h.OnDrag(s_Data));
        }

        private static void Release()
        {
            GameObject hit = s_Data.pointerCurrentRaycast.gameObject;
            Execute<IPointerUpHandler>(s_Press, h => h.OnPointerUp(s_Data));
            if (s_EligibleForClick && s_Press != null && s_Press == Handler<IPointerClickHandler>(hit))
                Execute<IPointerClickHandler>(s_Press, h => h.OnPointerClick(s_Data));
            // No drop event goes to the object under the pointer here; Unity sends OnDrop there
            // before OnEndDrag.
            if (s_Dragging)
                Execute<IEndDragHandler>(s_Drag, h => h.OnEndDrag(s_Data));
            s_Data = null;
            s_Press = s_Drag = null;
        }

        // The object itself or its nearest ancestor with a live component handling T.
        private static GameObject Handler<T>(GameObject go) where T : class
        {
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
                foreach (Component c in t.GetComponents<Component>())
                    if (c is T && Live(c))
                        return t.gameObject;
            return null;
        }

        // Calls every live handler of T on go; returns go when one was called.
        private static GameObject Execute<T>(GameObject go, Action<T> call) where T : class
        {
            bool called = false;
            if (go != null)
                foreach (Component c in go.GetComponents<Component>())
                    if (c is T handler && Live(c))
                    {
                        call(handler);
                        called = true;
                    }
            return called ? go : null;
        }

        private static bool Live(Component c)
        {
            return c != null && (!(c is Behaviour b) || b.enabled && b.gameObject.activeInHierarchy);
        }
    }
}
