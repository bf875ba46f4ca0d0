/*
 * Builds a post-match report screen from the user's match, using match, match-day and calendar
 * data read from the GameManager when the screen starts. The Initialize coroutine fills, in order,
 * a goals list, comparison values, a header line, an occurrences list and two team stat tables,
 * then wires each team table to a sorting helper. Every list row is instantiated from a prefab
 * under an anchor transform, and each list's DataTable is then rescaled and scrolled to the top.
 * The team tables record a kicker-to-row dictionary that the sorting helpers' ListUpdater
 * callbacks use to reorder rows. The competition type is taken from the current date's event, and
 * it decides the header wording and which rewards and income are shown.
 */
using System.Collections;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MatchReportGUI : MonoBehaviour
{
    /// <summary>
    /// May be left unassigned; InitContentWindowHeader checks it for null before clearing its
    /// HeaderLayoutUpdate flag.
    /// </summary>
    [SerializeField] private Transform masterContentWindow;
    [SerializeField] private TextMeshProUGUI ContentWindowHeader;

    /// <summary>
    /// Each table has an anchor that rows are instantiated under, a row prefab, and a DataTable
    /// whose scroll area is rescaled once the rows exist.
    /// </summary>
    [Header("Tables")]
    [SerializeField] private Transform GoalsTableAnchor;
    [SerializeField] private GameObject GoalsTableRow;
    [SerializeField] private DataTable GoalsDataTable;
    [SerializeField] private Transform OccurrencesTableAnchor;
    [SerializeField] private GameObject OccurrencesTableRow;
    [SerializeField] private DataTable OccurrencesDataTable;
    /// <summary>
    /// The left team table always shows club index 0 and the right team table shows club index 1.
    /// </summary>
    [SerializeField] private Transform LeftTeamTableAnchor;
    [SerializeField] private GameObject LeftTeamTableRow;
    [SerializeField] private DataTable LeftTeamDataTable;
    [SerializeField] private TextMeshProUGUI LeftTeamTableHeader;
    [SerializeField] private Transform RightTeamTableAnchor;
    [SerializeField] private GameObject RightTeamTableRow;
    [SerializeField] private DataTable RightTeamDataTable;
    [SerializeField] private TextMeshProUGUI RightTeamTableHeader;

    [Header("Comparison")]
    [SerializeField] private TextMeshProUGUI viewerCountValue;
    [SerializeField] private TextMeshProUGUI weatherValue;
    [SerializeField] private TextMeshProUGUI mvpValue;
    [SerializeField] private TextMeshProUGUI viewerIncomeValue;
    [SerializeField] private TextMeshProUGUI collectedRewardsValue;
    [SerializeField] private TextMeshProUGUI paidRewardsValue;

    [Header("Script Refs")]
    [SerializeField] private MatchReportComparison comparison;
    [SerializeField] private TableSortingHelperKickers leftSortingHelper;
    [SerializeField] private TableSortingHelperKickers rightSortingHelper;

    /// <summary>
    /// Set at the start of Initialize and read by every Init and helper method, so nothing may run
    /// before them.
    /// </summary>
    private MatchData matchData;
    private MatchDayData matchDayData;
    private CalDate currentDate;

    /// <summary>
    /// Maps each kicker to its row transform; filled by InitTeamTable and captured by the Sort
    /// closures registered in InitSortingHelper.
    /// </summary>
    private System.Collections.Generic.Dictionary<Kicker, Transform> leftKickerRowDict;
    private System.Collections.Generic.Dictionary<Kicker, Transform> rightKickerRowDict;

    private void Start()
    {
        // Initialize does all of its work before its single yield, so the whole report is built on
        // the enumerator's first step.
        this.StartCoroutine<int>(Initialize());
    }

    private IEnumerator Initialize()
    {
        // These three reads must come first, because every Init method below dereferences
        // matchData, matchDayData or currentDate.
        matchData = GameManager.Instance.MatchMgr.UserMatchData;
        matchDayData = GameManager.Instance.MatchMgr.MatchDayData;
        currentDate = GameManager.Instance.Calendar.GetCurrentDate();

        InitGoalsTable();
        // InitComparisonDetails and InitContentWindowHeader both depend on currentDate for the
        // competition checks.
        InitComparisonDetails();
        InitContentWindowHeader();
        InitOccurrencesTable();

        // The team index selects both the club for the header and the MatchTeams entry for the
        // rows, and the out dictionary is kept for later sorting.
        InitTeamTable(0, LeftTeamTableRow, LeftTeamTableAnchor, comparison.leftBackground.color, LeftTeamDataTable, LeftTeamTableHeader, out leftKickerRowDict);
        InitTeamTable(1, RightTeamTableRow, RightTeamTableAnchor, comparison.rightBackground.color, RightTeamDataTable, RightTeamTableHeader, out rightKickerRowDict);

        leftSortingHelper.transform.GetComponent<HeaderLayoutUpdate>().IsHeaderAdjusted = false;
        rightSortingHelper.transform.GetComponent<HeaderLayoutUpdate>().IsHeaderAdjusted = false;

        // The kicker list comes from the same MatchKickers values that InitTeamTable turned into
        // rows, so every kicker passed here has an entry in the row dictionary.
        InitSortingHelper(leftSortingHelper, matchData.MatchTeams[0].MatchKickers.Select(x => x.Value.Kicker).ToList(), leftKickerRowDict);
        InitSortingHelper(rightSortingHelper, matchData.MatchTeams[1].MatchKickers.Select(x => x.Value.Kicker).ToList(), rightKickerRowDict);

        // Rebuilds the header's parent layout right away so that the new header text is measured
        // in this frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(ContentWindowHeader.transform.parent.GetComponent<RectTransform>());

        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Hands the raw kicker list to the helper and subscribes a Sort call to ListUpdater, so each
    /// later re-sort reorders the rows. Calling this twice for one helper would register two
    /// handlers.
    /// </summary>
    private void InitSortingHelper(TableSortingHelperKickers sorter, System.Collections.Generic.List<Kicker> kickers, System.Collections.Generic.Dictionary<Kicker, Transform> kickerRowDict)
    {
        sorter.SetRawKickerList(kickers, false);

        sorter.ListUpdater += () =>
        {
            Sort(sorter, kickerRowDict);
        };
    }

    /// <summary>
    /// Moves each kicker's row to the sibling index of its place in the sorted list; for example, a
    /// sorted list [B, A, C] puts B at 0, A at 1 and C at 2. The loop runs up to the dictionary
    /// count and looks up sortedKickers[i], so the sorted list needs at least that many entries,
    /// each of them a key. Only the order changes: the white backgrounds stay on the rows that
    /// InitTeamTable gave them.
    /// </summary>
    private void Sort(TableSortingHelperKickers sorter, System.Collections.Generic.Dictionary<Kicker, Transform> kickerRowDict)
    {
        System.Collections.Generic.List<Kicker> sortedKickers = sorter.GetSortedKickerList();

        System.Collections.Generic.Dictionary<Kicker, Transform> teamTableDict = kickerRowDict;
        for (int i = 0; i < teamTableDict.Count; i++)
        {
            teamTableDict[sortedKickers[i]].SetSiblingIndex(i);
        }
    }

    private void Update()
    {

    }

    /// <summary>
    /// Walks the shots in recorded order, keeping a running score, so each goal row shows the score
    /// just after that goal. Goals for home, away and then home give rows "1:0", "1:1" and "2:1".
    /// With no goals, the anchor's first child is left in place and no rows are added.
    /// </summary>
    private void InitGoalsTable()
    {
        bool previous = false;

        int homeScore = 0;
        int awayScore = 0;

        for (int i = 0; i < matchData.Shots.Count; i++)
        {
            if (matchData.Shots[i].ResultType == MatchData.Shot.Result.Goal)
            {
                // The first goal removes the anchor's existing first child. DestroyImmediate takes
                // it out before any row is instantiated, so the goal rows start at sibling index
                // 0.
                if (!previous)
                {
                    previous = true;
                    GameObject.DestroyImmediate(GoalsTableAnchor.GetChild(0).gameObject);
                }

                MatchReportGoalsRowLib obj = Instantiate(GoalsTableRow, GoalsTableAnchor).GetComponent<MatchReportGoalsRowLib>();

                // A shot whose club equals Clubs[0] counts for the home side; any other club
                // counts for the away side.
                if (matchData.Shots[i].Club == matchData.Clubs[0])
                {
                    homeScore++;
                    obj.Name.color = comparison.leftBackground.color;
                }
                else
                {
                    awayScore++;
                    obj.Name.color = comparison.rightBackground.color;
                }

                obj.Score.text = homeScore + ":" + awayScore;
                obj.Name.text = matchData.Shots[i].Shooter.FirstName + " " + matchData.Shots[i].Shooter.LastName;
                // Minutes are shown in parentheses with a trailing dot, for example "(23.)".
                obj.Minute.text = "(" + matchData.Shots[i].CurrentPlayTime + ".)";

                // Even sibling positions (0, 2, 4, …) get a white background, which gives
                // alternating stripes.
                if (obj.transform.GetSiblingIndex() % 2 == 0)
                {
                    obj.Background.color = Color.white;
                }
            }
        }

        // A vertical normalized position of 1 scrolls the ScrollRect to its top, so the earliest
        // entries are visible.
        GoalsDataTable.ScaleScrollTable(null, 0, RectTransform.Axis.Vertical);
        GoalsDataTable.scrollRect.verticalNormalizedPosition = 1;
    }

    /// <summary>
    /// Collects rows for punished fouls, all injuries, all substitutions and a match abort, pairing
    /// each row with its play minute. It then sorts them by minute so that the different kinds of
    /// event interleave in time. The anchor's first child is removed only once the first row is
    /// about to be added.
    /// </summary>
    private void InitOccurrencesTable()
    {
        bool previous = false;

        System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<Transform, int>> transformSortList = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<Transform, int>>();

        for (int i = 0; i < matchData.Fouls.Count; i++)
        {
            // Foul entries without a punishment are recorded but not shown.
            if (matchData.Fouls[i].Type != MatchData.Foul.Punishment.nothing)
            {
                if (!previous)
                {
                    previous = true;
                    Pool.Destroy(OccurrencesTableAnchor.GetChild(0).gameObject);
                }

                MatchReportGoalsRowLib obj = Instantiate(OccurrencesTableRow, OccurrencesTableAnchor).GetComponent<MatchReportGoalsRowLib>();

                // The row's club is compared with Clubs[0] to pick the left or right team color,
                // which is turned into hex for a TextMeshPro <color=#RRGGBB> tag around the name.
                string colHexFouler = ColorUtility.ToHtmlStringRGB(matchData.Fouls[i].Club == matchData.Clubs[0] ? comparison.leftBackground.color : comparison.rightBackground.color);

                obj.Name.text =
                    SettingsService.GetLocalizedWord(matchData.Fouls[i].Type.GetLocalizationText())
                    + " "
                    + SettingsService.GetLocalizedWord("For")
                    + " <color=#" + colHexFouler + ">"
                    + matchData.Fouls[i].Causer.FirstName + " " + matchData.Fouls[i].Causer.LastName
                    + "</color>";

                obj.Minute.text = "(" + matchData.Fouls[i].CurrentPlayTime + ".)";

                transformSortList.Add(new System.Collections.Generic.KeyValuePair<Transform, int>(obj.transform, matchData.Fouls[i].CurrentPlayTime));
            }
        }

        // Injuries are not filtered; each one becomes a row.
        for (int i = 0; i < matchData.Injuries.Count; i++)
        {
            if (!previous)
            {
                previous = true;
                Pool.Destroy(OccurrencesTableAnchor.GetChild(0).gameObject);
            }

            MatchReportGoalsRowLib obj = Instantiate(OccurrencesTableRow, OccurrencesTableAnchor).GetComponent<MatchReportGoalsRowLib>();

            string colHexInjured = ColorUtility.ToHtmlStringRGB(matchData.Injuries[i].Club == matchData.Clubs[0] ? comparison.leftBackground.color : comparison.rightBackground.color);

            // The diagnosis is read from the injured kicker's Injury at the time the report is
            // built.
            obj.Name.text =
                SettingsService.GetLocalizedWord("Injury")
                + " "
                + SettingsService.GetLocalizedWord("For")
                + " <color=#" + colHexInjured + ">"
                + matchData.Injuries[i].Injured.FirstName + " " + matchData.Injuries[i].Injured.LastName
                + "</color> ("
                + SettingsService.GetLocalizedWord("Diagnosis")
                + ": "
                + matchData.Injuries[i].Injured.Injury.LocalizedInjuryName
                + ")";

            obj.Minute.text = "(" + matchData.Injuries[i].CurrentPlayTime + ".)";

            transformSortList.Add(new System.Collections.Generic.KeyValuePair<Transform, int>(obj.transform, matchData.Injuries[i].CurrentPlayTime));
        }

        for (int i = 0; i < matchData.Substitutions.Count; i++)
        {
            if (!previous)
            {
                previous = true;
                Pool.Destroy(OccurrencesTableAnchor.GetChild(0).gameObject);
            }

            MatchReportGoalsRowLib obj = Instantiate(OccurrencesTableRow, OccurrencesTableAnchor).GetComponent<MatchReportGoalsRowLib>();

            string colHexSubTeam = ColorUtility.ToHtmlStringRGB(matchData.Substitutions[i].Club == matchData.Clubs[0] ? comparison.leftBackground.color : comparison.rightBackground.color);

            obj.Name.text = SettingsService.GetLocalizedWord("Substitution")
                + ": "
                + "<color=#" + colHexSubTeam + ">"
                + matchData.Substitutions[i].IncomingKicker.FirstName + " " + matchData.Substitutions[i].IncomingKicker.LastName
                + "</color> "
                + SettingsService.GetLocalizedWord("For")
                + " <color=#" + colHexSubTeam + ">"
                + matchData.Substitutions[i].OutcomingKicker.FirstName + " " + matchData.Substitutions[i].OutcomingKicker.LastName
                + "</color>";

            obj.Minute.text = "(" + matchData.Substitutions[i].CurrentPlayTime + ".)";

            transformSortList.Add(new System.Collections.Generic.KeyValuePair<Transform, int>(obj.transform, matchData.Substitutions[i].CurrentPlayTime));
        }

        // MatchAbort pairs a flag (Key) with the minute of the abort (Value), and that minute is
        // used both as the shown time and as the sort key.
        if (matchData.MatchAbort.Key)
        {
            if (!previous)
            {
                previous = true;
                Pool.Destroy(OccurrencesTableAnchor.GetChild(0).gameObject);
            }

            MatchReportGoalsRowLib obj = Instantiate(OccurrencesTableRow, OccurrencesTableAnchor).GetComponent<MatchReportGoalsRowLib>();

            string colHex = ColorUtility.ToHtmlStringRGB(isHomeGame() == true ? comparison.leftBackground.color : comparison.rightBackground.color);

            string abortText = SettingsService.GetLocalizedText("MatchLiveFeed_MatchAborted", LocalizationManager.Category.Phrases);
            // The localized phrase contains "XXX", which is replaced with the user club's name.
            abortText = abortText.Replace("XXX", matchData.Clubs[matchData.GetUserClubIndex()].Name);
            obj.Name.text = abortText;
            obj.Minute.text = "(" + matchData.MatchAbort.Value + ".)";

            transformSortList.Add(new System.Collections.Generic.KeyValuePair<Transform, int>(obj.transform, matchData.MatchAbort.Value));
        }

        // OrderBy is a stable sort, so events in the same minute keep their insertion order of
        // fouls, injuries, substitutions and then abort. For example, a foul at 30, an injury at
        // 12 and a substitution at 30 end up ordered as injury, foul, substitution.
        transformSortList = transformSortList.OrderBy(x => x.Value).ToList();
        for (int i = 0; i < transformSortList.Count; i++)
        {
            // Setting sibling indexes 0..n-1 places the rows first under the anchor, in sorted
            // order, ahead of any other children.
            transformSortList[i].Key.SetSiblingIndex(i);

            // Stripes are taken from the sorted position rather than from the creation order, and
            // they are applied to the Image on each row's root object.
            if (i % 2 == 0)
            {
                transformSortList[i].Key.GetComponent<Image>().color = Color.white;
            }
        }

        OccurrencesDataTable.ScaleScrollTable(null, 0, RectTransform.Axis.Vertical);
        OccurrencesDataTable.scrollRect.verticalNormalizedPosition = 1;
    }

    /// <summary>
    /// Creates one stat row per MatchKickers entry of the given team, colors the names with
    /// teamColor, and returns the kicker-to-row dictionary through the out parameter. A kicker that
    /// appears twice is logged and skipped, so the first row for that kicker is kept.
    /// </summary>
    private void InitTeamTable(int teamIndex, GameObject rowPrefab, Transform anchor, Color teamColor, DataTable dataTable, TextMeshProUGUI HeaderText, out System.Collections.Generic.Dictionary<Kicker, Transform> kickerRowList)
    {
        HeaderText.text = matchData.Clubs[teamIndex].Name;

        kickerRowList = new System.Collections.Generic.Dictionary<Kicker, Transform>();

        foreach (MatchKickerCache item in matchData.MatchTeams[teamIndex].MatchKickers.Values)
        {
            if (kickerRowList.ContainsKey(item.Kicker))
            {
                UnityEngine.Debug.LogError(string.Format("'{0}'.InitTeamTable() - Kicker '{1}' already added to kickerRowList!", GetType(), item.Kicker.GetFullFormattedName(false)));
                continue;
            }

            MatchReportKickerStatsRowLib row = Instantiate(rowPrefab, anchor).GetComponent<MatchReportKickerStatsRowLib>();
            row.Position.text = SettingsService.GetLocalizedToken(item.Kicker.newPosition.GetLocalizationKey());
            row.Name.text = item.Kicker.GetFullFormattedName(false);
            row.Name.color = teamColor;

            // A value of 0 means no substitution, and the field then keeps the prefab's text.
            if (item.substitutedIn != 0)
            {
                row.SubstitutionsIn.text = item.substitutedIn.ToString() + " " + SettingsService.GetLocalizedToken("Minute");
            }

            if (item.substitutedOut != 0)
            {
                row.SubstitutionsOut.text = item.substitutedOut.ToString() + " " + SettingsService.GetLocalizedToken("Minute");
            }

            row.Goals.text = item.Goals.ToString();
            row.Assists.text = item.Assists.ToString();
            row.Grade.text = MEUtils.RoundRatingToPointFiveValues(item.currentRating).ToString();

            kickerRowList.Add(item.Kicker, row.transform);

            // Parity comes from the row's position among all children of the anchor, and even
            // positions are painted white.
            if (row.transform.GetSiblingIndex() % 2 == 0)
            {
                row.Background.color = Color.white;
            }
        }

        dataTable.ScaleScrollTable(null, 0, RectTransform.Axis.Vertical);
        dataTable.scrollRect.verticalNormalizedPosition = 1;
    }

    /// <summary>
    /// The MVP, income and reward fields are only filled for a match that was not aborted. Income
    /// additionally needs the user club at index 0, and rewards need a non-friendly game.
    /// </summary>
    private void InitComparisonDetails()
    {
        if (!matchData.MatchAbort.Key)
        {
            Kicker mvp = GetMVP();
            // Shows the first initial and the last name, for example "J. Smith", colored by the
            // MVP's current club.
            mvpValue.text = mvp.FirstName.ToCharArray()[0] + ". " + mvp.LastName;
            mvpValue.color = mvp.CurrentClub == matchData.Clubs[0] ? comparison.leftBackground.color : comparison.rightBackground.color;
        }
        else
        {
            mvpValue.text = "-";
        }

        weatherValue.text = SettingsService.GetLocalizedWord(matchDayData.Weather.GetLocalizationKey());
        viewerCountValue.text = matchDayData.ViewerCount.ConvertIntToStringWithoutComma();

        if (matchData.GetUserClubIndex() == 0 && !matchData.MatchAbort.Key)
        {
            if (IsFriendlyGame())
            {
                System.Collections.Generic.IReadOnlyList<decimal> friendlyIncome = GameManager.Instance.TicketMgr.TicketDataHolder.GetFriendlyMatchIncomePerMatchCurrentSeason();
                // The last entry of the season's per-match income list is shown as this match's
                // income.
                viewerIncomeValue.text = friendlyIncome[friendlyIncome.Count - 1].ConvertDecimalToStringNoCents();
            }
            else
            {
                System.Collections.Generic.IReadOnlyList<decimal> ticketIncome = GameManager.Instance.TicketMgr.TicketDataHolder.GetTotalIncomePerMatchCurrentSeason();
                viewerIncomeValue.text = ticketIncome[ticketIncome.Count - 1].ConvertDecimalToStringNoCents();
            }
        }
        else
        {
            viewerIncomeValue.text = "-";
        }

        // Friendly games and aborted matches show "None2" for both reward values instead of
        // computed amounts.
        if (!IsFriendlyGame() && !matchData.MatchAbort.Key)
        {
            paidRewardsValue.text = GetTotalPaidRewards().ConvertDecimalToStringNoCents();
            collectedRewardsValue.text = GetTotalGainedRewards().ConvertDecimalToStringNoCents();
        }
        else
        {
            paidRewardsValue.text = SettingsService.GetLocalizedWord("None2");
            collectedRewardsValue.text = SettingsService.GetLocalizedWord("None2");
        }
    }

    /// <summary>
    /// Chooses the header from the current date's event, checking AM cup, national cup, friendly
    /// and relegation in that order and falling back to a league matchday. Round and matchday
    /// numbers come from Clubs[0]'s competitions, for example "&lt;AMCup&gt;, 3. &lt;Matchday&gt;:
    /// A - B".
    /// </summary>
    private void InitContentWindowHeader()
    {
        if (isAmCup())
        {
            ContentWindowHeader.text = SettingsService.GetLocalizedWord("AMCup") + ", " + matchData.Clubs[0].CurrentAMCup.GetLastMatchDayCount() + ". " + SettingsService.GetLocalizedWord("Matchday") + ": " + matchData.Clubs[0].Name + " - " + matchData.Clubs[1].Name;
        }
        else if (isNatCup())
        {
            // The round name is derived from the national cup's last matchday count and the nation
            // ID of Clubs[0].
            string roundName = NatCupRoundWordingUtil.GetNatCupRoundName(matchData.Clubs[0].CurrentNatCup.GetLastMatchDayCount(), matchData.Clubs[0].Nation.ID);
            ContentWindowHeader.text = SettingsService.GetLocalizedWord("MatchReport") + " " + SettingsService.GetLocalizedWord("NatCup") + ", " + roundName + ": " + matchData.Clubs[0].Name + " - " + matchData.Clubs[1].Name;
        }
        else if (IsFriendlyGame())
        {
            ContentWindowHeader.text = SettingsService.GetLocalizedWord("FriendlyMatch") + ", " + matchData.Clubs[0].Name + " - " + matchData.Clubs[1].Name;
        }
        else if (IsRelegationGame())
        {
            ContentWindowHeader.text = SettingsService.GetLocalizedWord("Relegation") + ": " + matchData.Clubs[0].Name + " - " + matchData.Clubs[1].Name;
        }
        else
        {
            ContentWindowHeader.text = SettingsService.GetLocalizedWord(matchData.Clubs[0].CurrentLeague.Type.GetLocalizationKey()) + ", " + matchData.Clubs[0].CurrentLeague.GetLastMatchDayCount() + ". " + SettingsService.GetLocalizedWord("Matchday") + ": " + matchData.Clubs[0].Name + " - " + matchData.Clubs[1].Name;
        }

        if (masterContentWindow != null)
            masterContentWindow.GetComponent<HeaderLayoutUpdate>().IsHeaderAdjusted = false;
    }

    /// <summary>
    /// Picks, across both teams, the kicker with the lowest positive currentRating, skipping
    /// ratings of zero or below. On a tie, the current pick is replaced if the tied kicker has more
    /// goals, or otherwise more assists. For example, with ratings 2.0, 1.5 (1 goal) and 1.5 (2
    /// goals), the pick moves to the second kicker and then to the third. Returns null if no kicker
    /// has a positive rating.
    /// </summary>
    private Kicker GetMVP()
    {
        MatchKickerCache mvp = null;

        float minValue = float.MaxValue;

        foreach (MatchClubCache item in matchData.MatchTeams)
        {
            foreach (MatchKickerCache kicker in item.MatchKickers.Values)
            {
                if (kicker.currentRating > 0)
                {
                    if (kicker.currentRating < minValue)
                    {
                        mvp = kicker;
                    }
                    else if (kicker.currentRating == minValue && mvp != null)
                    {
                        if (kicker.Goals > mvp.Goals)
                        {
                            mvp = kicker;
                        }
                        else if (kicker.Assists > mvp.Assists)
                        {
                            mvp = kicker;
                        }
                    }

                    // The threshold is updated only when this kicker became the pick, so a tied
                    // kicker that loses the tie leaves minValue as it is.
                    if (mvp == kicker)
                    {
                        minValue = kicker.currentRating;
                    }
                }
            }
        }

        if (mvp == null)
            return null;

        return mvp.Kicker;
    }

    /// <summary>
    /// Adds up the four squad premium costs of this match day: game, goal, point and win.
    /// </summary>
    private decimal GetTotalPaidRewards()
    {
        return matchDayData.GetCostSquadGamePremium() + matchDayData.GetCostSquadGoalPremium() + matchDayData.GetCostSquadPointPremium() + matchDayData.GetCostSquadWinPremium();
    }

    /// <summary>
    /// Starts with the home game sponsor income and adds the bonus for the AM cup or the national
    /// cup; league and relegation games get only the sponsor income.
    /// </summary>
    private decimal GetTotalGainedRewards()
    {
        decimal total = 0;

        total += matchDayData.GetIncomeHomeGameSponsor();

        if (isAmCup())
        {
            total += matchDayData.GetIncomeAmCupBonus();
        }
        else if (isNatCup())
        {
            total += matchDayData.GetIncomeNatCupBonus();
        }

        return total;
    }

    /// <summary>
    /// The competition checks compare the event of the date captured in Initialize, and at most one
    /// of them is true at a time.
    /// </summary>
    private bool isAmCup()
    {
        return currentDate.Event == EventDefinitions.Season.MatchAmCup;
    }

    private bool isNatCup()
    {
        return currentDate.Event == EventDefinitions.Season.MatchNatCup;
    }

    private bool IsFriendlyGame()
    {
        return currentDate.Event == EventDefinitions.Season.MatchFriendly;
    }

    private bool IsRelegationGame()
    {
        return currentDate.Event == EventDefinitions.Season.MatchRelegation;
    }

    /// <summary>
    /// The user's club counts as the home side when it sits at club index 0.
    /// </summary>
    private bool isHomeGame()
    {
        return matchData.GetUserClubIndex() == 0;
    }
}
