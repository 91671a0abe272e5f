// Stand-in for Doozy UI's UIPopup, its Data/behaviours/overlay and UIPopupManager's queue (built from the popup list; no animation).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Doozy.Engine.UI
{
    [Serializable]
    public class UIAction
    {
        public Action<GameObject> Action;
        public UnityEvent Event = new UnityEvent();

        internal void Invoke(GameObject go)
        {
            Action?.Invoke(go);
            Event.Invoke();
        }
    }

    [Serializable]
    public class UIPopupBehavior
    {
        public UIAction OnStart = new UIAction();
        public UIAction OnFinished = new UIAction();
    }

    [Serializable]
    public class UIContainer
    {
        public RectTransform RectTransform;
    }

    // The popup's content references: Labels hold a Text, Buttons carry a UnityEngine.UI.Button, Images.
    [Serializable]
    public class UIPopupContentReferences
    {
        public List<GameObject> Labels = new List<GameObject>();
        public List<UIButton> Buttons = new List<UIButton>();
        public List<Image> Images = new List<Image>();
        [NonSerialized] internal UIPopup owner;

        public void SetLabelsTexts(params string[] labels)
        {
            var texts = Labels != null && Labels.Count > 0
                ? Labels.Select(l => l == null ? null : l.GetComponent<Text>()).ToList()
                : owner.GetComponentsInChildren<Text>(true).ToList();
            for (int i = 0; i < labels.Length && i < texts.Count; i++)
                if (texts[i] != null) texts[i].text = labels[i];
        }

        public void SetButtonsCallbacks(params UnityAction[] callbacks)
        {
            var buttons = Buttons != null && Buttons.Count > 0
                ? Buttons.Select(b => b == null ? null : b.Button).ToList()
                : owner.GetComponentsInChildren<Button>(true).ToList();
            for (int i = 0; i < callbacks.Length && i < buttons.Count; i++)
                if (buttons[i] != null && callbacks[i] != null) buttons[i].onClick.AddListener(callbacks[i]);
        }

        public void SetImagesSprites(params Sprite[] sprites)
        {
            for (int i = 0; Images != null && i < sprites.Length && i < Images.Count; i++)
                if (Images[i] != null) Images[i].sprite = sprites[i];
        }
    }

    public class UIPopup : MonoBehaviour
    {
        enum State { Hidden, Showing, Visible, Hiding }

        public bool AddToPopupQueue;
        public bool HideOnClickAnywhere;
        public bool AutoHideAfterShow;
        public float AutoHideAfterShowDelay;
        public UIPopupContentReferences Data = new UIPopupContentReferences();
        public UIPopupBehavior ShowBehavior = new UIPopupBehavior();
        public UIPopupBehavior HideBehavior = new UIPopupBehavior();
        UIContainer overlay;
        State state;
        bool started;
        float shownFor;

        // Builds a fresh popup from the popup list (hidden until shown); null when there is none of that name.
        public static UIPopup GetPopup(string popupName)
        {
            var go = UnityStandIn.SceneBuilder.BuildPopup(popupName);
            if (go == null)
            {
                Debug.LogWarning("UIPopup.GetPopup: no popup named " + popupName);
                return null;
            }
            var popup = go.GetComponent<UIPopup>();
            if (popup == null) popup = go.AddComponent<UIPopup>();
            popup.Canvas.enabled = false;
            return popup;
        }

        // A disabled Canvas hides the popup: nothing under it is shown or clickable.
        public Canvas Canvas => UIView.CanvasOf(this);

        // The full-screen backdrop behind the popup (child "Overlay" with an Image).
        public UIContainer Overlay
        {
            get
            {
                if (overlay == null)
                {
                    GameObject go = null;
                    foreach (Transform child in transform)
                        if (child.name == "Overlay") go = child.gameObject;
                    if (go == null)
                    {
                        go = new GameObject("Overlay");
                        go.transform.SetParent(transform, false);
                    }
                    if (go.GetComponent<Image>() == null) go.AddComponent<Image>();
                    overlay = new UIContainer { RectTransform = go.GetComponent<RectTransform>() };
                }
                return overlay;
            }
        }

        void Awake()
        {
            Data.owner = this;
            if (state == State.Hidden) Canvas.enabled = false;
        }

        /// <summary>
        /// instantAction is ignored here, unlike Doozy, where true skips the show animation; in
        /// this stub the popup always goes through OnStart and then, one Update later, OnFinished.
        /// </summary>
        public void Show(bool instantAction = false)
        {
            if (state == State.Showing || state == State.Visible) return;
            Data.owner = this;
            state = State.Showing;
            started = false;
            Canvas.enabled = true;
        }

        /// <summary>
        /// instantAction is ignored here too, unlike Doozy, where true hides at once; hiding always
        /// takes two Update frames, and then the popup's GameObject is destroyed.
        /// </summary>
        public void Hide(bool instantAction = false)
        {
            if (state == State.Hidden || state == State.Hiding) return;
            state = State.Hiding;
            started = false;
            // From here on its buttons take no clicks.
            (GetComponent<CanvasGroup>() ?? gameObject.AddComponent<CanvasGroup>()).interactable = false;
        }

        // Show/hide run over the next frames: OnStart first, OnFinished a frame later (as after an animation).
        void Update()
        {
            if (state == State.Showing)
            {
                if (!started) { started = true; ShowBehavior.OnStart.Invoke(gameObject); return; }
                state = State.Visible;
                shownFor = 0f;
                ShowBehavior.OnFinished.Invoke(gameObject);
            }
            else if (state == State.Visible && AutoHideAfterShow && (shownFor += Time.deltaTime) >= AutoHideAfterShowDelay)
            {
                Hide();
            }
            else if (state == State.Hiding)
            {
                if (!started) { started = true; HideBehavior.OnStart.Invoke(gameObject); return; }
                state = State.Hidden;
                Canvas.enabled = false;
                HideBehavior.OnFinished.Invoke(gameObject);
                UIPopupManager.OnHidden(this);
                Destroy(gameObject);
            }
            else if (state == State.Visible && HideOnClickAnywhere && Input.GetMouseButtonDown(0))
            {
                Hide();
            }
        }

        void OnDestroy()
        {
            UIPopupManager.OnHidden(this);
        }
    }

    public static class UIPopupManager
    {
        static readonly List<UIPopup> queue = new List<UIPopup>();

        // The queued popup now on screen; the next in the queue shows when it hides.
        public static UIPopup CurrentVisibleQueuePopup { get; private set; }

        public static void ShowPopup(UIPopup popup, bool addToPopupQueue, bool instantAction = false)
        {
            if (popup == null) return;
            if (!addToPopupQueue)
            {
                popup.Show(instantAction);
                return;
            }
            queue.Add(popup);
            if (CurrentVisibleQueuePopup == null) ShowNext();
        }

        internal static void OnHidden(UIPopup popup)
        {
            queue.Remove(popup);
            if (!ReferenceEquals(popup, CurrentVisibleQueuePopup)) return;
            CurrentVisibleQueuePopup = null;
            ShowNext();
        }

        static void ShowNext()
        {
            queue.RemoveAll(p => p == null);
            if (queue.Count == 0) return;
            CurrentVisibleQueuePopup = queue[0];
            queue.RemoveAt(0);
            CurrentVisibleQueuePopup.Show();
        }
    }
}
