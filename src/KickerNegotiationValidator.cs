using System;
using UnityEngine;

public class KickerNegotiationValidator
{
    /// <summary>
    /// Minimum strengths for league IDs 1 to 4, indexed by ID - 1. The max table is indexed by ID -
    /// 2.
    /// </summary>
    private static int[] minLeagueStrengths = { 48, 40, 32, 20 };
    private static int[] maxLeagueStrengths = { 80, 58, 50, 40, 32, 26, 20 };

    /// <summary>
    /// Static result state is shared by every caller and overwritten on each validation.
    /// </summary>
    private static string validationText;
    public static String ValidationText
    {
        get { return validationText; }
    }

    private static bool validationResult;
    public static bool ValidationResult
    {
        get { return validationResult; }
    }

    public static bool ValidateKickerNegotiation(Kicker kicker, CoreData data = null)
    {
        return ValidateKickerNegotiation(kicker, kicker.CurrentClub, data);
    }

    /// <summary>
    /// The kickerClub argument is always replaced: by the last user's club while a save game is
    /// loading, otherwise by the current user's club.
    /// </summary>
    public static bool ValidateKickerNegotiation(Kicker kicker, Club kickerClub, CoreData data = null)
    {
        validationText = ""; // Clear previous result messages each time this method is called
        validationResult = true; // New contracts can be offered by default
        if (kicker.Motivation < 10)
        {
            validationText += SettingsService.GetLocalizedText("Negotiations_Kicker_Validation_Morale", LocalizationManager.Category.Phrases);
            return validationResult = false;
        }

        Club club = null;
        if (data != null)
        {
            // With several users, only the last one enumerated counts.
            foreach (var user in data.Users)
            {
                club = user.Value.currentClub;
            }
        }

        if (SettingsService.Instance.IsSaveGameLoading)
        {
            kickerClub = club;
        }
        else
        {
            kickerClub = GameManager.Instance.GetClubOfCurrentUser();
        }

        // Validate if the kicker's league is stronger than current league of user Club
        RulesStore.LeagueID userClubLeague = kickerClub.CurrentLeague.Type;
        // A league ID of 0 would index -1 here, so the club must be in league 1 or lower.
        if (userClubLeague < RulesStore.LeagueID.FourthLeague && kicker.Strength < minLeagueStrengths[(int)userClubLeague - 1])
        {
            validationText += SettingsService.GetLocalizedText("Negotiations_Kicker_Validation_LowerLeague", LocalizationManager.Category.Phrases);
            return validationResult = false;
        }

        // Validate if Kicker's negotiation waiting days have passed
        if (kicker.NegotiationWaitingDays > 0)
        {
            // Plain assignment replaces earlier text, and "XXX" is substituted with the remaining
            // days.
            validationText = SettingsService.GetLocalizedText("Negotiations_Kicker_Validation_Willingness", LocalizationManager.Category.Phrases);
            validationText = validationText.Replace("XXX", kicker.NegotiationWaitingDays.ToString());
            return validationResult = false;
        }

        // Validate if kicker is looking to play for stronger club than current club
        if (IsClubAverageStrengthAcceptableForKickerToNegotiate(kicker, kickerClub))
        {
            return validationResult = false;
        }


        return validationResult;
    }

    public static bool IsClubAverageStrengthAcceptableForKickerToNegotiate(Kicker kicker, Club targetClub)
    {
        float clubLeagueStrengthDifference = targetClub.CurrentLeague.UpperStrengthBound - targetClub.CurrentLeague.LowerStrengthBound;

        if (Utils.ClubHelper.GetAvgSquadStrengthOfClubForTopPlayers(18, targetClub, CoreSystem.StrengthTypes.DefaultStrength) + clubLeagueStrengthDifference * 0.5f < kicker.Strength)
        {
            return true;
        }
        return false;
    }



    /// <summary>
    /// The checks run in priority order and the first match decides: age, morale, league too
    /// strong, league too weak, waiting, relegation zone.
    /// </summary>
    public static TransferKickerAI.Reason GetKickerNegotiationCategory(Kicker kicker)
    {
        // Validate if Kicker is older than 36 years
        if (kicker.Age > 36)
        {
            return TransferKickerAI.Reason.Age;
        }

        // Validate if Kicker's Morale is too low
        if (kicker.Motivation < 10)
        {
            return TransferKickerAI.Reason.Morale;
        }

        Club club = GameManager.Instance.GetClubOfCurrentUser();
        // Validate if the kicker's league is stronger than current league of user Club
        RulesStore.LeagueID userClubLeague = club.CurrentLeague.Type;
        if (userClubLeague < RulesStore.LeagueID.FourthLeague && kicker.Strength < minLeagueStrengths[(int)userClubLeague - 1])
        {
            return TransferKickerAI.Reason.LeagueStronger;
        }

        // Validate if the kicker's league is weaker than current league of user Club
        if (userClubLeague > RulesStore.LeagueID.FirstLeague && kicker.Strength > maxLeagueStrengths[(int)userClubLeague - 2])
        {
            return TransferKickerAI.Reason.LeagueWeaker;
        }

        // Validate if Kicker's negotiation waiting days have passed
        if (kicker.NegotiationWaitingDays > 0)
        {
            return TransferKickerAI.Reason.None;
        }

        int userClubLeaguePosition = club.CurrentLeague.GetPositionOfClub(club);
        int userClubLeagueGroupCount = club.CurrentLeague.Group.Count;

        // The bottom three places of the group count as the relegation zone.
        if (userClubLeaguePosition > (userClubLeagueGroupCount - 3))
        {
            return TransferKickerAI.Reason.Relegation;
        }

        return TransferKickerAI.Reason.None;
    }

}
