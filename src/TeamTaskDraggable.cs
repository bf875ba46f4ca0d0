/*
 * Drags a kicker from a team task table row or a filled task slot by spawning a copy widget that
 * follows the pointer. Begin-drag builds the copy and fills it from the source, drag moves it, and
 * end-drag or destruction returns it to the pool. TeamTaskDropZone reads DragObject during the
 * drop, so it must stay set until end-drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;




public class TeamTaskDraggable : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    #region Public Variables
    /// <summary>
    /// The spawned copy. It is null when nothing is being dragged, and then OnDrag and OnEndDrag do
    /// nothing.
    /// </summary>
    [HideInInspector] public GameObject DragObject;
    #endregion
    #region Serialized References

    [SerializeField] GameObject _kickerElementPrefab;
    [SerializeField] GameObject _draggableParentObject;
    #endregion

    #region Main Methods
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (gameObject.GetComponent<TeamTaskTableRow>() != null)
        {
            DragObject = Instantiate(_kickerElementPrefab, _draggableParentObject.transform);
            var taskKickerElement = DragObject.gameObject.GetComponent<KickerTaskElement>();
            var taskKickerRow = gameObject.GetComponent<TeamTaskTableRow>();

            SetKickerTaskElement(taskKickerElement, taskKickerRow);
        }
        else
        {
            // An empty slot has nothing to drag, so no copy is made.
            if (!GetComponent<TeamTaskElement>().EmptyBackround.activeInHierarchy)
            {
                DragObject = Instantiate(_kickerElementPrefab, _draggableParentObject.transform);

                var taskKickerElement = DragObject.gameObject.GetComponent<KickerTaskElement>();
                var taskKickerRow = gameObject.GetComponent<TeamTaskElement>().FilledSlot.GetComponent<KickerTaskElement>();

                SetKickerTaskElement(taskKickerElement, taskKickerRow);
            }
        }

        if (DragObject != null)
        {
            // Lets the drop zone under the copy receive pointer and drop events.
            DragObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (DragObject != null)
        {
            // The z of 50 is the distance from the camera at which the copy is placed in world
            // space.
            DragObject.transform.position = GUIManager.Instance.RefLib.MainCamera.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, 50));
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (DragObject != null)
        {
            DragObject.GetComponent<CanvasGroup>().blocksRaycasts = true;
            Pool.Destroy(DragObject);
            DragObject = null;
        }
    }
    #endregion

    #region Helper Methods
    private void OnDestroy()
    {
        // Releases the copy if the object is destroyed in the middle of a drag.
        if (DragObject != null)
        {
            Pool.Destroy(DragObject);
        }
    }

    private void SetKickerTaskElement(KickerTaskElement taskKickerElement, TeamTaskTableRow taskKickerRow)
    {
        taskKickerElement.ElementKicker = taskKickerRow.RowKicker;
        PortraitGenerator.instance.CreatePortrait(taskKickerRow.RowKicker, taskKickerElement.KickerPortrait.transform);
        taskKickerElement.KickerName.text = taskKickerRow.Name.ComponentText.text;
        // Copies the row's displayed texts into the form "(position / strength)".
        taskKickerElement.PositionStrength.text = "(" + taskKickerRow.Position.ComponentText.text + " / " + taskKickerRow.ActualStrength.ComponentText.text + ")";
    }

    private void SetKickerTaskElement(KickerTaskElement newtaskKickerElement, KickerTaskElement kickerElementToCopy)
    {
        newtaskKickerElement.ElementKicker = kickerElementToCopy.ElementKicker;
        PortraitGenerator.instance.CreatePortrait(kickerElementToCopy.ElementKicker, newtaskKickerElement.KickerPortrait.transform);
        newtaskKickerElement.KickerName.text = kickerElementToCopy.KickerName.text;
        // Builds the same format from the kicker's own data instead of the source's label text.
        newtaskKickerElement.PositionStrength.text = "(" + SettingsService.GetLocalizedToken( kickerElementToCopy.ElementKicker.newPosition.GetLocalizationKey()) + " / " + kickerElementToCopy.ElementKicker.GetDisplayValue(CoreSystem.StrengthTypes.ActualStrength) + ")";
    }
    #endregion
}
