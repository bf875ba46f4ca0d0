using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Put this on a table element to give it the table tick sound on hover.
/// </summary>
public class UITableHover : MonoBehaviour, IPointerEnterHandler
{
    /// <summary>
    /// This script plays a sound when the player hovers over a table element.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        SettingsService.SoundMgr.PlayTableTick();
    }
}
