/*
 * Fills a statistics screen's labels with figures the caller has already computed; no numbers are
 * derived here. Each of the four Init methods covers one group (visitors, goals and chances, cards
 * and fouls, match results) and writes a match-day value and a season value into paired labels.
 * The methods share no state and can be called in any order, since each only overwrites the text
 * of the labels it is given. Visitor figures go through
 * GUIUtilities.ConvertIntToStringWithoutComma, other counts use plain ToString, and averages and
 * penalties are joined with words localized through SettingsService.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class MDES_StatisticsGUI : MonoBehaviour
{

    public TextMeshProUGUI HeaderText;

    /// <summary>
    /// Label references assigned in the Inspector; each must be set before the Init method that
    /// writes it is called.
    /// </summary>
    [Header("VisitorStats")] public TextMeshProUGUI WorstVisitorCount;
    public TextMeshProUGUI BestVisitorCount;
    public TextMeshProUGUI SummedVisitorCountOfMatchDay;
    public TextMeshProUGUI AverageVisitorCountOfMatchDay;
    public TextMeshProUGUI SummedVisitorCountOfSeason;
    public TextMeshProUGUI AverageVisitorCountOfSeason;

    [Header("HomeAndAway")] public TextMeshProUGUI HomeWinsMatchDay;
    public TextMeshProUGUI HomeWinsSeason;
    public TextMeshProUGUI DrawsMatchDay;
    public TextMeshProUGUI DrawsSeason;
    public TextMeshProUGUI AwayWinsMatchDay;
    public TextMeshProUGUI AwayWinsSeason;
    public TextMeshProUGUI SoldOutMatchesMatchDay;
    public TextMeshProUGUI SoldOutMatchesSeason;

    [Header("ChancesAndGoals")] public TextMeshProUGUI GoalsMatchDay;
    public TextMeshProUGUI GoalsSeason;

    public TextMeshProUGUI GoalsMatchDayAverage;
    public TextMeshProUGUI GoalsSeasonAverage;

    public TextMeshProUGUI ChancesMatchDay;
    public TextMeshProUGUI ChancesMatchDayAverage;
    public TextMeshProUGUI ChancesSeason;
    public TextMeshProUGUI ChancesSeasonAverage;

    [Header("FoulsAndWarnings")] public TextMeshProUGUI FoulsMatchDay;
    public TextMeshProUGUI FoulsSeason;
    public TextMeshProUGUI YellowCardsMatchDay;
    public TextMeshProUGUI YellowRedCardsMatchDay;
    public TextMeshProUGUI RedCardsMatchDay;
    public TextMeshProUGUI YellowCardsSeason;
    public TextMeshProUGUI YellowRedCardsSeason;
    public TextMeshProUGUI RedCardsSeason;
    public TextMeshProUGUI PenaltiesScoredMatchDay;
    public TextMeshProUGUI PenaltiesScoredSeason;

    /// <summary>
    /// Best and worst labels show the formatted count followed by the club name in parentheses, so
    /// 45000 for a club named X becomes the helper's text for 45000 plus " (X)". Both club
    /// arguments must be non-null because their Name is read.
    /// </summary>
    public void InitVisitorGUI(int maxVisitorCount, Club maxVisitorClub, int minVisitorCount, Club minVisitorClub, int totalVisitorCount, int averageVisitorsPerMatch, int totalVisitorCountSeason, int averageVisitorCountSeason, int soldOutMatchesToday, int soldoutMatchesSeason){
        BestVisitorCount.text = GUIUtilities.ConvertIntToStringWithoutComma(maxVisitorCount) + " (" + maxVisitorClub.Name + ")";WorstVisitorCount.text = GUIUtilities.ConvertIntToStringWithoutComma(minVisitorCount) + " (" + minVisitorClub.Name + ")";
        SummedVisitorCountOfMatchDay.text = GUIUtilities.ConvertIntToStringWithoutComma(totalVisitorCount);
        SummedVisitorCountOfSeason.text = GUIUtilities.ConvertIntToStringWithoutComma(totalVisitorCountSeason);
        AverageVisitorCountOfMatchDay.text = GUIUtilities.ConvertIntToStringWithoutComma(averageVisitorsPerMatch);
        AverageVisitorCountOfSeason.text = GUIUtilities.ConvertIntToStringWithoutComma(averageVisitorCountSeason);
        // The sold-out labels are declared under the HomeAndAway header but are filled here from
        // the visitor arguments, not by InitResultsGUI.
        SoldOutMatchesMatchDay.text = GUIUtilities.ConvertIntToStringWithoutComma(soldOutMatchesToday);
        SoldOutMatchesSeason.text = GUIUtilities.ConvertIntToStringWithoutComma(soldoutMatchesSeason);
    }

    /// <summary>
    /// Averages are floats concatenated as they are, so their digits follow float.ToString under
    /// the current culture with no rounding here; e.g. 2.5 goals gives "(2.5 Per Match)" with Per
    /// and Match replaced by their localized words.
    /// </summary>
    public void InitGoalsGUI(int todaysGoals, float todaysAvgGoals, int seasonGoals, float seasonAvgGoals,
        int todaysChances, float todaysAvgChances, int seasonChacnes, float seasonAvgChances)
    {
        GoalsMatchDay.text = todaysGoals.ToString();
        GoalsMatchDayAverage.text = "(" + todaysAvgGoals + " " + SettingsService.GetLocalizedWord("Per") + " " + SettingsService.GetLocalizedWord("Match")  + ")";
        GoalsSeason.text = seasonGoals.ToString();
        GoalsSeasonAverage.text = "(" + seasonAvgGoals + " " + SettingsService.GetLocalizedWord("Per") + " " + SettingsService.GetLocalizedWord("Match")  + ")";
        ChancesMatchDay.text = todaysChances.ToString();
        ChancesMatchDayAverage.text = "(" + todaysAvgChances + " " + SettingsService.GetLocalizedWord("Per") + " " + SettingsService.GetLocalizedWord("Match")  + ")";
        ChancesSeason.text = seasonChacnes.ToString();
        ChancesSeasonAverage.text = "(" + seasonAvgChances + " " + SettingsService.GetLocalizedWord("Per") + " " + SettingsService.GetLocalizedWord("Match") + ")";
    }

    /// <summary>
    /// Penalty arguments come as both totals first, then both scored counts; swapping them would
    /// show e.g. "4 Of 3" instead of "3 Of 4".
    /// </summary>
    public void InitCardsGUI(int todaysYellowCards, int todaysYellowRedCards, int todaysRedCards, int seasonYellowCards, int seasonYellowRedCards, int seasonRedCards,
        int foulsToday, int foulsSeason,
        int penaltiesTodayTotal, int penaltiesSeasonTotal, int penaltiesTodayScored, int penaltiesSeasonScored)
    {
        YellowCardsMatchDay.text = todaysYellowCards.ToString();
        YellowRedCardsMatchDay.text = todaysYellowRedCards.ToString();
        RedCardsMatchDay.text = todaysRedCards.ToString();
        YellowCardsSeason.text = seasonYellowCards.ToString();
        YellowRedCardsSeason.text = seasonYellowRedCards.ToString();
        RedCardsSeason.text = seasonRedCards.ToString();
        FoulsMatchDay.text = foulsToday.ToString();
        FoulsSeason.text = foulsSeason.ToString();
        // Shows scored "Of" total, so 3 scored out of 4 taken reads "3 Of 4" with Of localized.
        PenaltiesScoredMatchDay.text = penaltiesTodayScored + " " + SettingsService.GetLocalizedWord("Of") + " " + penaltiesTodayTotal;
        PenaltiesScoredSeason.text = penaltiesSeasonScored + " " + SettingsService.GetLocalizedWord("Of") + " " + penaltiesSeasonTotal;
    }

    /// <summary>
    /// Arguments come in home, away, draw order for both match day and season, while the fields are
    /// declared home, draw, away, so match the parameter order, not the field order.
    /// </summary>
    public void InitResultsGUI(int homeToday, int awayToday, int drawToday, int homeSeason, int awaySeason, int drawSeason)
    {
        HomeWinsMatchDay.text = homeToday.ToString();
        AwayWinsMatchDay.text = awayToday.ToString();
        DrawsMatchDay.text = drawToday.ToString();
        HomeWinsSeason.text = homeSeason.ToString();
        AwayWinsSeason.text = awaySeason.ToString();
        DrawsSeason.text = drawSeason.ToString();
    }
}
