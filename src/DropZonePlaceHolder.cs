/*
 * Lets a slot accept DraggablePlaceHolder handles and KickerInMatch objects. On pointer enter with
 * a handle, it refreshes position preference and on-position markers for the handle's glyph
 * against this slot, or against its parent slot when this object is itself a handle. An empty
 * handle gets its kicker's glyph back from KickerToKickerGlyph, and the handle is relabelled with
 * this slot's position. For a draggable on-field KickerInMatch, entering records this transform as
 * NewParent. OnDrop writes this transform into the handle's newParent, which the handle's
 * OnEndDrag reads afterwards to decide the outcome.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
public class DropZonePlaceHolder : MonoBehaviour, IDropHandler
, IPointerEnterHandler, IPointerExitHandler, IEndDragHandler, IBeginDragHandler
{
    public LineUpGUI lu;
    private Vector3 startPos;
    public void OnBeginDrag(PointerEventData eventData)
    {
        startPos = transform.position;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (eventData.pointerDrag == null)
        {
            return;
        }

        DraggablePlaceHolder drag = eventData.pointerDrag.GetComponent<DraggablePlaceHolder>();
        // Handles that also carry KickerInMatch are left to the branch for match kickers.
        if (drag != null && lu != null && eventData.pointerDrag.GetComponent<KickerInMatch>() == null)
        {
            // A zone that is itself a handle stands for the position of its parent slot.
            if (GetComponent<DraggablePlaceHolder>() != null)
            {
                if (drag.transform.childCount > 1)
                {
                    if (lu is SubstitutionPopupGUI)
                    {
                        (lu as SubstitutionPopupGUI).CheckPositionPreference(drag.transform.GetChild(1).gameObject, transform.parent.gameObject);
                    }
                    else
                    {
                        lu.CheckPositionPreference(drag.transform.GetChild(1).gameObject, transform.parent.gameObject);
                    }
                    lu.SetIsOnPosition(drag.transform.GetChild(1).gameObject, transform.parent.gameObject);
                }
            }
            else
            {
                if (drag.transform.childCount > 1)
                {
                    if (lu is SubstitutionPopupGUI)
                    {
                        (lu as SubstitutionPopupGUI).CheckPositionPreference(drag.transform.GetChild(1).gameObject, gameObject);
                    }
                    else
                    {
                        lu.CheckPositionPreference(drag.transform.GetChild(1).gameObject, gameObject);
                    }
                    lu.SetIsOnPosition(drag.transform.GetChild(1).gameObject, gameObject);
                }

                else if (drag.Kicker != null)
                {
                    lu.KickerToKickerGlyph[drag.Kicker].transform.SetParent(drag.transform);
                    lu.KickerToKickerGlyph[drag.Kicker].SetActive(true);

                    if (lu is SubstitutionPopupGUI)
                    {
                        (lu as SubstitutionPopupGUI).CheckPositionPreference(lu.KickerToKickerGlyph[drag.Kicker], gameObject.transform.parent.gameObject);
                    }
                    else
                    {
                        lu.CheckPositionPreference(lu.KickerToKickerGlyph[drag.Kicker], gameObject.transform.parent.gameObject);
                    }

                    lu.SetIsOnPosition(lu.KickerToKickerGlyph[drag.Kicker], gameObject.transform.parent.gameObject);
                }


            }

            // Relabels only when this object maps to a field position; the colour follows the
            // position's cluster.
            if (lu.FieldLib.PositionOfGameObject.ContainsKey(gameObject) && drag.PlaceHolderLib != null)
            {
                drag.PlaceHolderLib.Position.text = SettingsService.GetLocalizedText(lu.FieldLib.PositionOfGameObject[gameObject].GetLocalizationKey(),
                LocalizationManager.Category.Tokens);

                drag.PlaceHolderLib.Position.color = GUIUtilities.GetColorPositionClusterSpecific(Kicker.GetCluster(lu.FieldLib.PositionOfGameObject[gameObject]));
            }
        }

        else if (eventData.pointerDrag.GetComponent<KickerInMatch>() != null && eventData.pointerDrag.GetComponent<KickerInMatch>().MatchKicker.onField && eventData.pointerDrag.GetComponent<KickerInMatch>().isDraggable)
        {
            KickerInMatch draggedInMatch = eventData.pointerDrag.GetComponent<KickerInMatch>();
            if(draggedInMatch != null && draggedInMatch.MatchKicker.onField)
            {
                Debug.Log("Entered new Parent");
                draggedInMatch.NewParent = transform;
            }
        }
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        if (eventData.pointerDrag == null || eventData.pointerDrag.GetComponent<KickerInMatch>() == null)
        {
            return;
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        // Ignores drops that arrive while no drag is in progress.
        if (eventData.dragging == false)
        {
            return;
        }
        // When both sides are match kickers, the drop is refused if either is not draggable.
        if (GetComponent<KickerInMatch>() != null && eventData.pointerDrag.GetComponent<KickerInMatch>() != null)
        {
            if (!GetComponent<KickerInMatch>().isDraggable || !eventData.pointerDrag.GetComponent<KickerInMatch>().isDraggable)
            {
                return;
            }
        }

        DraggablePlaceHolder drag = eventData.pointerDrag.GetComponent<DraggablePlaceHolder>();
        if (drag != null)
        {        
            // Runs before the handle's OnEndDrag, which reads newParent to decide where it ends
            // up.
            drag.newParent = transform;
        }
        Debug.Log(eventData.pointerDrag.name + " dropped on " + gameObject.name);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Releasing anywhere but over a DropZonePlaceHolder puts the slot back at startPos.
        if (eventData.pointerCurrentRaycast.gameObject == null ||
            (eventData.pointerCurrentRaycast.gameObject != null && eventData.pointerCurrentRaycast.gameObject.GetComponent<DropZonePlaceHolder>() == null))
        {
            transform.position = startPos;
        }
    }
}
