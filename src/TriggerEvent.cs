/*
 * Hands this object's 2D trigger messages on to the callbacks EventUtil.AddTriggerEvent sets.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerEvent : MonoBehaviour
{
    /// <summary>
    /// Each callback is a single field, so assigning one replaces the last; it gets this component
    /// and the other collider, and an unset one is skipped.
    /// </summary>
    public UnityAction<TriggerEvent, Collider2D> onTriggerEnter2D;
    public UnityAction<TriggerEvent, Collider2D> onTriggerStay2D;
    public UnityAction<TriggerEvent, Collider2D> onTriggerExit2D;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (onTriggerEnter2D != null) onTriggerEnter2D(this, collision);
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        if (onTriggerStay2D != null) onTriggerStay2D(this, collision);
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (onTriggerExit2D != null) onTriggerExit2D(this, collision);
    }
}
