/*
 * Drags a sprite with the mouse. A press whose first hit is this object's collider arms it; once the
 * held pointer moves and every DragValidCheckEvent answers true, the drag begins (OnPrevBeginDragAction,
 * then OnBeginDragAction). Each held frame after that the object follows the pointer and OnDragAction
 * runs; the release raises OnEndDragAction. SpriteDragInPolygon shares this through SpriteDragBase.
 */
using System;
using UnityEngine;

public abstract class SpriteDragBase<T> : MonoBehaviour where T : SpriteDragBase<T>
{
    public event Action<T> OnPrevBeginDragAction;
    public event Action<T> OnBeginDragAction;
    public event Action<T> OnDragAction;
    public event Action<T> OnEndDragAction;
    public event Func<bool> DragValidCheckEvent;

    /// <summary>With isDragOriginPoint the object's origin goes to the pointer plus dragOffset.</summary>
    public bool isDragOriginPoint = false;
    public Vector2 dragOffset = Vector2.zero;

    bool armed;
    bool dragging;
    Vector3 pressMouse;
    Vector3 grabOffset;
    Vector3 beginPosition;

    /// <summary>True when the first collider under the pointer belongs to go.</summary>
    public static bool PointerHits(GameObject go)
    {
        if (Camera.main == null) return false;
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
        return hit.collider != null && hit.collider.gameObject == go;
    }

    protected virtual bool CanMoveTo(Vector3 position)
    {
        return true;
    }

    bool IsValid()
    {
        if (DragValidCheckEvent == null) return true;
        foreach (Func<bool> check in DragValidCheckEvent.GetInvocationList())
        {
            if (!check()) return false;
        }
        return true;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            armed = PointerHits(gameObject);
            pressMouse = Input.mousePosition;
            if (armed)
            {
                grabOffset = transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition);
            }
            return;
        }
        if (Input.GetMouseButtonUp(0))
        {
            armed = false;
            if (dragging)
            {
                dragging = false;
                OnEndDragAction?.Invoke((T)this);
            }
            return;
        }
        if (!armed || !Input.GetMouseButton(0)) return;
        if (!dragging)
        {
            if (Input.mousePosition == pressMouse || !IsValid()) return;
            dragging = true;
            beginPosition = transform.position;
            OnPrevBeginDragAction?.Invoke((T)this);
            OnBeginDragAction?.Invoke((T)this);
            return;
        }
        Vector3 world = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector3 target = isDragOriginPoint ? world + (Vector3)dragOffset : world + grabOffset;
        target.z = transform.position.z;
        if (CanMoveTo(target))
        {
            transform.position = target;
        }
        OnDragAction?.Invoke((T)this);
    }

    /// <summary>A drag cut off by disabling ends without its end event.</summary>
    void OnDisable()
    {
        armed = false;
        dragging = false;
    }

    /// <summary>Returns the object to where the drag began.</summary>
    public void BackPosition()
    {
        transform.position = beginPosition;
    }
}

public class SpriteDrag : SpriteDragBase<SpriteDrag>
{
}
