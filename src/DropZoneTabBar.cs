/*
 * Behaves like DropZone, but caps the target at five. Entering and leaving do nothing once this
 * transform has five or more children. A drop is ignored when five or more Draggable components
 * already sit under it, so the element goes back to its earlier parent.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DropZoneTabBar : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{
    public void OnPointerEnter(PointerEventData eventData)
    {
        if ((eventData.pointerDrag == null) || (transform.childCount >= 5)) return;

        var d = eventData.pointerDrag.GetComponent<Draggable>();

        if (d != null)
        {
            d.placeHolderParent = this.transform;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if ((eventData.pointerDrag == null) || (transform.childCount >= 5)) return;

        var d = eventData.pointerDrag.GetComponent<Draggable>();

        if ((d != null) && (d.placeHolderParent == transform))
        {
            d.placeHolderParent = d.parentToReturnTo;
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        Debug.Log(eventData.pointerDrag.name + " dropped on " + this.gameObject.name);

        // GetComponentsInChildren also counts a Draggable on this object itself and on deeper
        // descendants, not just direct children.
        if (this.GetComponentsInChildren<Draggable>().Length >= 5) return;

        var d = eventData.pointerDrag.GetComponent<Draggable>();
        if (d != null)
        {
            d.parentToReturnTo = this.transform;
        }
    }
}
