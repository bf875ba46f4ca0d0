using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// This component allows to easily add EnterAction and ExitAction functionality along with just adding the component to an object
// and declaring the EnterAction or ExitAction with a simple lambda operation after declaring the component for a button.
public class UIHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// Enter runs only when the object has no Button or its Button is interactable; exit always
    /// runs.
    /// </summary>
    public Action EnterAction { get; set; }
    public Action ExitAction { get; set; }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // A disabled button gets no hover effect, and the hovering flag stays false for it.
        if (GetComponent<Button>() == null || GetComponent<Button>().IsInteractable())
        {
            EnterAction?.Invoke();
            isPointerHovering = true;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Also runs after a blocked enter, so ExitAction must tolerate running without a matching
        // EnterAction.
        ExitAction?.Invoke();
        isPointerHovering = false;
    }

    /// <summary>
    /// Tracks an open hover so destroying the object mid-hover still runs ExitAction and does not
    /// leave a hover effect on screen.
    /// </summary>
    private bool isPointerHovering = false;
    private void OnDestroy()
    {
        if (isPointerHovering)
        {
            ExitAction?.Invoke();
            isPointerHovering = false;
        }
    }
}
