/*
 * Lets a lineup slot be dragged with the pointer between field positions, the bench and the kicker
 * list, and then either commits or reverts the move when the drag ends. OnBeginDrag records where
 * the handle came from and leaves a dimmed ghost copy in its place. It then lifts the handle onto
 * the field panel and opens the drop zones to raycasts, and OnDrag keeps the handle under the
 * pointer. Drop zones write the target into newParent during their OnDrop, and OnEndDrag reads it
 * to swap kicker glyphs, move the handle or call ResetPosition. After the drop it rebuilds the
 * lineup with lu.BuildLineUp and refreshes the GUI. In the substitution popup, bench-to-field
 * swaps are recorded as substitutions only while allowances remain.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.UI;

public class DraggablePlaceHolder : MonoBehaviour, IBeginDragHandler
, IDragHandler, IEndDragHandler
{

    [Header("Player-Information")]
    public GameObject KickerDetails;

    [Header("Location-Information")]
    public Transform newParent;

    /// <summary>
    /// StartParent, StartPosition and startSiblingsIndex are captured in OnBeginDrag and are
    /// exactly what ResetPosition restores.
    /// </summary>
    public Transform StartParent;
    public Transform CurrentParent;

    /// <summary>
    /// Kicker and Original are copied from a LinkedObjects child at drag start; when there is none
    /// they keep the values from an earlier drag.
    /// </summary>
    public Kicker Kicker;

    public GameObject Original;

    public Transform MainCanvas;
    /// <summary>
    /// Created by CreateGhost in OnBeginDrag and destroyed at the start of OnEndDrag.
    /// </summary>
    private GameObject ghost;

    public LineUpGUI lu;
    public Vector3 StartPosition;
    /// <summary>
    /// True unless the handle's parent is named "BenchPanel"; it selects whether the sibling index
    /// is stored and whether the ghost copies the handle's world position.
    /// </summary>
    public bool sourceIsField;

    public PlaceholderLib PlaceHolderLib;

    /// <summary>
    /// Only written for drags that start on the bench, so a field drag restores whatever index was
    /// stored last.
    /// </summary>
    private int startSiblingsIndex;

    /// <summary>
    /// Layout element of the handle's second child, the kicker glyph; it ignores layout while
    /// dragging and is handed back to layout when the drag ends.
    /// </summary>
    private LayoutElement childLE;

    /// <summary>
    /// A variant handle uses variantGhostPrefab for its ghost without dimming, and it is reverted
    /// in OnEndDrag unless released over a DropZonePlaceHolder.
    /// </summary>
    public bool variant = false;

    public GameObject variantGhostPrefab;

    public void OnBeginDrag(PointerEventData eventData)
    {
        StartParent = transform.parent;
        StartPosition = transform.position;
        // newParent starts as the current parent, so a release where no drop zone ran OnDrop is
        // judged against the original slot.
        newParent = transform.parent;

        if (gameObject.transform.parent.name == "BenchPanel")
        {
            sourceIsField = false;
            startSiblingsIndex = transform.GetSiblingIndex();
        }
        else
        {
            sourceIsField = true;
        }

        // The ghost is created before reparenting so it takes the handle's original parent and
        // sibling index and holds its place there.
        CreateGhost();
        // The handle is lifted onto the field panel so it can travel across both bench and field
        // panels while dragged.
        transform.SetParent(lu.FieldPanel.transform);

        if (GetComponentInChildren<LinkedObjects>() != null)
        {
            Kicker = GetComponentInChildren<LinkedObjects>().kicker;
            Original = GetComponentInChildren<LinkedObjects>().LinkedObject;
            if (GetComponentInChildren<LineUpKickerLib>())
            {
                GetComponentInChildren<LineUpKickerLib>().SwitchLayout(false);
            }
            // UpdateLayoutElement reads GetChild(1), so this relies on the glyph being the
            // handle's second child.
            UpdateLayoutElement();
        }
        // Raycasts must pass through the dragged handle to reach the drop zone beneath it;
        // otherwise no OnDrop would fire on the targets.
        GetComponent<CanvasGroup>().blocksRaycasts = false;
        ActivateDropZones(true);
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Latches whichever button first held during the drag; the other button cannot take over
        // until OnEndDrag resets the value to -1.
        if (Input.GetMouseButton(0) && MouseButtonControl.lastMouseButton != 1)
        {
            MouseButtonControl.lastMouseButton = 0;
        }
        else if (Input.GetMouseButton(1) && MouseButtonControl.lastMouseButton != 0)
        {
            MouseButtonControl.lastMouseButton = 1;
        }

        Vector3 mousePos;

        // ScreenToWorldPoint uses z as distance from the main camera, so the handle is placed 50
        // units away in the substitution popup and 100 units away on other lineup screens.
        if (lu is SubstitutionPopupGUI)
        {
            mousePos = GUIManager.Instance.RefLib.MainCamera.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, 50));
        }
        else
        {
            mousePos = GUIManager.Instance.RefLib.MainCamera.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, 100));
        }

        transform.position = mousePos;
        // worldPositionStays is true, so the position set just above survives the reparent.
        transform.SetParent(lu.FieldPanel.transform, true);

        if (transform.childCount > 1)
        {
            // The glyph ignores layout during the drag, so it must be moved along explicitly.
            transform.GetChild(1).position = mousePos;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        LOG.PrintSingle("OnEndDrag()", LOG.COLOR.none, "#LOG ");
        MouseButtonControl.lastMouseButton = -1;

        // DestroyImmediate removes the ghost from the hierarchy at once, before any lineup is
        // rebuilt below.
        DestroyImmediate(ghost);

        #region Handle is not dropped on a DropZone
        if (newParent == null)
        {
            // ResetPosition also turns drop zone raycasts off, so this early return leaves no
            // zones open.
            ResetPosition();
            LineUp lineup = lu.BuildLineUp(false);

            if (lu is SubstitutionPopupGUI)
            {
                (lu as SubstitutionPopupGUI).UpdateGUI(lineup);
            }
            else
            {
                lu.UpdateGUI(lineup);
            }
            return;
        }
        #endregion

        #region if variant, check if it was dropped on a DropZone
        if (variant)
        {
            if (eventData.pointerCurrentRaycast.gameObject == null ||
                (eventData.pointerCurrentRaycast.gameObject != null && eventData.pointerCurrentRaycast.gameObject.GetComponent<DropZonePlaceHolder>() == null))
                ResetPosition();
        }
        #endregion

        #region Handle is dropped on keeperpanel
        // A handle dropped onto the keeper panel itself is always reverted.
        if (newParent.gameObject == lu.FieldLib.keeperPanel)
        {
            ResetPosition();
        }
        #endregion

        #region Handle is dropped on another Handle
        else if (newParent.gameObject.GetComponent<DraggablePlaceHolder>() != null)
        {
            // Swap of glyphs, e.g. handle [bg, A] onto target [bg, B]: B moves here giving [bg, A,
            // B]; after the reset GetChild(1)=A moves to the target, leaving [bg, B] and [bg, A].
            // A target without a glyph just receives A.
            if (newParent.childCount > 1)
            {
                Transform child = newParent.GetChild(1);

                #region if is substitutionpopup
                if (lu is SubstitutionPopupGUI)
                {
                    SubstitutionPopupGUI sp = lu as SubstitutionPopupGUI;

                    // Only swaps that cross the bench boundary count: a field handle onto a handle
                    // sitting on the bench, or a bench handle onto one off the bench.
                    if ((sourceIsField && newParent.parent.gameObject == lu.benchPanel) ||
                         (StartParent == lu.benchPanel.transform && newParent.parent.gameObject != lu.benchPanel))
                    {

                        // Allowed while substitutions remain and either phases remain or
                        // SubstitutionPhaseReduced is set, or when one of the two kickers already
                        // appears in TempSubstitution on the side that matches this direction.
                        if ((sp.LoadLineUpManager.SubstitutionCountValue > 0 && (sp.LoadLineUpManager.PhrasesCountValue > 0 || sp.LoadLineUpManager.SubstitutionPhaseReduced)) ||
                            (sourceIsField && newParent.parent.gameObject == lu.benchPanel && (sp.LoadLineUpManager.TempSubstitution.ContainsValue(child.GetComponent<LinkedObjects>().kicker) || sp.LoadLineUpManager.TempSubstitution.ContainsKey(Kicker) )) ||
                            (StartParent == lu.benchPanel.transform && newParent.parent.gameObject != lu.benchPanel &&( sp.LoadLineUpManager.TempSubstitution.ContainsValue(Kicker) || sp.LoadLineUpManager.TempSubstitution.ContainsKey(child.GetComponent<LinkedObjects>().kicker)))

                           )
                        {

                            if (sourceIsField && newParent.parent.gameObject == lu.benchPanel)
                            {
                                // Both calls pass the field kicker first and the bench kicker
                                // second.
                                sp.NoteSubstitution(Kicker, child.GetComponent<LinkedObjects>().kicker);
                            }
                            else if (StartParent == lu.benchPanel.transform && newParent.parent.gameObject != lu.benchPanel)
                            {
                                sp.NoteSubstitution(child.GetComponent<LinkedObjects>().kicker, Kicker);
                            }
                        }
                        else
                        {
                            // The refusal path reverts, refreshes, closes the drop zones and
                            // restores layout itself, then returns before any swap and before the
                            // play style can change.
                            ResetPosition();
                            LineUp lineup = lu.BuildLineUp(false);

                            if (lu is SubstitutionPopupGUI)
                            {
                                sp.UpdateGUI(lineup);
                            }
                            else
                            {
                                lu.UpdateGUI(lineup);
                            }
                            ActivateDropZones(false);
                            if (childLE != null)
                            {
                                childLE.ignoreLayout = false;
                            }
                            GUIManager.Instance.PopUpMgr.SpawnWarningWindowInfo(SettingsService.GetLocalizedWord("Warning"), SettingsService.GetLocalizedText("SubstitutionsExhausted", LocalizationManager.Category.Phrases),
                            PopUpManager.DisplayOption.None, PopUpManager.CallOrder.ActThenDespawn);

                            return;
                        }
                    }
                }
                #endregion
                child.SetParent(transform);
            }
            ResetPosition();
            if (transform.childCount > 1)
            {
                transform.GetChild(1).SetParent(newParent);
            }
        }
        #endregion

        #region Handle is dropped on BenchPanel
        else if (newParent.gameObject == lu.benchPanel)
        {
            ResetPosition();
        }
        #endregion

        #region Handle is dropped on kicker list
        else if (newParent.gameObject == lu.kickerListPanel && Kicker != null)
        {
            ResetPosition();
            if (transform.childCount > 2)
            {
                transform.GetChild(1).SetParent(newParent);
            }
        }
        #endregion

        #region Handle is dropped on field
        else if (StartParent.parent.parent == newParent.parent.parent)
        {
            // A keeper-panel target was handled above, so here a handle that started on the keeper
            // panel is always reverted, and any other handle moves.
            if (!(StartParent.gameObject == lu.FieldLib.keeperPanel) || newParent.gameObject == lu.FieldLib.keeperPanel)
            {
                transform.SetParent(newParent);
                // ResetPosition is not called on this path, so raycasts on the handle are restored
                // here.
                GetComponent<CanvasGroup>().blocksRaycasts = true;
            }
            else
            { 
                ResetPosition();
            }
        }
        #endregion

        #region Handle is not placed on any of the accepted objects -> ResetPosition
        else
        {
            ResetPosition();
        }
        #endregion

        LineUp lineUp = lu.BuildLineUp(false);

        if (lu is SubstitutionPopupGUI)
        {
            (lu as SubstitutionPopupGUI).UpdateGUI(lineUp);
        }
        else
        {
            lu.UpdateGUI(lineUp);
        }

        ActivateDropZones(false);
        if (childLE != null)
        {
            childLE.ignoreLayout = false;
        }

        // Runs last so it compares the final position against StartPosition; every revert restores
        // StartPosition and therefore leaves the play style untouched.
        SetPlaystyleToIndividual();
    }

    private void SetPlaystyleToIndividual()
    {
        if (GameManager.Instance != null)
        {
            if (GameManager.Instance.GetCurrentUser() != null && transform.position != StartPosition &&
            GameManager.Instance.GetCurrentUser().userSettings.SelectedPlayStyle != Enums.Tactics.PlayStyle.ID.Individual)
            {
                GameManager.Instance.GetCurrentUser().userSettings.SelectedPlayStyle = Enums.Tactics.PlayStyle.ID.Individual;
                // Switching to Individual also sets formation 0 on the newly selected play style.
                GameManager.Instance.GetCurrentUser().userSettings.GetSelectedPlayStyle().SetFormation(0);
            }
        }
    }

    public void UpdateLayoutElement()
    {
        // Throws if the handle has fewer than two children.
        childLE = transform.GetChild(1).gameObject.GetComponent<LayoutElement>();
        if (childLE != null)
        {
            childLE.ignoreLayout = true;
        }
    }
    public void SetIgnoreLayout(bool ignore)
    {
        if(childLE != null)
        {
            childLE.ignoreLayout = ignore;
        }
    }

    private void ActivateDropZones(bool on)
    {
        DropZonePlaceHolder[] dropzones = lu.FieldPanel.GetComponentsInChildren<DropZonePlaceHolder>();
        foreach (DropZonePlaceHolder d in dropzones)
        {
            // Drop zones that are themselves draggable handles keep their Image raycast state
            // untouched.
            if (d.gameObject.GetComponent<DraggablePlaceHolder>() == null)
            {
                d.gameObject.GetComponent<Image>().raycastTarget = on;
            }
        }
    }



    public void ResetPosition()
    {
        transform.SetParent(StartParent);
        // Restores the stored sibling index so a bench handle returns to its place in the bench
        // order.
        transform.SetSiblingIndex(startSiblingsIndex);
        transform.position = StartPosition;
        GetComponent<CanvasGroup>().blocksRaycasts = true;
        DropZonePlaceHolder[] dropzones = lu.FieldPanel.GetComponentsInChildren<DropZonePlaceHolder>();
        foreach (DropZonePlaceHolder d in dropzones)
        {
            if (d.gameObject.GetComponent<DraggablePlaceHolder>() == null)
            {
                // Same closing of drop zones as ActivateDropZones(false).
                d.gameObject.GetComponent<Image>().raycastTarget = false;
            }
        }
    }

    private void CreateGhost()
    {
        ghost = Instantiate(variant ? variantGhostPrefab : gameObject, transform);
        // Instantiated under the handle, then moved beside it while the handle is still in its
        // original parent.
        ghost.transform.SetParent(transform.parent);
        // The ghost must never catch a raycast, or it could take the drop meant for the zone
        // beneath.
        ghost.GetComponent<Image>().raycastTarget = false;
        if (!variant)
        {
            // Every image and text is dimmed to black at alpha 0.3 and made raycast-transparent.
            ghost.GetComponent<Image>().color = new Color(0, 0, 0, 0.3f);
            foreach (Image image in ghost.GetComponentsInChildren<Image>())
            {
                image.raycastTarget = false;
                image.color = new Color(0, 0, 0, 0.3f);
            }
            foreach (TextMeshProUGUI text in ghost.GetComponentsInChildren<TextMeshProUGUI>())
            {
                text.raycastTarget = false;
                text.color = new Color(0, 0, 0, 0.3f);
            }
        }
        ghost.transform.SetSiblingIndex(transform.GetSiblingIndex());
        // Field ghosts copy the handle's world position, while bench ghosts rely on the sibling
        // index set just above.
        if (sourceIsField)
        {
            ghost.transform.position = transform.position;
        }
    }

}
