/*
 * Holds one league choice for a kicker list filter and turns it into a localized title.
 */
using UnityEngine;

public class KickerListLeagueFilter : ScriptableObject
{
    public string FilterLocalizationKey;

    public RulesStore.LeagueID leagueID;

    public string GetLocalizedTitle()
    {
        // The title depends on leagueID alone and uses fixed Words keys; FilterLocalizationKey is
        // not read here. ForeignLeague and any league value without its own case share the
        // AllLeagues text through the default label, so adding a league needs a new case to get
        // its own title.
        switch (leagueID)
        {
            default:
            case RulesStore.LeagueID.ForeignLeague:
                return SettingsService.GetLocalizedText("AllLeagues", LocalizationManager.Category.Words);
            case RulesStore.LeagueID.FirstLeague:
                return SettingsService.GetLocalizedText("FirstLeague", LocalizationManager.Category.Words);
            case RulesStore.LeagueID.SecondLeague:
                return SettingsService.GetLocalizedText("SecondLeague", LocalizationManager.Category.Words);
            case RulesStore.LeagueID.ThirdLeague:
                return SettingsService.GetLocalizedText("ThirdLeague", LocalizationManager.Category.Words);
            case RulesStore.LeagueID.FourthLeague:
                return SettingsService.GetLocalizedText("FourthLeague", LocalizationManager.Category.Words);
            case RulesStore.LeagueID.FifthLeague:
                return SettingsService.GetLocalizedText("FifthLeague", LocalizationManager.Category.Words);
            case RulesStore.LeagueID.SixthLeague:
                return SettingsService.GetLocalizedText("SixthLeague", LocalizationManager.Category.Words);
            case RulesStore.LeagueID.SeventhLeague:
                return SettingsService.GetLocalizedText("SeventhLeague", LocalizationManager.Category.Words);
            case RulesStore.LeagueID.EighthLeague:
                return SettingsService.GetLocalizedText("EighthLeague", LocalizationManager.Category.Words);
        }
    }
}
