using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Put this on a button to give it the main hover sound; it only reacts to pointer enter.
/// </summary>
public class UIButtonHover : MonoBehaviour, IPointerEnterHandler
{
    /// <summary>
    /// This script plays a sound when the player hovers over a button.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        SettingsService.SoundMgr.PlayMainBtnHover();
    }

    // Start is called before the first frame update
    void Start()
    {
    }
}
