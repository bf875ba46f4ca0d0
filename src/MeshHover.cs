/*
 * Turns EventSystem pointer enter, exit and click events on this object into optional delegate
 * calls. Handlers left null are skipped. For a mesh rather than UI, Unity needs a collider and a
 * PhysicsRaycaster for these events to arrive.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MeshHover : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler {
    public System.Action EnterAction;
    public System.Action ExitAction;
    public System.Action ClickAction;

    void Start() {

    }
    void Update() {
    }

    public void OnPointerExit(PointerEventData eventData) {
        if(ExitAction != null) {
            ExitAction.Invoke();
        }
    }
    public void OnPointerEnter(PointerEventData eventData) {
        if(EnterAction != null) {
            EnterAction.Invoke();
        }
    }

    public void OnPointerClick(PointerEventData eventData) {
        if(ClickAction != null) {
            ClickAction.Invoke();
        }
    }
}
