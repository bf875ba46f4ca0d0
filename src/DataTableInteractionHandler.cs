using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Logs drag start and scroll events on this object; it does nothing else.
/// </summary>
public class DataTableInteractionHandler : MonoBehaviour, IBeginDragHandler, IScrollHandler
{
    public void OnBeginDrag(PointerEventData eventData)
    {
        Debug.Log("Begin Drag");
    }

    public void OnScroll(PointerEventData eventData)
    {
        Debug.Log("Scrolling");
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
