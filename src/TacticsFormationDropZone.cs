/*
 * Marks a field area as a target for dragged lineup placeholders. When a drag enters the zone, the
 * placeholder takes the zone as its new parent, and if the field library maps the zone to a
 * position, it also takes that position and its label.
 */
using UnityEngine;
using UnityEngine.EventSystems;

#pragma warning disable

public class TacticsFormationDropZone : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler  
{

    #region Reference
    [SerializeField]
    private FieldLibrary FieldLib;
    #endregion
    #region Main Methods

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (eventData.pointerDrag == null)
            return;

        TacticsFormationDraggablePlaceholder d = eventData.pointerDrag.GetComponent<TacticsFormationDraggablePlaceholder>();

        if (d != null)
        {
            // Set on enter and never reset on exit, so the last zone entered during a drag is
            // where the placeholder lands.
            d.newParent = this.transform;

            // A zone with no mapped position still becomes the parent but leaves the label and
            // position unchanged.
            if (FieldLib.PositionOfGameObject.ContainsKey(this.gameObject))
            {
                if (d.PlaceHolderLib != null)
                {
                    d.PlaceHolderLib.Position.text = SettingsService.GetLocalizedText(FieldLib.PositionOfGameObject[this.gameObject].GetLocalizationKey(), LocalizationManager.Category.Tokens);
                    d.PlaceHolderLib.KickerPosition = FieldLib.PositionOfGameObject[this.gameObject];
                }
            }
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (eventData.pointerDrag == null)
            return;
    }
    #endregion
}
