/*
 * Makes a kicker list entry, which also carries a DraggableLineUp, react to lineup handles dragged
 * over it. While a DraggablePlaceHolder hovers, it previews the entry's glyph on the handle. An
 * empty handle either receives the entry's kickerOnField glyph or a clone kept in duplicate, and
 * the handle's position preference and position label are refreshed. OnPointerExit takes the glyph
 * back or drops the clone. OnDrop in the substitution popup records a bench-to-field swap when
 * allowances permit and hands the glyph to the handle. Outside the popup, OnDrop reverts the
 * handle.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class DropZoneKickerList : MonoBehaviour, IDropHandler
,IPointerEnterHandler, IPointerExitHandler
{
    public LineUpGUI lu;
    /// <summary>
    /// A temporary clone of the entry's glyph, removed through Pool on pointer exit or on drop.
    /// </summary>
    private GameObject duplicate;

    /// <summary>
    /// Cached in Start from the DraggableLineUp on this object, so that component must be present.
    /// </summary>
    private GameObject kickerOnField;
    private KickerOnFieldLib kickerOnFieldLib;

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (eventData.pointerDrag == null)
        {
            HighLightKickerOnField(true);
            return;
        }

        DraggableLineUp drag = GetComponent<DraggableLineUp>();
        DraggablePlaceHolder drop = eventData.pointerDrag.GetComponent<DraggablePlaceHolder>();

        if (drop != null)
        {
            // A handle carrying a glyph is checked against the slot that currently holds this
            // entry's glyph.
            if (drop.transform.childCount > 1)
            {
                if (lu is SubstitutionPopupGUI)
                {
                    (lu as SubstitutionPopupGUI).CheckPositionPreference(drop.transform.GetChild(1).gameObject, drag.kickerOnField.transform.parent.gameObject);
                }
                else
                {
                    lu.CheckPositionPreference(drop.transform.GetChild(1).gameObject, drag.kickerOnField.transform.parent.gameObject);
                }
                lu.SetIsOnPosition(drop.transform.GetChild(1).gameObject, drag.kickerOnField.transform.parent.gameObject);
            }

            // When the glyph still sits beside this entry, it is moved into the empty handle and
            // shown. When it sits elsewhere, a clone is shown instead.
            if (drop.Kicker == null && drag.kickerOnField.transform.parent == transform.parent)
            {
                kickerOnField.SetActive(true);
                kickerOnField.transform.SetParent(drop.transform);
                // Takes the glyph out of layout so it follows the handle.
                drop.UpdateLayoutElement();

                lu.CheckPositionPreference(kickerOnField.gameObject, drop.transform.parent.gameObject);
                lu.SetIsOnPosition(kickerOnField.gameObject, drop.transform.parent.gameObject);
            }
            else if (drop.Kicker == null)
            {
                duplicate = Instantiate(drag.kickerOnField, drop.transform);
            }
        }

        // The label uses the field position of the slot holding the glyph, looked up in
        // PositionOfGameObject, with the colour of that position's cluster.
        if (drop != null && lu.FieldLib.PositionOfGameObject.ContainsKey(drag.kickerOnField.transform.parent.gameObject) && drop.PlaceHolderLib != null)
        {
            drop.PlaceHolderLib.Position.text = SettingsService.GetLocalizedText(lu.FieldLib.PositionOfGameObject[drag.kickerOnField.transform.parent.gameObject].GetLocalizationKey(),
                LocalizationManager.Category.Tokens);
            drop.PlaceHolderLib.Position.color = GUIUtilities.GetColorPositionClusterSpecific(Kicker.GetCluster(lu.FieldLib.PositionOfGameObject[drag.kickerOnField.transform.parent.gameObject]));
        }
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        HighLightKickerOnField(false);
        if (eventData.pointerDrag == null)
        {
            return;
        }

        DraggableLineUp drag = GetComponent<DraggableLineUp>();
        DraggablePlaceHolder drop = eventData.pointerDrag.GetComponent<DraggablePlaceHolder>();

        if (drop != null)
        {
            // Undoes the move from OnPointerEnter; GetChild(1) relies on the glyph being the
            // handle's second child.
            if (drop.Kicker == null && drag.kickerOnField.transform.parent == drop.transform)
            {
                drop.transform.GetChild(1).SetParent(transform.parent);
                drag.kickerOnField.SetActive(false);
            }
            else if (duplicate != null)
            {
                Pool.Destroy(duplicate);
            }
        }
    }
    public void OnDrop(PointerEventData eventData)
    {
        if (eventData.pointerDrag == null)
        {
            return;
        }

        DraggableLineUp drag = GetComponent<DraggableLineUp>();
        DraggablePlaceHolder drop = eventData.pointerDrag.GetComponent<DraggablePlaceHolder>();

        if (drop == null && lu is SubstitutionPopupGUI && drag.kickerOnField.transform.parent.GetComponent<Canvas>() == null)
        {
            // A dropped DraggableLineUp in the popup is sent back to the slot holding this entry's
            // glyph, unless that parent is a Canvas.
            eventData.pointerDrag.GetComponent<DraggableLineUp>().parentToReturnTo = drag.kickerOnField.transform.parent;
        }

        if (drop != null)
        {

            if (lu is SubstitutionPopupGUI)
            {
                SubstitutionPopupGUI sp = lu as SubstitutionPopupGUI;

                // The bench side is judged from the handle's StartParent and from the grandparent
                // of this entry's glyph; only a swap that crosses the bench boundary is checked.
                if ((drop.StartParent != lu.benchPanel.transform && drag.kickerOnField.transform.parent.parent == lu.benchPanel.transform) ||
                    (drop.StartParent == lu.benchPanel.transform && drag.kickerOnField.transform.parent.parent != lu.benchPanel.transform))
                {
                    // Same allowance rule as the handle's own swap: substitutions left with phases
                    // left or reduced, or a kicker already paired in TempSubstitution on the
                    // matching side.
                    if ((sp.LoadLineUpManager.SubstitutionCountValue > 0 && (sp.LoadLineUpManager.PhrasesCountValue > 0 || sp.LoadLineUpManager.SubstitutionPhaseReduced))
                     || ((drop.StartParent != lu.benchPanel.transform && drag.kickerOnField.transform.parent.parent == lu.benchPanel.transform) && (sp.LoadLineUpManager.TempSubstitution.ContainsKey(drop.Kicker) || sp.LoadLineUpManager.TempSubstitution.ContainsValue(drag.kicker)))
                     || (drop.StartParent == lu.benchPanel.transform && drag.kickerOnField.transform.parent.parent != lu.benchPanel.transform && (sp.LoadLineUpManager.TempSubstitution.ContainsKey(drag.kicker) || sp.LoadLineUpManager.TempSubstitution.ContainsValue(drop.Kicker))))
                    {
                        if (drop.StartParent != lu.benchPanel.transform && drag.kickerOnField.transform.parent.parent == lu.benchPanel.transform)
                        {
                            // Field kicker first, bench kicker second in both calls.
                            sp.NoteSubstitution(drop.Kicker, drag.kicker);
                        }
                        else if (drop.StartParent == lu.benchPanel.transform && drag.kickerOnField.transform.parent.parent != lu.benchPanel.transform)
                        {
                            sp.NoteSubstitution(drag.kicker, drop.Kicker);
                        }

                        // OnEndDrag on the handle runs after this OnDrop, so it proceeds with the
                        // glyph's former slot as its target.
                        drop.newParent = drag.kickerOnField.transform.parent;
                        drag.kickerOnField.transform.SetParent(drop.transform);
                    }
                    else
                    {
                        GUIManager.Instance.PopUpMgr.SpawnWarningWindowInfo(SettingsService.GetLocalizedWord("Warning"), SettingsService.GetLocalizedText("SubstitutionsExhausted", LocalizationManager.Category.Phrases),
                        PopUpManager.DisplayOption.None, PopUpManager.CallOrder.ActThenDespawn);
                    }
                }
            }

            else 
            {
                // Outside the popup, dropping a handle on the list reverts it at once.
                drop.ResetPosition();
            }
        }

        if (duplicate != null)
        {
            // Any clone left from the hover is removed whatever the drop's outcome.
            Pool.Destroy(duplicate);
        }
    }
    private void Start()
    {
        kickerOnField = GetComponent<DraggableLineUp>().kickerOnField;
    }
    private void HighLightKickerOnField(bool on)
    {
    }
}
