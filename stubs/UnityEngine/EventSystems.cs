// Stand-in for Unity's EventSystem, pointer events, handler interfaces and EventTrigger: only what the game, the host and the tests call.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        /// <summary>Screen pixels, origin bottom left.</summary>
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    /// <summary>
    /// Handles the pointer in its Update: enter/exit as the topmost hit changes, down on press, up (to what was
    /// pressed) and click (when released over the click handler that was pressed) on release, drag while pressed.
    /// Each event goes to the nearest object, the hit one or a parent, with an active handler, and to every such
    /// handler on that object.
    /// </summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        GameObject hovered;
        GameObject pressed;
        GameObject press_click;
        GameObject press_drag;
        Vector2 last_position;

        void Awake() { current = this; }

        void OnEnable() { current = this; }

        void OnDisable()
        {
            if (current == this) current = null;
        }

        /// <summary>Graphics under the point, topmost (later in depth-first scene order) first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (var go in Scene.ActiveObjects())
            {
                var g = go.GetComponent<Graphic>();
                if (g == null || !g.enabled || !g.raycastTarget || !ScreenRect(g.rectTransform, out Vector2 centre, out Vector2 size)) continue;
                var p = eventData.position;
                if (Math.Abs(p.x - centre.x) <= size.x / 2 && Math.Abs(p.y - centre.y) <= size.y / 2)
                {
                    raycastResults.Add(new RaycastResult { gameObject = go });
                }
            }
            raycastResults.Reverse();
        }

        /// <summary>
        /// A UI rect on screen: its centre is the world position seen through the nearest canvas's camera
        /// (world units as pixels without one), its size sizeDelta × lossyScale in pixels.
        /// </summary>
        internal static bool ScreenRect(RectTransform rt, out Vector2 centre, out Vector2 size)
        {
            centre = size = Vector2.zero;
            if (rt == null) return false;
            Camera cam = null;
            for (var t = (Transform)rt; t != null && cam == null; t = t.parent)
            {
                var canvas = t.GetComponent<Canvas>();
                if (canvas != null) cam = canvas.worldCamera;
            }
            float ppu = cam != null ? cam.PixelsPerUnit : 1f;
            centre = cam != null ? cam.WorldToScreenPoint(rt.position) : rt.position;
            var scale = rt.lossyScale;
            // The size is sizeDelta, which matches Unity's rect size only when the anchors meet,
            // and the centre is the pivot's position. Rotation and an off-centre pivot are
            // therefore ignored here, unlike Unity's raycast against the rect.
            size = new Vector2(Math.Abs(rt.sizeDelta.x * scale.x * ppu), Math.Abs(rt.sizeDelta.y * scale.y * ppu));
            return true;
        }

        void Update()
        {
            var data = new PointerEventData(this) { position = Input.mousePosition };
            var results = new List<RaycastResult>();
            RaycastAll(data, results);
            GameObject hit = results.Count > 0 ? results[0].gameObject : null;

            if (hit != hovered)
            {
                var old_exit = Target<IPointerExitHandler>(hovered);
                var old_enter = Target<IPointerEnterHandler>(hovered);
                hovered = hit;
                // Exit and enter go only to the nearest handler of the old and new hit. Unity
                // sends them to each object on the path up to the common parent of the two.
                if (old_exit != null && old_exit != Target<IPointerExitHandler>(hit)) Execute<IPointerExitHandler>(old_exit, h => h.OnPointerExit(data));
                var enter = Target<IPointerEnterHandler>(hit);
                if (enter != null && enter != old_enter) Execute<IPointerEnterHandler>(enter, h => h.OnPointerEnter(data));
            }

            if (Input.GetMouseButtonDown(0))
            {
                pressed = hit;
                press_click = Target<IPointerClickHandler>(hit);
                press_drag = Target<IDragHandler>(hit);
                Execute<IPointerDownHandler>(Target<IPointerDownHandler>(hit), h => h.OnPointerDown(data));
            }
            else if (Input.GetMouseButton(0) && press_drag != null && (data.position.x != last_position.x || data.position.y != last_position.y))
            {
                // OnDrag fires on any move while the button is held, with no drag threshold and no
                // begin or end drag events. Unity first waits for the pointer to pass the
                // EventSystem's drag threshold.
                Execute<IDragHandler>(press_drag, h => h.OnDrag(data));
            }
            last_position = data.position;

            if (Input.GetMouseButtonUp(0))
            {
                Execute<IPointerUpHandler>(Target<IPointerUpHandler>(pressed), h => h.OnPointerUp(data));
                var click = Target<IPointerClickHandler>(hit);
                if (click != null && click == press_click) Execute<IPointerClickHandler>(click, h => h.OnPointerClick(data));
                pressed = press_click = press_drag = null;
            }
        }

        static bool Receives(Component c)
        {
            return c is Behaviour b ? b.IsActiveAndEnabled : !c.destroyed && c.gameObject.activeInHierarchy;
        }

        /// <summary>The object itself or its nearest parent with an active handler of that kind.</summary>
        static GameObject Target<T>(GameObject go)
        {
            for (var t = go != null ? go.transform : null; t != null; t = t.parent)
            {
                foreach (var c in t.gameObject.components)
                {
                    if (c is T && Receives(c)) return t.gameObject;
                }
            }
            return null;
        }

        static void Execute<T>(GameObject target, Action<T> send)
        {
            if (target == null) return;
            foreach (var c in target.components.ToArray())
            {
                if (!(c is T handler) || !Receives(c)) continue;
                try
                {
                    send(handler);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    public enum EventTriggerType
    {
        PointerEnter = 0,
        PointerExit = 1,
        PointerDown = 2,
        PointerUp = 3,
        PointerClick = 4,
        Drag = 5,
    }

    /// <summary>Calls the entries of `triggers` whose eventID matches the pointer event.</summary>
    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IDragHandler
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (var entry in triggers.ToArray())
            {
                if (entry.eventID == id && entry.callback != null) entry.callback.Invoke(eventData);
            }
        }

        public virtual void OnPointerEnter(PointerEventData eventData) { Execute(EventTriggerType.PointerEnter, eventData); }
        public virtual void OnPointerExit(PointerEventData eventData) { Execute(EventTriggerType.PointerExit, eventData); }
        public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
        public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
        public virtual void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }
        public virtual void OnDrag(PointerEventData eventData) { Execute(EventTriggerType.Drag, eventData); }
    }
}
