// Stand-in for UnityEngine.EventSystems (EventSystem, event data, EventTrigger, pointer interfaces, UIBehaviour)
// and the engine's pointer routing of touches and `click` to UI objects.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public abstract class AbstractEventData
    {
        protected bool m_Used;
        public virtual bool used { get { return m_Used; } }
        public virtual void Use() { m_Used = true; }
        public virtual void Reset() { m_Used = false; }
    }

    public class BaseEventData : AbstractEventData
    {
        readonly EventSystem eventSystem;
        public BaseEventData(EventSystem eventSystem) { this.eventSystem = eventSystem; }
        public GameObject selectedObject
        {
            get { return eventSystem?.currentSelectedGameObject; }
            set { eventSystem?.SetSelectedGameObject(value, this); }
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }
        /// <summary>
        /// This stub starts eligibleForClick at true. Unity's PointerEventData constructor leaves
        /// it false until the input module sets it on press.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { eligibleForClick = true; }
        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public int clickCount { get; set; }
        public float clickTime { get; set; }
        public InputButton button { get; set; }
        public bool eligibleForClick { get; set; }
        public bool dragging { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject rawPointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
    }

    public enum EventTriggerType
    {
        PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5, Drop = 6, Scroll = 7,
        UpdateSelected = 8, Select = 9, Deselect = 10, Move = 11, InitializePotentialDrag = 12, BeginDrag = 13, EndDrag = 14, Submit = 15, Cancel = 16
    }

    /// <summary>
    /// Only the eight pointer and drag trigger types reach Execute here. Unity's EventTrigger also
    /// answers Drop, Scroll, Select, Submit and other types, which never fire in this stub.
    /// </summary>
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IPointerEnterHandler,
        IPointerExitHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
        [Serializable] public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (var e in triggers.ToArray())
                if (e.eventID == id && e.callback != null) e.callback.Invoke(eventData);
        }
        public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
        public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
        public virtual void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }
        public virtual void OnPointerEnter(PointerEventData eventData) { Execute(EventTriggerType.PointerEnter, eventData); }
        public virtual void OnPointerExit(PointerEventData eventData) { Execute(EventTriggerType.PointerExit, eventData); }
        public virtual void OnBeginDrag(PointerEventData eventData) { Execute(EventTriggerType.BeginDrag, eventData); }
        public virtual void OnDrag(PointerEventData eventData) { Execute(EventTriggerType.Drag, eventData); }
        public virtual void OnEndDrag(PointerEventData eventData) { Execute(EventTriggerType.EndDrag, eventData); }
    }

    public class EventSystem : UIBehaviour
    {
        static EventSystem currentField;
        GameObject selected;

        public static EventSystem current
        {
            // With no current set, this stub falls back to FindObjectOfType. Unity returns the
            // first enabled EventSystem it has registered, or null, without searching the scene.
            get { if (currentField == null) currentField = FindObjectOfType<EventSystem>(); return currentField; }
            set { currentField = value; }
        }
        public GameObject currentSelectedGameObject { get { return selected; } }
        public void SetSelectedGameObject(GameObject selected) { this.selected = selected; }
        /// <summary>
        /// This stub only stores the object: the pointer argument is ignored and no Deselect or
        /// Select events go to the old and new objects. Unity sends both.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer) { this.selected = selected; }
        public bool IsPointerOverGameObject() { return PointerEvents.over; }
        /// <summary>
        /// The pointerId is ignored, so both overloads give whether touch 0 was over a receiving UI
        /// object at the last PointerEvents.Dispatch. Unity asks the input module about the given
        /// pointer.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId) { return PointerEvents.over; }

        protected override void OnEnable() { currentField = this; }
        protected override void OnDisable() { if (ReferenceEquals(currentField, this)) currentField = null; }
    }
}

namespace UnityEngine
{
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    /// Routes touch 0 and the `click` command to UI objects (Screen Space Overlay: RectTransform rects in pixels).
    internal static class PointerEvents
    {
        internal static bool over;
        internal static Action pendingClick;
        static GameObject pressed;
        static PointerEventData data;

        /// Active objects under root canvases in draw order (parents before children, later siblings on top).
        internal static List<GameObject> UiDrawOrder()
        {
            var result = new List<GameObject>();
            foreach (var go in Engine.AllObjects().ToList())
            {
                if (!go.activeInHierarchy || go.GetComponent<Canvas>() == null) continue;
                bool nested = false;
                for (var t = go.transform.parentField; !ReferenceEquals(t, null); t = t.parentField)
                    if (t.gameObject.GetComponent<Canvas>() != null) { nested = true; break; }
                if (nested) continue;
                foreach (var g in go.Subtree(false)) if (g.transform is RectTransform) result.Add(g);
            }
            return result;
        }
        internal static float GroupAlpha(GameObject go)
        {
            float a = 1f;
            for (var t = go.transform; !ReferenceEquals(t, null); t = t.parentField)
                foreach (var c in t.gameObject.components) if (c is CanvasGroup g && g.enabled) a *= g.alpha;
            return a;
        }
        static bool BlocksRaycasts(GameObject go)
        {
            for (var t = go.transform; !ReferenceEquals(t, null); t = t.parentField)
                foreach (var c in t.gameObject.components) if (c is CanvasGroup g && g.enabled && !g.blocksRaycasts) return false;
            return true;
        }
        static bool Receives(GameObject go)
        {
            foreach (var c in go.components)
            {
                if (c.destroyed) continue;
                if (c is Behaviour b && !b.enabled) continue;
                if (c is Selectable || c is IEventSystemHandler) return true;
                if (c is CanvasGroup g && g.blocksRaycasts && go.GetComponent<Graphic>() != null) return true;
            }
            return false;
        }
        internal static bool Contains(GameObject go, Vector2 p)
        {
            var r = ((RectTransform)go.transform).ScreenRect();
            return p.x >= r.x && p.x <= r.x + r.width && p.y >= r.y && p.y <= r.y + r.height;
        }
        internal static GameObject Hit(Vector2 p)
        {
            GameObject hit = null;
            foreach (var go in UiDrawOrder())
                if (Receives(go) && Contains(go, p) && BlocksRaycasts(go)) hit = go;
            return hit;
        }

        /// <summary>
        /// Only components on go itself get the event, where Unity's ExecuteEvents walks up to the
        /// first parent that has a handler. An exception from one handler is logged and the rest
        /// still run.
        /// </summary>
        static void Send<T>(GameObject go, Action<T> call) where T : class
        {
            if (go == null) return;
            foreach (var c in go.components.ToArray())
                if (c is T h && !c.destroyed && (!(c is Behaviour b) || b.enabled))
                {
                    try { call(h); } catch (Exception e) { Debug.LogException(e); }
                }
        }

        static PointerEventData NewData(Vector2 p)
        {
            return new PointerEventData(EventSystem.current) { position = p, pressPosition = p, clickCount = 1, button = PointerEventData.InputButton.Left };
        }

        /// Called once a frame after the input for the frame is set.
        internal static void Dispatch()
        {
            if (pendingClick != null)
            {
                var a = pendingClick; pendingClick = null;
                try { a(); } catch (Exception e) { Debug.LogException(e); }
            }
            if (Input.touchCount == 0) { over = false; return; }
            var t = Input.GetTouch(0);
            var hit = Hit(t.position);
            over = hit != null;
            switch (t.phase)
            {
                case TouchPhase.Began:
                    pressed = hit;
                    data = NewData(t.position);
                    data.pointerPress = hit; data.pointerEnter = hit; data.rawPointerPress = hit;
                    Send<IPointerDownHandler>(hit, h => h.OnPointerDown(data));
                    break;
                case TouchPhase.Moved:
                    if (pressed == null || data == null) break;
                    data.position = t.position; data.delta = t.deltaPosition;
                    // A drag begins on the first Moved phase, while Unity's input module waits
                    // until the pointer has moved past the EventSystem's pixelDragThreshold.
                    if (!data.dragging) { data.dragging = true; data.pointerDrag = pressed; Send<IBeginDragHandler>(pressed, h => h.OnBeginDrag(data)); }
                    Send<IDragHandler>(pressed, h => h.OnDrag(data));
                    break;
                case TouchPhase.Ended:
                case TouchPhase.Canceled:
                    if (pressed == null || data == null) break;
                    var target = pressed;
                    data.position = t.position; data.delta = t.deltaPosition;
                    Send<IPointerUpHandler>(target, h => h.OnPointerUp(data));
                    if (t.phase == TouchPhase.Ended && Contains(target, t.position)) SendClick(target, data);
                    if (data.dragging) Send<IEndDragHandler>(target, h => h.OnEndDrag(data));
                    pressed = null;
                    break;
            }
        }

        static void SendClick(GameObject go, PointerEventData d)
        {
            bool handled = false;
            Send<IPointerClickHandler>(go, h => { handled = true; h.OnPointerClick(d); });
            if (handled) return;
            var b = go.GetComponent<Button>();
            if (b != null && b.interactable) b.onClick.Invoke();
            var tg = go.GetComponent<Toggle>();
            if (tg != null && tg.interactable) tg.isOn = !tg.isOn;
        }

        /// The `click NAME` command: returns an error line or null.
        internal static string Click(GameObject go)
        {
            var b = go.GetComponent<Button>();
            if (b != null)
            {
                if (!b.interactable || !b.enabled) return "error: click: button '" + go.name + "' is not interactable\n";
                b.onClick.Invoke();
                return null;
            }
            var tg = go.GetComponent<Toggle>();
            if (tg != null)
            {
                if (!tg.interactable || !tg.enabled) return "error: click: toggle '" + go.name + "' is not interactable\n";
                tg.isOn = !tg.isOn;
                return null;
            }
            if (go.GetComponent<IEventSystemHandler>() == null) return "error: click: '" + go.name + "' has no button, toggle or pointer handler\n";
            Vector2 p = go.transform.position;
            var d = NewData(p);
            d.pointerPress = go;
            Send<IPointerDownHandler>(go, h => h.OnPointerDown(d));
            Send<IPointerUpHandler>(go, h => h.OnPointerUp(d));
            Send<IPointerClickHandler>(go, h => h.OnPointerClick(d));
            return null;
        }
    }
}
