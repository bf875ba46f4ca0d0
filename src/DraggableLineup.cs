/*
 * Lets the user drag a kicker's on-field marker between slots of a line-up screen or the
 * substitution popup. OnBeginDrag refuses injured kickers and blinks their red cross; otherwise it
 * records the marker's parent, moves the marker onto a canvas and disables every kicker detail
 * button. OnDrag records which mouse button drives the drag and keeps the marker under the
 * pointer. OnEndDrag drops the marker into parentToReturnTo and swaps out any kicker already
 * sitting in that placeholder. In the substitution popup it checks substitution limits first, then
 * either records the substitution or reverts with a warning, before rebuilding the line-up and
 * re-enabling the buttons.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DraggableLineUp : MonoBehaviour, IBeginDragHandler, IDragHandler , IEndDragHandler
{

    public GameObject kickerOnField;
    public Transform parentToReturnTo;
    public Transform startParent;
    public Transform placeHolderParent;
    public Kicker kicker;
    public Transform Canvas;
    public LineUpGUI lu;
    /// <summary>
    /// Set when a drag starts on an injured kicker, so OnDrag and OnEndDrag do nothing for that
    /// drag; OnEndDrag clears it again.
    /// </summary>
    bool kickerIsInjured;

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Injury is read from the kicker linked to the dragged marker, not from the kicker field
        // of this component.
        if (kickerOnField.GetComponent<LinkedObjects>().kicker.Injured)
        {
            kickerIsInjured = true;
            var redCross = this.GetComponent<KickerDetailsLib>().Status.transform.GetChild(0).GetComponent<Image>();
            StartCoroutine(GUIUtilities.AlphaBlink(redCross));
            return;
        }

        // Both parents start as the current slot, so if parentToReturnTo is still unchanged when
        // the drag ends, the marker goes back to where it came from.
        startParent = parentToReturnTo = kickerOnField.transform.parent;

        // Canvas is resolved only while it is still null, so the first drag fixes it for all later
        // drags: the popup anchor inside the substitution popup, else the main canvas.
        if (Canvas == null && lu is SubstitutionPopupGUI)//Substitute
        {
            Canvas = GameManager.Instance.GUIMgr.PopUpMgr.PopUpAnchor.transform;
        }
        else if (Canvas == null)
        {
            Canvas = GameManager.Instance.GUIMgr.RefLib.MainCanvas.transform;
        }

        kickerOnField.transform.SetParent(Canvas);
        // With raycasts no longer blocked, pointer events pass through the dragged marker to
        // whatever lies beneath it; OnEndDrag turns blocking back on.
        kickerOnField.GetComponent<CanvasGroup>().blocksRaycasts = false;
        // The detail buttons stay disabled for the whole drag, and every path through OnEndDrag
        // that follows a started drag re-enables them.
        foreach (var kicker in lu.kickerDetailsObjects)
        {
            kicker.Value.GetComponent<Button>().interactable = false;
        }

        kickerOnField.GetComponent<LineUpKickerLib>().SwitchLayout(false);
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Only the first button that moves the drag is recorded (0 for left, 1 for right), because
        // a value already set for the other button is never overwritten; OnEndDrag resets it to
        // -1.
        if (Input.GetMouseButton(0) && MouseButtonControl.lastMouseButton != 1)
        {
            MouseButtonControl.lastMouseButton = 0;
        }
        else if (Input.GetMouseButton(1) && MouseButtonControl.lastMouseButton != 0)
        {
            MouseButtonControl.lastMouseButton = 1;
        }
        

        if (kickerIsInjured)
        {
            return;
        }

        // The marker is activated on every drag frame because OnEndDrag hides it when it is
        // dropped back on the kicker list's parent.
        kickerOnField.SetActive(true);

        LayoutRebuilder.ForceRebuildLayoutImmediate(kickerOnField.GetComponent<LineUpKickerLib>().NameTextOnFieldBorder.gameObject.GetComponent<RectTransform>());

        // The z value is the distance from the camera at which the pointer is projected: 50 inside
        // the substitution popup, 100 otherwise. For example, a pointer at (400, 300) places the
        // marker at the world point 100 units in front of the main camera.
        if (lu is SubstitutionPopupGUI)
        {
            kickerOnField.transform.position = GUIManager.Instance.RefLib.MainCamera.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, 50));
        }
        else
        {
            kickerOnField.transform.position = GUIManager.Instance.RefLib.MainCamera.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, 100));
        }
            
    }


    public void OnEndDrag(PointerEventData eventData)
    {
        LOG.PrintSingle("OnEndDrag()", LOG.COLOR.none, "#LOG ");
        // The recorded mouse button is cleared before the injured check, so it is reset even when
        // the drag did nothing.
        MouseButtonControl.lastMouseButton = -1;

        if (kickerIsInjured)
        {
            kickerIsInjured = false;
            return;
        }

        // Dropping on the kicker list panel's parent hides the marker, leaving the kicker only in
        // the list.
        if (this.parentToReturnTo.gameObject == lu.kickerListPanel.transform.parent.gameObject)
        {
            kickerOnField.SetActive(false);
        }

        kickerOnField.transform.SetParent(parentToReturnTo);
        kickerOnField.GetComponent<CanvasGroup>().blocksRaycasts = true;

        // The dropped marker has just been appended as the last child. More than two children on a
        // placeholder therefore means the slot was already occupied, and the child at index 1 is
        // taken as that previous occupant.
        if (parentToReturnTo.childCount > 2 && parentToReturnTo.gameObject.GetComponent<DraggablePlaceHolder>() != null)//if placeholder is in the place
        {
            var benchDraggedToField = parentToReturnTo.GetChild(1);
            var benchKicker = benchDraggedToField.gameObject.GetComponent<LinkedObjects>().LinkedObject;


            if (lu is SubstitutionPopupGUI)//check if substituting is valid
            {
                var lineUpPopup = lu as SubstitutionPopupGUI;

                // Only a move that crosses the bench boundary counts as a substitution, either
                // field to bench or bench to field; moves within the field or within the bench
                // skip these checks.
                if ((startParent.parent != lu.benchPanel.transform && parentToReturnTo.parent.gameObject == lu.benchPanel) ||  (startParent.parent == lu.benchPanel.transform && parentToReturnTo.parent.gameObject != lu.benchPanel))
                {
                    // A crossing move is allowed if substitutions remain together with phases (or
                    // a reduced substitution phase), or if the pair involved already appears in
                    // TempSubstitution. That lookup checks the field-side kicker as a key and the
                    // bench-side kicker as a value.
                    if ((lineUpPopup.LoadLineUpManager.SubstitutionCountValue > 0 && (lineUpPopup.LoadLineUpManager.PhrasesCountValue > 0 || lineUpPopup.LoadLineUpManager.SubstitutionPhaseReduced)) ||
                        (startParent.parent != lu.benchPanel.transform && parentToReturnTo.parent.gameObject == lu.benchPanel && (lineUpPopup.LoadLineUpManager.TempSubstitution.ContainsKey(kicker) || lineUpPopup.LoadLineUpManager.TempSubstitution.ContainsValue(benchDraggedToField.GetComponent<LinkedObjects>().kicker))) ||
                        (startParent.parent == lu.benchPanel.transform && parentToReturnTo.parent.gameObject != lu.benchPanel && (lineUpPopup.LoadLineUpManager.TempSubstitution.ContainsValue(kicker) || lineUpPopup.LoadLineUpManager.TempSubstitution.ContainsKey(benchDraggedToField.GetComponent<LinkedObjects>().kicker))))
                    {

                        // NoteSubstitution always receives the field-side kicker first and the
                        // bench-side kicker second, whichever direction the drag went.
                        if (startParent.parent != lu.benchPanel.transform && parentToReturnTo.parent.gameObject == lu.benchPanel)
                        {
                            lineUpPopup.NoteSubstitution(kicker, benchDraggedToField.GetComponent<LinkedObjects>().kicker);
                        }
                        else if(startParent.parent == lu.benchPanel.transform && parentToReturnTo.parent.gameObject != lu.benchPanel)
                        {
                            lineUpPopup.NoteSubstitution(benchDraggedToField.GetComponent<LinkedObjects>().kicker, kicker);
                        }
                    }
                    else//if substitution is invalid
                    {
                        if (startParent.parent != lu.benchPanel.transform && parentToReturnTo.parent.gameObject == lu.benchPanel || startParent.parent == lu.benchPanel.transform && parentToReturnTo.parent.gameObject != lu.benchPanel)
                        {
                            // Reverts a refused substitution: the marker goes back to its start
                            // slot, the line-up is rebuilt, the buttons come back and a warning
                            // appears. The early return also skips the occupant swap below.
                            kickerOnField.transform.SetParent(startParent);
                            var linevalid = lu.BuildLineUp(false);
                            lineUpPopup.UpdateGUI(linevalid);
                            foreach (var kicker in lu.kickerDetailsObjects)
                            {
                                kicker.Value.GetComponent<Button>().interactable = true;
                            }
                            GUIManager.Instance.PopUpMgr.SpawnWarningWindowInfo(SettingsService.GetLocalizedWord("Warning"), SettingsService.GetLocalizedText("SubstitutionsExhausted", LocalizationManager.Category.Phrases), PopUpManager.DisplayOption.None, PopUpManager.CallOrder.ActThenDespawn);
                            return;
                        }
                    }
                }
            }

            // The previous occupant moves into the dragged marker's starting slot, so the two
            // kickers trade places.
            benchDraggedToField.SetParent(startParent);
            benchDraggedToField.gameObject.SetActive(startParent != lu.kickerListPanel);
        }

        LineUp lineup;

        // The line-up is rebuilt from the current slot arrangement, and the popup receives it
        // through its own type's UpdateGUI.
        lineup = lu.BuildLineUp(false);
        
        if (lu is SubstitutionPopupGUI)
        {
            (lu as SubstitutionPopupGUI).UpdateGUI(lineup);
        }
        else
        {
            lu.UpdateGUI(lineup);
        }

        // Restores the detail buttons disabled in OnBeginDrag.
        foreach (var kicker in lu.kickerDetailsObjects)
        {
            kicker.Value.GetComponent<Button>().interactable = true;
        }
    }

}
