/*
 * Static checks for whether input is over UI, so world input can be ignored. The public isOnUI
 * flag forces both checks to return true. One shared RaycastResult list is cleared and reused by
 * every raycast.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class InputUtil
{
    public static bool isOnUI = false;
    private static List<RaycastResult> m_list = new List<RaycastResult>();
    public static bool CheckMouseOnUI()
    {
        if (isOnUI)
            return true;
        return IsPointerOverGameObject();
    }

    /// <summary>
    /// With touches, it returns true as soon as any finger is over a UI object. With no touches,
    /// the event system's mouse check is the whole answer.
    /// </summary>
    private static bool IsPointerOverGameObject()
    {
        if (EventSystem.current)
        {
            if (Input.touchCount > 0)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(i).fingerId))
                        return true;
                }
            }
            else
                return EventSystem.current.IsPointerOverGameObject();
            // Reached only when touches exist and none matched. A raycast through all raycasters
            // at Input.mousePosition then decides the result.
            PointerEventData curPointer = new PointerEventData(EventSystem.current);
            curPointer.pressPosition = Input.mousePosition;
            curPointer.position = Input.mousePosition;
            m_list.Clear();
            EventSystem.current.RaycastAll(curPointer, m_list);
            return m_list.Count > 0;
        }
        return false;
    }

    /// <summary>
    /// Tests one canvas through its GraphicRaycaster at the given screen position. It returns false
    /// when there is no event system.
    /// </summary>
    public static bool IsPointerOverGameObject(Canvas canvas, Vector2 screenPosition)
    {
        if (isOnUI) return true;

        if (EventSystem.current == null) return false;

        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = screenPosition;
        GraphicRaycaster raycaster = canvas.gameObject.GetComponent<GraphicRaycaster>();
        m_list.Clear();
        raycaster.Raycast(eventData, m_list);
        return m_list.Count > 0;
    }
}
