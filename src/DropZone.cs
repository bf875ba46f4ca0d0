/*
 * Makes a transform a drop target for Draggable elements. Entering it during a drag moves the
 * placeholder here. Leaving hands the placeholder back to the element's return parent unless
 * another zone has taken it. A drop makes this transform the parent the element returns to when
 * the drag ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DropZone : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (eventData.pointerDrag == null) return;

        var d = eventData.pointerDrag.GetComponent<Draggable>();

        if (d != null)
        {
            d.placeHolderParent = this.transform;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (eventData.pointerDrag == null) return;

        var d = eventData.pointerDrag.GetComponent<Draggable>();
        
        if ((d != null) && (d.placeHolderParent == transform))
        {
            d.placeHolderParent = d.parentToReturnTo;
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        Debug.Log(eventData.pointerDrag.name + " dropped on " + this.gameObject.name);

        var d = eventData.pointerDrag.GetComponent<Draggable>();
        if (d != null)
        {
            d.parentToReturnTo = this.transform;
        }
    }
}
