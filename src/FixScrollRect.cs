/*
 * Passes drag and scroll events from a nested element up to an outer ScrollRect, so dragging over
 * this element still scrolls the container.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FixScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IEventSystemHandler, IScrollHandler
{
	public ScrollRect MainScroll;

	public void Start()
	{
		if (MainScroll == null)
		{
			// If none is assigned, it takes the ScrollRect on the great-grandparent, three levels
			// up.
			MainScroll = base.transform.parent.parent.parent.GetComponent<ScrollRect>();
		}
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		MainScroll.OnBeginDrag(eventData);
	}

	public void OnDrag(PointerEventData eventData)
	{
		MainScroll.OnDrag(eventData);
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		MainScroll.OnEndDrag(eventData);
	}

	public void OnScroll(PointerEventData data)
	{
		MainScroll.OnScroll(data);
	}
}
