/*
 * Pairs a fine position with a title key; an empty key yields an empty title without any lookup.
 */
using UnityEngine;

public class KickerListNewPositionFilter : ScriptableObject
{
    public string FilterLocalizationKey;

    public Kicker.NewPositions NewPosition;

    public string GetLocalizedTitle()
    {
        if (FilterLocalizationKey =="")
            return "";
        else
            return SettingsService.GetLocalizedText(FilterLocalizationKey, LocalizationManager.Category.Words);
    }
}
