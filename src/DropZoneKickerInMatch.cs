/*
 * Turns a kicker's slot in the live-match lineup into a drop target for swaps and substitutions.
 * Pointer enter and exit highlight the slot and set or clear the dragged kicker's
 * PossibleNewParent. OnDrop checks drag permissions and the limit of 3 substitutions, then, when
 * either kicker is on the bench, shows a decision popup. Accepting starts the coroutine that
 * pauses the match engine, swaps transforms and lineup data, updates counter, icons and tackle
 * lists, then resumes the engine. draggedKicker, SubCounter, SubCounterText and lineUpScript are
 * fields written during OnDrop and read later by that coroutine, and pointer events also reassign
 * draggedKicker.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class DropZoneKickerInMatch : MonoBehaviour, IDropHandler,IPointerEnterHandler, IPointerExitHandler
{
    MatchManager matchManager;
    TacticBoard_TacticModeGUI lineUpScript;
    /// <summary>
    /// Copy of the user club's substitution count, taken at drop time; the coroutine increments
    /// this copy and shows it.
    /// </summary>
    int SubCounter;
    KickerInMatch draggedKicker;
    TextMeshProUGUI SubCounterText;

    public void OnPointerEnter(PointerEventData eventData)
    {
        KickerInMatch kim = GetComponent<KickerInMatch>();

        if (!kim.MatchKicker.onField)
            return;

        // Only draggable kickers of the user's own team are highlighted.
        if (kim != null && kim.isDraggable && !kim.EnemyKicker)
            kim.HighLightMe(true);

        if (eventData.dragging)
        {
            draggedKicker = eventData.pointerDrag.GetComponent<KickerInMatch>();

            // Goalkeepers never get a candidate parent; for others this slot's parent is recorded
            // as the place the dragged kicker may move to.
            if (draggedKicker != null && draggedKicker.MatchKicker.CurrentPosition != Kicker.NewPositions.GK && draggedKicker.isDraggable && !kim.EnemyKicker)
            {
                draggedKicker.PossibleNewParent = kim.transform.parent;
            }
        }
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        KickerInMatch kim = GetComponent<KickerInMatch>();

        if (kim != null && kim.isDraggable)
            kim.HighLightMe(false);

        if (eventData.dragging)
        {
            draggedKicker = eventData.pointerDrag.GetComponent<KickerInMatch>();
            // Leaving the slot during a drag withdraws the candidate parent set on enter.
            if (draggedKicker != null && draggedKicker.MatchKicker.CurrentPosition != Kicker.NewPositions.GK && draggedKicker.isDraggable)
                draggedKicker.PossibleNewParent = null;
        }
    }

    //OnDrop
    public void OnDrop(PointerEventData eventData)
    {
        Debug.Log("Running OnDrop");

        if (eventData.pointerDrag && eventData.pointerDrag.GetComponent<KickerInMatch>() != null)
        {
            if (eventData.pointerDrag.GetComponent<KickerInMatch>().EnemyKicker) //you can't swap enemy kicker, only swap with them
                return;

            // If either side is not draggable the candidate parent is cleared and the drop ends
            // without change.
            if (!eventData.pointerDrag.GetComponent<KickerInMatch>().isDraggable || !GetComponent<KickerInMatch>().isDraggable)
            {
                draggedKicker = eventData.pointerDrag.GetComponent<KickerInMatch>();
                if (draggedKicker != null)
                    draggedKicker.PossibleNewParent = null;
                return;
            }

            Debug.Log(eventData.pointerDrag.name + " dropped on " + gameObject.name);


            matchManager = GameManager.Instance.MatchMgr;
            // The counter array is indexed per club, so the user club's own slot is read.
            SubCounter = matchManager.UserMatchData.SubstitutionCounter[matchManager.UserMatchData.GetUserClubIndex()];

            lineUpScript = SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.TacticModeGUI;
            SubCounterText = lineUpScript.SubCounter;
            draggedKicker = eventData.pointerDrag.GetComponent<KickerInMatch>();
            MatchKickerCache matchKicker = GetComponent<KickerInMatch>().MatchKicker;



            // if substitution counter has been exhausted:
            if (!(SubCounter < 3))
            {
                if (!draggedKicker.MatchKicker.onField || !matchKicker.onField)
                {
                    StartCoroutine(GUIUtilities.TextBlink(SubCounterText));
                    ResetPossibleNewParent(draggedKicker);

                    GUIManager.Instance.PopUpMgr.SpawnWarningWindowInfo(SettingsService.GetLocalizedWord("Warning"), SettingsService.GetLocalizedText("SubstitutionsExhausted", LocalizationManager.Category.Phrases), PopUpManager.DisplayOption.None, PopUpManager.CallOrder.ActThenDespawn, null);
                    return;
                }
            }

            // Only a drop with a bench kicker on one side leads to the popup, so two on-field
            // kickers trigger nothing further here.
            if (draggedKicker != null && draggedKicker.MatchKicker.CurrentPosition != Kicker.NewPositions.GK)
            {
                if (!draggedKicker.MatchKicker.onField || !matchKicker.onField) // if one of the participating kickers are on the bench
                {
                    // A goalkeeper slot as target is excluded from substitutions.
                    if(!(matchKicker.CurrentPosition == Kicker.NewPositions.GK))
                    { 
                        // Prepare Warning PopUp:
                        draggedKicker.WaitingForSubstitutionDecision = true;

                        System.Action acceptCallback = () => MonoBehaviorExtensions.StartCoroutine<int>(this, WaitTillMatchEngineStopSubstituteAndStartMatchEngineAgain());
                        System.Action declineCallback = () => ResetPossibleNewParent(draggedKicker);
                        string warningText = SettingsService.GetLocalizedText("SubstitutionWarning", LocalizationManager.Category.Phrases);
                        warningText = warningText.Replace("XXX", draggedKicker.Kicker.LastName);
                        warningText = warningText.Replace("YYY", matchKicker.Kicker.LastName);
                        // Remaining substitutions after this one: SubCounter 1 gives 3 - 1 - 1 =
                        // 1.
                        warningText = warningText.Replace("ZZZ", ((3 - SubCounter) - 1).ToString()); 


                        GUIManager.Instance.PopUpMgr.SpawnWarningWindowDecision(SettingsService.GetLocalizedWord("Warning"), warningText, acceptCallback, declineCallback, PopUpManager.DisplayOption.None, PopUpManager.CallOrder.ActThenDespawn);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears the candidate parent and the pending-decision flag on the given kicker; does nothing
    /// for null.
    /// </summary>
    void ResetPossibleNewParent(KickerInMatch draggedKicker)
    {
        if (draggedKicker != null)
        {
            draggedKicker.PossibleNewParent = null;
            draggedKicker.WaitingForSubstitutionDecision = false;
        }
    }

    /// <summary>
    /// Swaps scene placement and lineup positions of this slot's kicker and the dragged one, then
    /// rewrites both name labels with their new positions.
    /// </summary>
    void SwapOnFieldKickers(KickerInMatch dropzoneKim)
    {
        transformSwap(transform, draggedKicker.transform, draggedKicker.StartParent, draggedKicker.StartPos);
        matchKickerDataSwap(dropzoneKim.MatchKicker, draggedKicker.MatchKicker);
        draggedKicker.NameText.text = draggedKicker.Kicker.LastName + " (" + SettingsService.GetLocalizedToken(draggedKicker.Kicker.MatchKicker.CurrentPosition.GetLocalizationKey()) + ")";
        dropzoneKim.NameText.text = dropzoneKim.Kicker.LastName + " (" + SettingsService.GetLocalizedToken(dropzoneKim.Kicker.MatchKicker.CurrentPosition.GetLocalizationKey()) + ")";
    }

    /// <summary>
    /// The target takes the dragged object's start parent and start position; the dragged object
    /// takes the target's old parent and position. Both are captured before reparenting because
    /// SetParent changes the target's parent.
    /// </summary>
    void transformSwap(Transform TargetTransform, Transform DraggedTransform, Transform StartParentOfDragged, Vector3 StartPositionOfDragged)
    {
        Transform draggedParent = TargetTransform.parent;
        Vector3 dropZonePosition = TargetTransform.position;

        TargetTransform.SetParent(StartParentOfDragged);
        DraggedTransform.SetParent(draggedParent);

        TargetTransform.position = StartPositionOfDragged;
        DraggedTransform.position = dropZonePosition;
    }

    /// <summary>
    /// The lineup swap is called with the positions from before the swap; afterwards the two
    /// CurrentPosition values are exchanged and the cluster lists are rebuilt from the updated
    /// lineup.
    /// </summary>
    void matchKickerDataSwap(MatchKickerCache TargetKicker, MatchKickerCache DraggedKicker)
    {
        matchManager.MatchDayData.UserLineUp.KickerPositionSwap(DraggedKicker.Kicker, TargetKicker.Kicker, DraggedKicker.CurrentPosition, TargetKicker.CurrentPosition);
        Kicker.NewPositions tempPos = DraggedKicker.CurrentPosition;
        DraggedKicker.CurrentPosition = TargetKicker.CurrentPosition;
        TargetKicker.CurrentPosition = tempPos;

        TargetKicker.MatchTeam.UpdateMatchKickerPositionClusterLists(matchManager.MatchDayData.UserLineUp);

        // When the target kicker is not on the field, this slot stops taking pointer events.
        if (!TargetKicker.onField)
            GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

    IEnumerator WaitTillMatchEngineStopSubstituteAndStartMatchEngineAgain()
    {
        Debug.Log("Running WaitTillMatchEngineStopSubstitute...");

        MatchEngineProcessor engine = SMUtils.Select<MatchEngineProcessor>().Owner;
        // Remembers whether the engine was running, so it is resumed only in that case or in
        // injury mode.
        bool engineWasCalculating = engine.IsCalculating;

        if (engineWasCalculating) // pause engine if it's active
            engine.VirtualPauseButtonPress(false);

        Debug.Log("DropZone is Waiting");
        // No data is swapped until the engine has actually stopped calculating.
        yield return new WaitUntil(() => !engine.IsCalculating);
        Debug.Log("DropZone goes on");


        // transformSwap
        transformSwap(transform, draggedKicker.transform, draggedKicker.StartParent, draggedKicker.StartPos);

        // matchKickerDataSwap, and UpdateHexDictParticipations of cells - only for leaving kicker
        MatchKickerCache matchKicker = GetComponent<KickerInMatch>().MatchKicker;
        matchKickerDataSwap(matchKicker, draggedKicker.MatchKicker);

        MatchLiveFeedGUI scriptRef = SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef;
        // The outgoing kicker is taken out of both tackle lists of every cell it occupies.
        foreach (GridCell gc in matchKicker.Kicker.MatchKicker.KickerCells.Keys)
        {
            gc.KickerListForTackles[0].Remove(matchKicker.Kicker.MatchKicker);
            gc.KickerListForTackles[1].Remove(matchKicker.Kicker.MatchKicker);
        }

        //make dropzone layout flexible again
        GetComponent<UnityEngine.UI.LayoutElement>().ignoreLayout = false;

        //increment sub counter
        SubCounter += 1;
        // Negative counts are shown as 0.
        int shownSubCount = SubCounter < 0 ? 0 : SubCounter;
        SubCounterText.text = shownSubCount.ToString();
        lineUpScript.NotePlayerDoneSubstitutions(draggedKicker.Kicker, matchKicker.Kicker);

        // update warning icons
        scriptRef.KickerToKickerInMatch[matchKicker.Kicker].SetInformationIcon(KickerInMatch.InformationIcon.SubstitutedOut);
        draggedKicker.SetInformationIcon(KickerInMatch.InformationIcon.SubstitutedIn);

        // update kickername text
        draggedKicker.NameText.text = draggedKicker.Kicker.LastName + " (" + SettingsService.GetLocalizedToken(draggedKicker.Kicker.MatchKicker.CurrentPosition.GetLocalizationKey()) + ")";

        // block raycasts on kicker that is being subbed
        scriptRef.KickerToKickerInMatch[matchKicker.Kicker].GetComponent<CanvasGroup>().blocksRaycasts = false;


        // START ENGINE AGAIN
        if (engineWasCalculating || scriptRef.InjuryModus)
        {
            engine.stateMachine.Owner.VirtualPauseButtonPress(false);
            yield return new WaitUntil(() => engine.IsCalculating);
        }
        // In injury mode the scoreboard returns to its main view and injury mode is switched off.
        if (scriptRef.InjuryModus)
        {
            SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.SBControl.EnqueueView(ScoreBoardControl.ScoreBoardView.Main);
            scriptRef.DeactivateInjuryModus();
        }

        // lastly reset booleans in both KiMs
        draggedKicker.WaitingForSubstitutionDecision = false;
    }
}
