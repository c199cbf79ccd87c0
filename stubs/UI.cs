// Stand-in for the game engine's events and UI (UnityEngine.Events, UnityEngine.UI,
// UnityEngine.EventSystems): UnityEvent, Canvas, Image, Text, Button, the raycasts that say whether
// the pointer is over UI, PointerEventData and the drag handler interfaces. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase CloneRemapped(Dictionary<Object, Object> map);
        protected static List<TDelegate> Remap<TDelegate>(List<TDelegate> list, Dictionary<Object, Object> map) where TDelegate : Delegate =>
            list.Select(d => (TDelegate)Cloner.Remap(d, map)).ToList();
    }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction a) => calls.Add(a);
        public void RemoveListener(UnityAction a) => calls.Remove(a);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
        internal override UnityEventBase CloneRemapped(Dictionary<Object, Object> map)
        {
            var e = (UnityEvent)Activator.CreateInstance(GetType(), true);
            e.calls = Remap(calls, map);
            return e;
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> a) => calls.Add(a);
        public void RemoveListener(UnityAction<T0> a) => calls.Remove(a);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke(T0 arg) { foreach (var c in calls.ToArray()) c(arg); }
        internal override UnityEventBase CloneRemapped(Dictionary<Object, Object> map)
        {
            var e = (UnityEvent<T0>)Activator.CreateInstance(GetType(), true);
            e.calls = Remap(calls, map);
            return e;
        }
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// Ignores the camera and tests against ScreenRect, so it matches Unity only for an
        /// unscaled, unrotated overlay rectangle with a centred pivot.
        /// </summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam = null) => rect.ScreenRect().Contains(screenPoint);
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // Always returns true, ignores the camera and treats the screen point as a world
            // position; Unity returns false when the screen ray misses the rectangle's plane.
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform => transform as RectTransform;
        public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera) => true;
        internal bool Hit(Vector2 p) => isActiveAndEnabled && raycastTarget && rectTransform != null
            && rectTransform.ScreenRect().Contains(p) && IsRaycastLocationValid(p, null);
    }
    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public void SetNativeSize()
        {
            if (sprite != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public Font font;
    }

    public class Selectable : Behaviour { public bool interactable = true; }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class GraphicRaycaster : Behaviour
    {
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            foreach (var g in GetComponentsInChildren<Graphic>().Where(g => g.Hit(eventData.position)))
                resultAppendList.Add(new RaycastResult { gameObject = g.gameObject, module = this, screenPosition = eventData.position });
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { public BaseEventData(EventSystem es) { } }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem es) : base(es) { }
        public Vector2 position, pressPosition, delta;
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public Behaviour module;
        public Vector2 screenPosition;
    }

    public interface IEventSystemHandler { }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class EventSystem : Behaviour
    {
        public static EventSystem current => Engine.AllLive().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<EventSystem>()).FirstOrDefault(e => e != null && e.enabled);
        /// <summary>True when an active raycast-target Graphic's rectangle holds the mouse.</summary>
        public bool IsPointerOverGameObject(int pointerId = -1)
        {
            var list = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = Input.mousePosition }, list);
            return list.Count > 0;
        }
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            // Results are appended in raycaster order and left unsorted, unlike Unity, which sorts
            // them by depth and sorting order.
            foreach (var r in Engine.AllLive().Select(g => g.GetComponent<GraphicRaycaster>()).Where(r => r != null && r.isActiveAndEnabled))
                r.Raycast(eventData, raycastResults);
        }
    }
}
