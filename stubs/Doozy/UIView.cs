// Stand-in for Doozy UI's UIView, UIButton and UICanvas (views show/hide by enabling their Canvas; no animation).
using UnityEngine;
using UnityEngine.UI;

namespace Doozy.Engine.UI
{
    public enum UIViewStartBehavior { DoNothing, Hide }

    public class UIView : MonoBehaviour
    {
        public string ViewCategory = "General";
        public string ViewName;
        public UIViewStartBehavior BehaviorAtStart;
        public UIPopupBehavior ShowBehavior = new UIPopupBehavior();
        public UIPopupBehavior HideBehavior = new UIPopupBehavior();

        // Hidden at start without running the hide callbacks.
        void Awake()
        {
            if (BehaviorAtStart == UIViewStartBehavior.Hide) CanvasOf(this).enabled = false;
        }

        public void Show() { Switch(true, ShowBehavior); }
        public void Hide() { Switch(false, HideBehavior); }

        void Switch(bool visible, UIPopupBehavior behavior)
        {
            var canvas = CanvasOf(this);
            if (canvas.enabled == visible) return;
            behavior.OnStart.Invoke(gameObject);
            canvas.enabled = visible;
            behavior.OnFinished.Invoke(gameObject);
        }

        internal static Canvas CanvasOf(Component c)
        {
            var canvas = c.GetComponent<Canvas>();
            return canvas != null ? canvas : c.gameObject.AddComponent<Canvas>();
        }
    }

    // A button of Doozy's; the click itself is the UnityEngine.UI.Button on the same object.
    public class UIButton : MonoBehaviour
    {
        public Button Button
        {
            get
            {
                var b = GetComponent<Button>();
                return b != null ? b : gameObject.AddComponent<Button>();
            }
        }

        public void DisableButton() { Button.interactable = false; }
    }

    public class UICanvas : MonoBehaviour
    {
        public string CanvasName;

        // The live canvas of that name (CanvasName, else object name); made if there is none.
        public static UICanvas GetUICanvas(string canvasName)
        {
            foreach (var c in FindObjectsOfType<UICanvas>())
                if (c.CanvasName == canvasName || (string.IsNullOrEmpty(c.CanvasName) && c.name == canvasName)) return c;
            var go = new GameObject(canvasName);
            go.AddComponent<Canvas>();
            var created = go.AddComponent<UICanvas>();
            created.CanvasName = canvasName;
            return created;
        }
    }
}
