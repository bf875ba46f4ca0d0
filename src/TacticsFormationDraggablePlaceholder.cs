/*
 * Lets the user drag a lineup placeholder across the tactics field and drop it on a position zone.
 * Begin-drag remembers the current parent, moves the widget under the field and turns the drop
 * zones on as raycast targets. Each drag step clamps the widget inside the field and records its
 * spot whenever the pointer is over a drop zone. End-drag snaps back to the last recorded spot,
 * reparents to the parent a drop zone may have assigned, and turns the zones off. A finished drag
 * also moves the current user to the Individual play style.
 */
using Enums.Tactics;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

#pragma warning disable


public class TacticsFormationDraggablePlaceholder : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{



    #region Public Variables

    /// <summary>
    /// Parent the widget returns to after a drag; TacticsFormationDropZone overwrites it when the
    /// pointer enters a zone.
    /// </summary>
    [HideInInspector] public Transform newParent = null;
    [HideInInspector] public Transform MainCanvas = null;
    public PlaceholderLib PlaceHolderLib;
    public TacticsFieldGUI TacticsFieldGUI;

    public bool clampToParent = true;
    #endregion

    #region Reference
    [SerializeField]
    FieldLibrary fieldlib;
    #endregion

    #region Private Variables
    [HideInInspector] public RectTransform thisRect;
    [HideInInspector] public RectTransform fieldRect;

    [HideInInspector]
    public Vector3 lastKnownValidPosition;
    private Vector3 pointerOffset;
    #endregion

    #region Main Methods
    public void Start()
    {
        thisRect = GetComponent<RectTransform>();
        // OnDrag needs both rects for clamping, so Start must have run before a drag begins.
        fieldRect = fieldlib.transform.GetComponent<RectTransform>();
        GetComponent<Image>().color = SettingsService.Instance.JerseyUtils.GetCurrentUserJerseyColor(true);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        newParent = transform.parent;
        transform.SetParent(fieldlib.transform);       //sets parent to FieldView so it can be draged everywhere on the field but not outside

        // Lets raycasts pass through the dragged widget so the zones beneath it receive pointer
        // enter events.
        GetComponent<CanvasGroup>().blocksRaycasts = false;


        ToggleDropZones(true);
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 move;

        // Converts the screen point into the field rectangle's local space, the same space the
        // widget uses while it is parented to the field.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(fieldRect, eventData.position, GUIManager.Instance.RefLib.MainCamera, out move);
        if (clampToParent)
        {
            // Keeps half the widget's width inside each side. With the field at x 0, a field width
            // of 800, a widget width of 100 and no pointer offset, x stays within -350 to 350.
            float x = Mathf.Clamp(move.x, fieldRect.localPosition.x - ((fieldRect.rect.width / 2f) - thisRect.sizeDelta.x / 2f) + pointerOffset.x, fieldRect.localPosition.x + ((fieldRect.rect.width / 2f) - thisRect.sizeDelta.x / 2f) + pointerOffset.x);
            // Vertically the margin is the widget's full height: with the field at y 0, a field
            // height of 600 and a widget height of 100 give -200 to 200.
            float y = Mathf.Clamp(move.y, (fieldRect.localPosition.y - (fieldRect.sizeDelta.y / 2)) + thisRect.sizeDelta.y + pointerOffset.y, fieldRect.localPosition.y + (fieldRect.sizeDelta.y / 2) - thisRect.sizeDelta.y + pointerOffset.y);

            transform.localPosition = new Vector3(x, y, transform.localPosition.z) - pointerOffset;
        }
        else
        {
            transform.localPosition = new Vector3(move.x, move.y, transform.localPosition.z);
        }


        // if pointer is within screen bonds
        if (eventData.position.x > 0 && eventData.position.x < Screen.width && eventData.position.y > 0 && eventData.position.y < Screen.height)
        {
            // if it's raycasting somethign
            if (eventData.pointerCurrentRaycast.gameObject != null)
            {
                // if the raycast is not on a dropzone, then don't update lastknownvalidposition
                if (eventData.pointerCurrentRaycast.gameObject.GetComponent<TacticsFormationDropZone>())
                {
                    // The spot is remembered only here. Releasing anywhere else returns the widget
                    // to the last zone position it crossed, or to whatever value the field held
                    // before the drag.
                    lastKnownValidPosition = transform.localPosition;
                }
            }
        }
        // else if pointer is out of the screen bonds, don't update lastknownvalidposition

    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Set while the widget is still a child of the field; SetParent below keeps the world
        // position, so the snapped spot holds under the new parent.
        transform.localPosition = lastKnownValidPosition;

        transform.SetParent(newParent);
        GetComponent<CanvasGroup>().blocksRaycasts = true;

        ToggleDropZones(false);

        // Runs on every drag end, even when the widget goes back to its old zone.
        SetPlaystyleToIndividual();
    }
    #endregion

    #region Helper Methods
    void SetPlaystyleToIndividual()
    {
        // Only objects whose name contains PlaceHolderGlyph switch the play style.
        if (GameManager.Instance != null && GameManager.Instance.GetCurrentUser() != null && this.name.Contains("PlaceHolderGlyph"))
        {
            var user = GameManager.Instance.GetCurrentUser();
            LOG.PrintSingle("IS PlaceHolderGlyph");

            if (user.userSettings.SelectedPlayStyle != Enums.Tactics.PlayStyle.ID.Individual)
            {
                // The formation is read before switching, because afterwards GetSelectedPlayStyle
                // returns the Individual style, which then receives the same formation.
                int formation = user.userSettings.GetSelectedPlayStyle().SelectedFormation;
                user.userSettings.SelectedPlayStyle = Enums.Tactics.PlayStyle.ID.Individual;
                user.userSettings.GetSelectedPlayStyle().SetFormation(formation);
                TacticsFieldGUI.PlayingSystemsView.updatePlaystyle(Enums.Tactics.PlayStyle.ID.Individual);
            }


        }
    }
    void ToggleDropZones(bool state)
    {
        TacticsFormationDropZone[] dropZones = fieldlib.GetComponentsInChildren<TacticsFormationDropZone>();
        foreach (TacticsFormationDropZone dropZone in dropZones)
        {
            // Skips zones that are themselves draggable placeholders, so their raycast setting
            // stays unchanged.
            if (dropZone.gameObject.GetComponent<TacticsFormationDraggablePlaceholder>() == null)
            {
                dropZone.gameObject.GetComponent<Image>().raycastTarget = state;
            }
        }
    }
    #endregion
}
