/*
 * A full-area touch region that keeps the joystick hidden until touched. It then moves the
 * joystick under the first pointer and forwards that pointer's down, drag and up events to it,
 * ignoring all other pointers until release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchPanel : MonoBehaviour,  IDragHandler, IPointerDownHandler, IPointerUpHandler
{
	private Canvas rootCanvas;

	public TouchPad touchPad;

	private int touchID = -99;

	void Awake()
	{

		rootCanvas = GetComponentInParent<Canvas>();

        touchPad.gameObject.SetActive(false);
	}


	public void OnPointerDown(PointerEventData eventData)
	{
		if(touchID != -99)
		{
			return;
		}

		touchID = eventData.pointerId;

		touchPad.gameObject.SetActive(true);

		Vector2 retPos = Vector2.zero;
		if (RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform, eventData.position, rootCanvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : rootCanvas.worldCamera, out retPos))
		{
			touchPad.transform.localPosition = retPos;
		}

		// The event is forwarded after repositioning so TouchPad measures offsets from the new
		// center, which makes its first offset roughly zero.
		touchPad.OnPointerDown(eventData);
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if(touchID != eventData.pointerId)
		{
			return;
		}
		
		touchPad.OnPointerUp(eventData);
		Reset();
	}

	public void OnDrag(PointerEventData eventData)
	{
		if(touchID != eventData.pointerId)
		{
			return;
		}
		
		touchPad.OnDrag(eventData);


	}


	public void Reset()
	{
		touchID = -99;
		touchPad.gameObject.SetActive(false);
	}
}
