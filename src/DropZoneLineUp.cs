/*
 * Marks a lineup slot as the current target of a DraggableLineUp being dragged. Entering sets the
 * drag's placeHolderParent and refreshes position preference and on-position markers for its glyph
 * against this slot's parent. Leaving returns placeHolderParent to parentToReturnTo, and dropping
 * makes this slot the return parent. When the slot itself is dragged and released off a
 * DropZonePlaceHolder, it snaps back to startPos.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
public class DropZoneLineUp : MonoBehaviour, IDropHandler
, IPointerEnterHandler, IPointerExitHandler, IEndDragHandler, IBeginDragHandler
{
    public LineUpGUI lu;
    private Vector3 startPos;
    public void OnBeginDrag(PointerEventData eventData)
    {
        // Stored so OnEndDrag can restore the slot's position.
        startPos = transform.position;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (eventData.pointerDrag == null)
        {
            return;
        }

        DraggableLineUp drag = eventData.pointerDrag.GetComponent<DraggableLineUp>();

        if (drag != null)
        {
            Debug.Log("New PlaceHolderParent: " + name);
            drag.placeHolderParent = transform;

            if(lu is SubstitutionPopupGUI)
            {
                (lu as SubstitutionPopupGUI).CheckPositionPreference(drag.kickerOnField.gameObject, transform.parent.gameObject);
                (lu as SubstitutionPopupGUI).SetIsOnPosition(drag.kickerOnField.gameObject, transform.parent.gameObject);
            }
            else
            {
                lu.CheckPositionPreference(drag.kickerOnField.gameObject,transform.parent.gameObject);
                lu.SetIsOnPosition(drag.kickerOnField.gameObject, transform.parent.gameObject);
            }
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (eventData.pointerDrag == null)
        {
            return;
        }

        DraggableLineUp drag = eventData.pointerDrag.GetComponent<DraggableLineUp>();

        // Only clears the target if this slot still holds it, so it never undoes a target set by
        // another zone.
        if (drag != null && drag.placeHolderParent == transform)
        {
            drag.placeHolderParent = drag.parentToReturnTo;
            Debug.Log("New PlaceHolderParent: " + drag.placeHolderParent);
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        DraggableLineUp drag = eventData.pointerDrag.GetComponent<DraggableLineUp>();
        if (drag != null)
        {
            // Becomes the parent the dragged entry settles in.
            drag.parentToReturnTo = transform;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Releasing anywhere but over a DropZonePlaceHolder puts the slot back.
        if(eventData.pointerCurrentRaycast.gameObject == null ||
            (eventData.pointerCurrentRaycast.gameObject != null && eventData.pointerCurrentRaycast.gameObject.GetComponent<DropZonePlaceHolder>() == null))
        {
            transform.position = startPos;
        }
    }
}
