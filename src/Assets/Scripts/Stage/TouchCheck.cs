/*
 * Tracks whether one pointer is holding this UI element. The first pointer down is latched by its
 * id, and other pointers are ignored until that same pointer is released.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class TouchCheck : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// -99 means no pointer is latched.
    /// </summary>
    private int pointerID = -99;
    public bool IsTouch { get; private set; }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (pointerID != -99)
            return;

        IsTouch = true;
        pointerID = eventData.pointerId;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (pointerID != eventData.pointerId)
            return;

        IsTouch = false;
        pointerID = -99;
    }
}
