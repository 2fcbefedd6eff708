// Stand-in for the Unity engine (not Unity): UnityEngine.EventSystems (EventSystem, pointer data, handlers, UI raycasts).
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
        public Vector2 position;
        public Vector2 delta;
        public Vector2 pressPosition;
        public RaycastResult pointerCurrentRaycast;
    }

    // The one event system; it always exists (a plain object, not a component).
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();
        EventSystem() { }

        GameObject selected;
        public GameObject currentSelectedGameObject { get { return selected; } }
        public void SetSelectedGameObject(GameObject selected) { this.selected = selected; }

        // As in Unity, the answer comes from the frame's pointer processing (a raycast at the start of the
        // frame, or the driver's events), not from a new raycast after the scripts changed the UI.
        bool pointerOver;
        internal void ProcessPointer() { pointerOver = Hits(Input.mousePosition).Count > 0; }
        public bool IsPointerOverGameObject() { return pointerOver; }
        public bool IsPointerOverGameObject(int pointerId) { return IsPointerOverGameObject(); }

        // Active UI objects with an enabled raycast-target Image whose screen rect holds the point, topmost first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (GameObject go in Hits(eventData.position)) raycastResults.Add(new RaycastResult { gameObject = go });
        }

        static List<GameObject> Hits(Vector2 p)
        {
            List<GameObject> hits = new List<GameObject>();
            foreach (GameObject go in Engine.SceneObjects(false))
            {
                RectTransform rt = go.transform as RectTransform;
                Image img = go.GetComponent<Image>();
                if (rt == null || img == null || !img.enabled || !img.raycastTarget) continue;
                Vector3 c = rt.position;
                Vector2 s = rt.sizeDelta;
                if (new Rect(c.x - s.x / 2, c.y - s.y / 2, s.x, s.y).Contains(p)) hits.Add(go);
            }
            hits.Reverse();
            return hits;
        }

        // Driver: sends a pointer event ("enter", "exit", "down", "up", "click", "beginDrag", "drag", "endDrag").
        // "enter"/"exit" reach the handlers on the target and all its parents; the others go, as in Unity,
        // to the first object from the target upwards that has a handler. "down" also selects the
        // TMP_InputField under the pointer (or clears the selection). data may be null (made from the mouse).
        // Returns the object that handled the event, or null.
        public GameObject Send(GameObject target, string eventName, PointerEventData data)
        {
            if (System.Array.IndexOf(Events, eventName) < 0) throw new System.ArgumentException("Unknown pointer event '" + eventName + "'");
            if (data == null) data = new PointerEventData(this) { position = Input.mousePosition, pressPosition = Input.mousePosition };
            if (data.pointerCurrentRaycast.gameObject == null) data.pointerCurrentRaycast = new RaycastResult { gameObject = target };
            pointerOver = true;
            if (eventName == "down")
            {
                TMPro.TMP_InputField field = null;
                for (Transform t = target.transform; t != null && field == null; t = t.parent) field = t.GetComponent<TMPro.TMP_InputField>();
                SetSelectedGameObject(field != null ? field.gameObject : null);
            }
            bool all = eventName == "enter" || eventName == "exit";
            GameObject handled = null;
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                bool any = false;
                foreach (Component c in t.gameObject.GetComponents<Component>())
                {
                    Behaviour b = c as Behaviour;
                    if (b == null || !b.enabled || !t.gameObject.activeInHierarchy) continue;
                    if (Dispatch(c, eventName, data)) any = true;
                }
                if (any && handled == null) handled = t.gameObject;
                if (any && !all) break;
            }
            return handled;
        }

        static readonly string[] Events = { "enter", "exit", "down", "up", "click", "beginDrag", "drag", "endDrag" };

        static bool Dispatch(Component c, string eventName, PointerEventData d)
        {
            try
            {
                switch (eventName)
                {
                    case "enter": if (c is IPointerEnterHandler a) { a.OnPointerEnter(d); return true; } break;
                    case "exit": if (c is IPointerExitHandler b) { b.OnPointerExit(d); return true; } break;
                    case "down": if (c is IPointerDownHandler e) { e.OnPointerDown(d); return true; } break;
                    case "up": if (c is IPointerUpHandler f) { f.OnPointerUp(d); return true; } break;
                    case "click": if (c is IPointerClickHandler g) { g.OnPointerClick(d); return true; } break;
                    case "beginDrag": if (c is IBeginDragHandler h) { h.OnBeginDrag(d); return true; } break;
                    case "drag": if (c is IDragHandler i) { i.OnDrag(d); return true; } break;
                    case "endDrag": if (c is IEndDragHandler j) { j.OnEndDrag(d); return true; } break;
                }
            }
            catch (System.Exception e) { Engine.LogException(e); return true; }
            return false;
        }
    }
}
