using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

//This component adds OnClick and OnPointer(up/down) functionality, as well as an execute component on a click to a UI element.
//This code lacks of onPointerEnter and onPointerExit
public class UIClickv2 : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Hidden from the inspector because these are assigned from code at runtime.
    /// </summary>
    [HideInInspector] public UnityAction OnClick;
    [HideInInspector] public UnityAction OnMouseDown;
    [HideInInspector] public UnityAction OnMouseUp;

    /// <summary>
    /// Click fires only when down and up happen on the same element, so OnClick can differ from the
    /// down and up actions.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        //Execute main action here
        OnClick?.Invoke();
    }

    /// <summary>
    /// Runs on every press, even when the pointer is released elsewhere.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        OnMouseDown?.Invoke();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        OnMouseUp?.Invoke();
    }
}
