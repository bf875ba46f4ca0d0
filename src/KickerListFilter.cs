/*
 * Describes one entry of a kicker list filter and builds its display title. The title is a
 * localized word when a key is set, and otherwise a strength range or the fixed replacer text.
 */
using UnityEngine;

public class KickerListFilter : ScriptableObject
{
    public string FilterLocalizationKey;
    public string ReplacerString;
    public float minGate, maxGate;
    public bool strengthFilter = false;

    public string GetLocalizedTitle()
    {
        // In the thirteen strength system, a lower gate at or below zero is shown as "0.0" instead
        // of its display value.
        bool thirteen = GameManager.Instance.GetCurrentUser().StrengthSystem == CoreSystem.StrengthSystems.thirteen;
        if (FilterLocalizationKey == "")
        {
            if (strengthFilter)
            {
                return (thirteen && minGate <= 0 ? "0.0" : minGate.GetDisplayValue()) + " - " + maxGate.GetDisplayValue();
            }
            else
                return ReplacerString;
        }
        else
            return SettingsService.GetLocalizedText(FilterLocalizationKey, LocalizationManager.Category.Words);
    }
}
