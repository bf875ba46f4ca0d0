using System;
using UnityEngine;
using UnityEngine.EventSystems;

//This component adds OnClick and OnPointer(up/down) functionality, as well as an execute component on a click to a UI element.
//Easily reused by adding this component to the element and adding the desired code with a simple lambda operation after declaring the component for a button.
public class UIClick : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Set from code after adding the component; when it is unset, clicks do nothing.
    /// </summary>
    public Action<PointerEventData> OnClickAction { get; set; }


    /// <summary>
    /// Receives the pointer data so the handler can check which button was pressed or where.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        //Execute main action here
        OnClickAction?.Invoke(eventData);
    }

    /// <summary>
    /// Down and up are handled only so the element takes these events; no action is run.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }
}
