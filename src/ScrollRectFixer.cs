/*
 * Forwards drag and scroll events to the assigned ScrollRect. Content that receives these pointer
 * events itself can then still move the scroll view. scrollRect must be set before any event
 * arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
 
public class ScrollRectFixer : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
{
	public ScrollRect scrollRect;
 
	#region IBeginDragHandler implementation
 
	public void OnBeginDrag (PointerEventData eventData)
	{
		scrollRect.OnBeginDrag(eventData);
	}
 
	#endregion
 
	#region IDragHandler implementation
 
	public void OnDrag (PointerEventData eventData)
	{
		scrollRect.OnDrag(eventData);
	}
 
	#endregion
 
	#region IEndDragHandler implementation
 
	public void OnEndDrag (PointerEventData eventData)
	{
		scrollRect.OnEndDrag(eventData);
	}
 
	#endregion
 
	#region IScrollHandler implementation
 
	public void OnScroll (PointerEventData eventData)
	{
		scrollRect.OnScroll(eventData);
	}
 
	#endregion
}
