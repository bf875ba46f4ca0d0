/*
 * Marks a UI area as a drop target. When the pointer enters it while a kicker is being dragged, it
 * registers itself as that kicker's hovered zone, which OnEndDrag reads to decide where the kicker
 * lands. Leaving the area changes nothing, so the last zone entered stays registered.
 */
namespace MoveEditor.UI.Navigation
{
    using UnityEngine.EventSystems;
    using UnityEngine;

    public class DropZoneMoveEditor : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField]
        private MoveEditorManager moveEditorManager;

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (moveEditorManager.CurrentDraggedKicker != null)
            {
                moveEditorManager.CurrentDraggedKicker.HoveredDropZone = this;
                Debug.Log("Entered: " + this.gameObject);
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            return;
        }
    }
}
