/*
 * Accepts kicker copies dragged by TeamTaskDraggable onto a team task slot. Hovering over an empty
 * slot previews the dragged kicker's name, and leaving restores the localized default text.
 * Dropping passes both the dragged kicker and the slot's current kicker to the task popup, which
 * applies the change.
 */
using UnityEngine;
using UnityEngine.EventSystems;



public class TeamTaskDropZone : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] string _defaultEmptySlotLokaKey;
    [SerializeField] TeamTaskElement _element;
    [SerializeField] EmptyKickerSlot _emptySlot;
    [SerializeField] TeamTaskPopUp _taskPopup;
    public void OnDrop(PointerEventData eventData)
    {
        if (eventData == null)
            return;


        if (eventData.pointerDrag == null)
            return;

        var d = eventData.pointerDrag.GetComponent<TeamTaskDraggable>();



        if (d != null && d.DragObject != null)
        {
            // Unity delivers the drop before the source's end-drag, so DragObject still exists
            // here. The slot's kicker is null when the slot is empty. If the popup reports the
            // change was not applied, the drag source object itself, not the copy, goes back to
            // the pool.
            if (!_taskPopup.ApplyKickerTaskListChanges(d.DragObject.gameObject.GetComponent<KickerTaskElement>().ElementKicker, _element.FilledSlot.GetComponent<KickerTaskElement>().ElementKicker))
            {
                Pool.Destroy(d.gameObject);
            }
        }
        else
        {
            Debug.Log("No Draggable available");
        }


        // Runs after every drop, including drops with no draggable, so the preview text does not
        // remain.
        if (_emptySlot.gameObject.activeInHierarchy)
        {
            _emptySlot.PlacehodlerText.text = SettingsService.GetLocalizedWord(_defaultEmptySlotLokaKey);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (eventData.pointerDrag == null)
            return;

        var d = eventData.pointerDrag.GetComponent<TeamTaskDraggable>();

        if (d != null && d.DragObject != null)
        {
            // Only an empty slot shows the preview name.
            if (_emptySlot.gameObject.activeInHierarchy)
            {
                _emptySlot.PlacehodlerText.text = d.DragObject.gameObject.GetComponent<KickerTaskElement>().KickerName.text;
            }
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (eventData.pointerDrag == null)
            return;

        ResetText();
    }

    void ResetText()
    {
        if (_emptySlot.gameObject.activeInHierarchy)
        {
            _emptySlot.PlacehodlerText.text = SettingsService.GetLocalizedWord(_defaultEmptySlotLokaKey);
        }
    }
}
