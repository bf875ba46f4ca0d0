/*
 * Fills a grid of per-competition performance labels for one kicker. InitTabGUI is the entry point
 * and continues only when the kicker has a current club. ShowKickerPerformanceData then fetches
 * the combined statistics list for that club and writes one column per competition. Each column
 * reads its list entry by casting a competition type to int. A column is filled only when its
 * average-rating label exists and that label's parent object is active, so hidden columns are
 * skipped rather than cleared.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class KickerDataPerformanceTab : MonoBehaviour
{
    [Header("Kicker Performance Data")]
    [Space(10)]

    [Header("Matches")]
    public TextMeshProUGUI TxtMatchesLeague;
    public TextMeshProUGUI TxtMatchesNatCup;
    public TextMeshProUGUI TxtMatchesEUCup;
    public TextMeshProUGUI TxtMatchesCLCup;
    public TextMeshProUGUI TxtMatchesAmCup;

    /// <summary>
    /// The average-rating label of each column also switches the whole column on or off. Its
    /// presence and its parent's active state decide whether the other labels of that column are
    /// written.
    /// </summary>
    [Header("Average Rating")]
    public TextMeshProUGUI TxtAverageRatingLeague;
    public TextMeshProUGUI TxtAverageRatingNatCup;
    public TextMeshProUGUI TxtAverageRatingEUCup;
    public TextMeshProUGUI TxtAverageRatingCLCup;
    public TextMeshProUGUI TxtAverageRatingAmCup;

    [Header("Substitutions In")]
    public TextMeshProUGUI TxtSubInLeague;
    public TextMeshProUGUI TxtSubInNatCup;
    public TextMeshProUGUI TxtSubInEUCup;
    public TextMeshProUGUI TxtSubInCLCup;
    public TextMeshProUGUI TxtSubInAmCup;

    [Header("Substitutions Out")]
    public TextMeshProUGUI TxtSubOutLeague;
    public TextMeshProUGUI TxtSubOutNatCup;
    public TextMeshProUGUI TxtSubOutEUCup;
    public TextMeshProUGUI TxtSubOutCLCup;
    public TextMeshProUGUI TxtSubOutAmCup;

    [Header("MinutesPlayed")]
    public TextMeshProUGUI TxtMinutesPlayedLeague;
    public TextMeshProUGUI TxtMinutesPlayedNatCup;
    public TextMeshProUGUI TxtMinutesPlayedEUCup;
    public TextMeshProUGUI TxtMinutesPlayedCLCup;
    public TextMeshProUGUI TxtMinutesPlayedAmCup;

    [Header("Goals")]
    public TextMeshProUGUI TxtGoalsLeague;
    public TextMeshProUGUI TxtGoalsNatCup;
    public TextMeshProUGUI TxtGoalsEUCup;
    public TextMeshProUGUI TxtGoalsCLCup;
    public TextMeshProUGUI TxtGoalsAmCup;

    [Header("Assists")]
    public TextMeshProUGUI TxtAssistsLeague;
    public TextMeshProUGUI TxtAssistsNatCup;
    public TextMeshProUGUI TxtAssistsEUCup;
    public TextMeshProUGUI TxtAssistsCLCup;
    public TextMeshProUGUI TxtAssistsAmCup;

    [Header("Minutes per Goal")]
    public TextMeshProUGUI TxtMinutesPerGoalLeague;
    public TextMeshProUGUI TxtMinutesPerGoalNatCup;
    public TextMeshProUGUI TxtMinutesPerGoalEUCup;
    public TextMeshProUGUI TxtMinutesPerGoalCLCup;
    public TextMeshProUGUI TxtMinutesPerGoalAmCup;

    [Header("Yellow Cards")]
    public TextMeshProUGUI TxtYellowCardsLeague;
    public TextMeshProUGUI TxtYellowCardsNatCup;
    public TextMeshProUGUI TxtYellowCardsEUCup;
    public TextMeshProUGUI TxtYellowCardsCLCup;
    public TextMeshProUGUI TxtYellowCardsAmCup;

    [Header("YellowRed Cards")]
    public TextMeshProUGUI TxtYellowRedCardsLeague;
    public TextMeshProUGUI TxtYellowRedCardsNatCup;
    public TextMeshProUGUI TxtYellowRedCardsEUCup;
    public TextMeshProUGUI TxtYellowRedCardsCLCup;
    public TextMeshProUGUI TxtYellowRedCardsAmCup;

    [Header("Red Cards")]
    public TextMeshProUGUI TxtRedCardsLeague;
    public TextMeshProUGUI TxtRedCardsNatCup;
    public TextMeshProUGUI TxtRedCardsEUCup;
    public TextMeshProUGUI TxtRedCardsCLCup;
    public TextMeshProUGUI TxtRedCardsAmCup;


    /// <summary>
    /// Entry point for the tab. A kicker without a current club leaves every label untouched, so
    /// each label keeps whatever text it already had. The statistics lookup reads the club and its
    /// league, so this guard has to run before it.
    /// </summary>
    public void InitTabGUI(Kicker kicker, CoreData data)
    {
        if(kicker.CurrentClub != null)
        {
            ShowKickerPerformanceData(kicker, data);
        }
    }

    private void ShowKickerPerformanceData(Kicker kicker, CoreData data)
    {
        // The list is indexed by competition type cast to int, so its order has to match that
        // enum. The cup columns read the ChampionsLeague, EuropaLeague, NationalCup and Friendlies
        // slots.
        List<KickerStats> stats = kicker.Statistics.GetCombinedKickerStats(kicker.CurrentClub);
        // The league column uses the club's own league type rather than a fixed slot. For example,
        // if that type casts to 0, stats[0] is shown.
        KickerStats stat = stats[(int)(kicker.CurrentClub.CurrentLeague.Type)];
        
        // Unity's implicit bool on the label is false when the label is unassigned or destroyed.
        // The activeSelf check on its parent skips columns the layout has switched off. The other
        // labels in the block have no checks of their own, so a visible column needs all of them
        // assigned.
        if (TxtAverageRatingLeague && TxtAverageRatingLeague.transform.parent.gameObject.activeSelf)
        {
            // AverageGradeAsDisplayString supplies ready-formatted text, while the counts are
            // plain integer ToString output.
            TxtAverageRatingLeague.text = stat.AverageGradeAsDisplayString;
            TxtMatchesLeague.text = stat.MatchesPlayed.ToString();
            TxtGoalsLeague.text = stat.Goals.ToString();
            TxtAssistsLeague.text = stat.Assists.ToString();
            TxtSubInLeague.text = stat.SubstitutedIn.ToString();
            TxtSubOutLeague.text = stat.SubstitutedOut.ToString();
            TxtYellowCardsLeague.text = stat.YellowCards.ToString();
            TxtYellowRedCardsLeague.text = stat.YellowRedCards.ToString();
            TxtRedCardsLeague.text = stat.RedCards.ToString();
        }

        // The cup blocks share the stat variable, but each one reassigns it before reading.
        // Because of that, the order of the blocks does not change what is shown.
        if (TxtAverageRatingCLCup && TxtAverageRatingCLCup.transform.parent.gameObject.activeSelf)
        {
            stat = stats[(int)CompetitionLeague.CompetitionType.ChampionsLeague];
            TxtAverageRatingCLCup.text = stat.AverageGradeAsDisplayString;
            TxtMatchesCLCup.text = stat.MatchesPlayed.ToString();
            TxtGoalsCLCup.text = stat.Goals.ToString();
            TxtAssistsCLCup.text = stat.Assists.ToString();
            TxtSubInCLCup.text = stat.SubstitutedIn.ToString();
            TxtSubOutCLCup.text = stat.SubstitutedOut.ToString();
            TxtYellowCardsCLCup.text = stat.YellowCards.ToString();
            TxtYellowRedCardsCLCup.text = stat.YellowRedCards.ToString();
            TxtRedCardsCLCup.text = stat.RedCards.ToString();
        }
        if (TxtAverageRatingEUCup && TxtAverageRatingEUCup.transform.parent.gameObject.activeSelf)
        {
            stat = stats[(int)CompetitionLeague.CompetitionType.EuropaLeague];
            TxtAverageRatingEUCup.text = stat.AverageGradeAsDisplayString;
            TxtMatchesEUCup.text = stat.MatchesPlayed.ToString();
            TxtGoalsEUCup.text = stat.Goals.ToString();
            TxtAssistsEUCup.text = stat.Assists.ToString();
            TxtSubInEUCup.text = stat.SubstitutedIn.ToString();
            TxtSubOutEUCup.text = stat.SubstitutedOut.ToString();
            TxtYellowCardsEUCup.text = stat.YellowCards.ToString();
            TxtYellowRedCardsEUCup.text = stat.YellowRedCards.ToString();
            TxtRedCardsEUCup.text = stat.RedCards.ToString();
        }
        if (TxtAverageRatingNatCup && TxtAverageRatingNatCup.transform.parent.gameObject.activeSelf)
        {
            stat = stats[(int)CompetitionLeague.CompetitionType.NationalCup];
            TxtAverageRatingNatCup.text = stat.AverageGradeAsDisplayString;
            TxtMatchesNatCup.text = stat.MatchesPlayed.ToString();
            TxtGoalsNatCup.text = stat.Goals.ToString();
            TxtAssistsNatCup.text = stat.Assists.ToString();
            TxtSubInNatCup.text = stat.SubstitutedIn.ToString();
            TxtSubOutNatCup.text = stat.SubstitutedOut.ToString();
            TxtYellowCardsNatCup.text = stat.YellowCards.ToString();
            TxtYellowRedCardsNatCup.text = stat.YellowRedCards.ToString();
            TxtRedCardsNatCup.text = stat.RedCards.ToString();
        }
        if (TxtAverageRatingAmCup && TxtAverageRatingAmCup.transform.parent.gameObject.activeSelf)
        {
            // The AmCup column is filled from the Friendlies slot of the list.
            stat = stats[(int)CompetitionLeague.CompetitionType.Friendlies];
            TxtAverageRatingAmCup.text = stat.AverageGradeAsDisplayString;
            TxtMatchesAmCup.text = stat.MatchesPlayed.ToString();
            TxtGoalsAmCup.text = stat.Goals.ToString();
            TxtAssistsAmCup.text = stat.Assists.ToString();
            TxtSubInAmCup.text = stat.SubstitutedIn.ToString();
            TxtSubOutAmCup.text = stat.SubstitutedOut.ToString();
            TxtYellowCardsAmCup.text = stat.YellowCards.ToString();
            TxtYellowRedCardsAmCup.text = stat.YellowRedCards.ToString();
            TxtRedCardsAmCup.text = stat.RedCards.ToString();
        }
    }
}
