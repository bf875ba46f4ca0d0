/*
 * Lets a row be dragged by cloning it as a ghost that follows the pointer and is destroyed when
 * the drag ends. The drop target reads AssignedTrainingWeek from the original row, which the event
 * system reports as the dragged object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(RectTransform))]
public class TrainingPlanRow : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public bool IsDraggable = true;

    [HideInInspector]
    public TrainingWeek AssignedTrainingWeek;

    GameObject ghost;
    RectTransform ghostRect;

    Vector2 offset;

    [SerializeField]
    Vector2 additionalDragOffset;

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (IsDraggable)
        {
            ghost = Instantiate(gameObject, transform.parent.parent);
            ghostRect = ghost.GetComponent<RectTransform>();
            ghostRect.sizeDelta = gameObject.GetComponent<RectTransform>().sizeDelta;
            // The ghost sits right of the pointer by half its width plus the inspector offset: a
            // 200-wide row with zero extra offset is shifted by 100.
            offset = new Vector2(ghostRect.sizeDelta.x / 2, 0) + additionalDragOffset;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (IsDraggable)
        {
            var dropPosition = transform.parent.parent.GetComponent<RectTransform>();
            Vector2 localMousePos;
            // The pointer is converted into the grandparent's local space, the same transform the
            // ghost was parented under, so localPosition lines up.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(dropPosition, eventData.position, GUIManager.Instance.RefLib.MainCamera, out localMousePos);

            ghostRect.localPosition = localMousePos + offset;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (IsDraggable)
        {
            Pool.Destroy(ghost);
        }
    }
}
