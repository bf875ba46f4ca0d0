/*
 * Pairs a position cluster with a title key; an empty key yields an empty title without any
 * lookup.
 */
using UnityEngine;

public class KickerListPositionFilter : ScriptableObject
{
    public string FilterLocalizationKey;

    public Kicker.Positions Position;

    public string GetLocalizedTitle()
    {
        if (FilterLocalizationKey == "")
            return "";
        else
            return SettingsService.GetLocalizedText(FilterLocalizationKey, LocalizationManager.Category.Words);
    }
}
