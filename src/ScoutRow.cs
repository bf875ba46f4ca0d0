/*
 * Forwards drag events received anywhere on a scout row to the DraggableElement on its ScoutIcon.
 * Start caches that component. Each handler points eventData.pointerDrag at the icon and then
 * passes the event on. Before Start runs, or when the icon has no DraggableElement, the
 * null-conditional call drops the event.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScoutRow : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Image Background;
    public CellComponentImage ScoutIcon;        // This is the draggable component
    public CellComponentText ScoutName;
    public CellComponentText Region;
    public CellComponentText WeeklyCost;
    public CellComponentFillBar RemainingTime;
    public Image ScoutIconBG;

    private DraggableElement dragElement;       // This is the part that holds BeginDrag(), Drag() and EndDrag() functions

    #region Event Handlers
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (ScoutIcon != null)
        {
            // Redirecting pointerDrag makes the event system treat the icon, not the row, as the
            // dragged object.
            eventData.pointerDrag = ScoutIcon.gameObject;
            dragElement?.OnBeginDrag(eventData);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (ScoutIcon != null)
        {
            eventData.pointerDrag = ScoutIcon.gameObject;
            dragElement?.OnDrag(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (ScoutIcon != null)
        {
            eventData.pointerDrag = ScoutIcon.gameObject;
            dragElement?.OnEndDrag(eventData);
        }
    }
    #endregion

    void Start()
    {
        dragElement = ScoutIcon.GetComponent<DraggableElement>();
    }

    // Update is called once per frame
    void Update()
    {
    }
}
