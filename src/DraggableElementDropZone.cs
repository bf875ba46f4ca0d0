/*
 * Marks a UI area that a DraggableElement can be dropped onto. When the pointer enters while
 * dragging, the zone registers itself with the dragged element, and it clears that link on exit.
 * On drop, it parents the element to dragElementAnchor, or to the zone itself when no anchor is
 * set, and turns the element's raycasts back on. DataPackage is what the element merges with its
 * own data in DropHandling.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DraggableElementDropZone : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler {
	private DraggableElement dragElement;
	public Transform dragElementAnchor;
	public DraggableData DataPackage;

    public void OnDrop(PointerEventData eventData)
	{
		// Only an element that entered this zone and is still draggable is taken, so a drag that
		// began on a non-draggable element is ignored.
		if (dragElement != null && dragElement.isDraggable)
		{
			if (dragElementAnchor != null)
			{
				SetParentAndPositionToDraggableElementAnchor(dragElement.transform);
			}
			else
			{
				dragElement.transform.SetParent(this.transform);
				// A zero localPosition places the element on the zone itself.
				dragElement.transform.localPosition = Vector3.zero;

			}
			dragElement.ToggleRaycastTargets(true);
        }
    }

	public void OnPointerEnter(PointerEventData eventData)
	{
		if (eventData.pointerDrag != null)
		{
			dragElement = eventData.pointerDrag.GetComponent<DraggableElement>();
            dragElement?.SetDropZone(this);
        }
	}

    public void OnPointerExit(PointerEventData eventData)
    {
        if (eventData.pointerDrag != null)
        {
			// The element is fetched again, so the exit clears the zone on whatever object is
			// dragged right now.
			dragElement = eventData.pointerDrag.GetComponent<DraggableElement>();
            dragElement?.ResetDropZone();
			dragElement = null;
        }
    }

	public void SetParentAndPositionToDraggableElementAnchor(Transform target)
	{
		target.SetParent(dragElementAnchor);
		target.localPosition = Vector3.zero;
	}

}
