/*
 * Fills one league-table row for a club: position, name, logo, qualification colour, goal and
 * result columns for the chosen home, away or combined view, a streak of coloured boxes for recent
 * results, and a rank-change badge. Init is the match-day path. It stores the standing and match
 * day before building the streak boxes, because BuildStreakColorBoxes reads _selectedMatchDay.
 * InitEternal fills totals only. Text of the user's club and of its opponent on that match day is
 * recoloured, and the whole row opens the club's spec sheet.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LeaguesV2;

public class MatchEndLeagueTableRow : MonoBehaviour
{
    public CellComponentColor QualificationIndicatorColor;
    public CellComponentText Position;
    public CellComponentImage ClubLogo;
    public CellComponentText ClubName;
    public CellComponentText Points;
    public CellComponentText Difference;
    public CellComponentText Goals;
    public CellComponentText Win;
    public CellComponentText Draw;
    public CellComponentText Lost;
    public CellComponentText Streak;
    public CellComponentText Matches;
    public ContenderStats _standing;

    /// <summary>
    /// Prefab cloned once per recent match as a child of the Streak cell.
    /// </summary>
    public GameObject StreakColorBox;
    public Color StreakBoxWinColor;
    public Color StreakBoxDrawColor;
    public Color StreakBoxLoseColor;

    /// <summary>
    /// Plain badges are used for other clubs; the User* badges below are used for the user's club
    /// and its opponent, and at most one badge is enabled per row.
    /// </summary>
    public GameObject RankUpBadge;
    public GameObject RankDownBadge;

    public GameObject UserRankUpBadge;
    public GameObject UserRankDownBadge;
    public GameObject UserRankNeutralBadge;
    public GameObject RankNeutralBadge;

    /// <summary>
    /// Match day given to Init; BuildStreakColorBoxes uses it as the cut-off for past matches.
    /// </summary>
    private int _selectedMatchDay;

    internal void Init(int position, 
                       int lastposition, 
                       Club club, 
                       ContenderStats standing, 
                       CWLeagueTableView.ELocation curSelectedLocation, 
                       int matchDay)
    {
        _standing = standing;
        _selectedMatchDay = matchDay;

        // Matches is optional: when it is unassigned, the played count is skipped.
        if (Matches != null)
        {
            // If the club has played on this match day, the count is matchDay, otherwise matchDay
            // - 1; for example, day 5 with 4 played shows 4.
            if (standing.Played == matchDay)
            {
                Matches.SetText(matchDay);
            }
            else
            {
                Matches.SetText(matchDay - 1);
            }
        }            

        Position.SetText(position + ". ");
        ClubName.SetText(club.Name);
        ClubLogo.SetImage(club.TeamLogo);
        // Qualification colours are looked up by zero-based rank, hence position - 1.
        QualificationIndicatorColor.SetColor(GameDesignData.Colors.GuiBase.GetQualificationColor(club.CurrentLeague, position - 1));

        SetValues(curSelectedLocation, standing);

        // Runs after _selectedMatchDay is set above, which it reads for its cut-off.
        BuildStreakColorBoxes(club, curSelectedLocation);

        // Only render ranking badges from the 2nd matchday on (matchDay > 1), and if the local RankUpBadge object is not null (lower league - matchday view doesn't have this)
        if (matchDay > 1 && RankUpBadge != null)
            EnableRankBadge(position, lastposition, club == GameManager.Instance.GetClubOfCurrentUser(), IsUserClubEnemy(club, matchDay));

        // The user colour takes precedence over the opponent colour; other clubs keep the prefab's
        // text colours.
        if (club == GameManager.Instance.GetClubOfCurrentUser())
        {
            RecolorText(GameDesignData.Colors.GuiBase.UserClubTextColor);
        }
        else if (IsUserClubEnemy(club, matchDay))
        {
            RecolorText(GameDesignData.Colors.GuiBase.EnemyClubTextColor);
        }

        // Uses the Button on the row's own object, so the whole row acts as the club spec-sheet
        // button.
        GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(club, transform.GetComponent<Button>());
    }

    public void InitEternal(int position, 
                            Club club, 
                            ContenderStats standing)
    {
        // Totals only: no match count, qualification colour, rank badge or recolouring.
        // _selectedMatchDay is not set here, so the streak uses whatever value it already holds, 0
        // on a fresh row.
        Position.SetText(position + ". ");
        ClubName.SetText(club.Name);
        Points.SetText(standing.Points.ToString());
        Difference.SetText(standing.GoalDifference.ToString());
        Goals.SetText(standing.GoalsFor + " : " + standing.GoalsAgainst);
        Win.SetText(standing.Wins.ToString());
        Draw.SetText(standing.Draws.ToString());
        Lost.SetText(standing.Losses.ToString());

        BuildStreakColorBoxes(club, CWLeagueTableView.ELocation.Both);

        ClubLogo.SetImage(club.TeamLogo);
    }

    private void SetValues(CWLeagueTableView.ELocation location, ContenderStats standing)
    {
        // Both counts come from the location helpers; a location they don't list yields -99 for
        // each, shown as "-99 : -99".
        int goals = GetGoals(location, standing);
        int goalsAgainst = GetGoalsAgainst(location, standing);

        Goals.SetText(goals + " : " + goalsAgainst);

        SetValuesDependsOnLocation(location, standing);
    }

    /// depending on the location currently shown, initalize the values
    private void SetValuesDependsOnLocation(CWLeagueTableView.ELocation location, ContenderStats standing)
    {
        // A location not listed below leaves these five cells with their previous text.
        switch (location)
        {
            default:
                break;
            case CWLeagueTableView.ELocation.Both:
                Win.SetText(standing.Wins.ToString());
                Draw.SetText(standing.Draws.ToString());
                Lost.SetText(standing.Losses.ToString());
                Difference.SetText(standing.GoalDifference.ToString());
                Points.SetText(standing.Points.ToString());
                break;
            case CWLeagueTableView.ELocation.Home:
                Win.SetText(standing.GetWinsHome().ToString());
                Draw.SetText(standing.GetDrawsHome().ToString());
                Lost.SetText(standing.GetLostHome().ToString());
                Difference.SetText(standing.GoalHomeDifference.ToString());
                Points.SetText(standing.HomePoints.ToString());
                break;
            case CWLeagueTableView.ELocation.Away:
                Win.SetText(standing.WinsAway.ToString());
                Draw.SetText(standing.DrawsAway.ToString());
                Lost.SetText(standing.LossesAway.ToString());
                Difference.SetText(standing.GoalAwayDifference.ToString());
                Points.SetText(standing.AwayPoints.ToString());
                break;
        }
    }

    private int GetGoals(CWLeagueTableView.ELocation location, ContenderStats standing)
    {
        switch (location)
        {

            case CWLeagueTableView.ELocation.Both:
                return standing.GoalsFor;
            case CWLeagueTableView.ELocation.Home:
                return standing.GetHomeGoalsFor();
            case CWLeagueTableView.ELocation.Away:
                return standing.GoalsForAway;
            default:
                return -99;
        }
    }

    private int GetGoalsAgainst(CWLeagueTableView.ELocation location, ContenderStats standing)
    {
        switch (location)
        {
            case CWLeagueTableView.ELocation.Both:
                return standing.GoalsAgainst;
            case CWLeagueTableView.ELocation.Home:
                return standing.GetGoalsAgainstHome();
            case CWLeagueTableView.ELocation.Away:
                return standing.GoalsAgainstAway;
            default:
                return -99;
        }
    }

    /*
     * If the standings changed for a CW Club, instead show the up or down arrow. Otherwise keep the circle for neutral standings.
     */
    private void EnableRankBadge(int currentRank, int lastRank, bool userClub, bool enemyClub)
    {
        // A higher rank number means a worse place, so going from 3 to 5 enables the down badge,
        // and an unchanged rank enables the neutral one.
        if (!userClub && !enemyClub)
        {
            if (currentRank > lastRank)
                RankDownBadge.SetActive(true);
            else if (currentRank < lastRank)
                RankUpBadge.SetActive(true);
            else
                RankNeutralBadge.SetActive(true);
        }
        else
        {
            // The opponent uses the user badges too, recoloured by the helper; the user's own club
            // keeps the badge's own colour.
            if (enemyClub)
            {
                if (currentRank > lastRank)
                {
                    UserRankDownBadge.SetActive(true);
                    GUIUtilities.MarkGameObjectInEnemyOrUserTextColor(UserRankDownBadge);
                }
                else if (currentRank < lastRank)
                {
                    UserRankUpBadge.SetActive(true);
                    GUIUtilities.MarkGameObjectInEnemyOrUserTextColor(UserRankUpBadge);
                }      
                else
                {
                    UserRankNeutralBadge.SetActive(true);
                    GUIUtilities.MarkGameObjectInEnemyOrUserTextColor(UserRankNeutralBadge);
                }
            }
            else
            {
                if (currentRank > lastRank)
                    UserRankDownBadge.SetActive(true);
                else if (currentRank < lastRank)
                    UserRankUpBadge.SetActive(true);
                else
                    UserRankNeutralBadge.SetActive(true);
            }
        }
    }

    private void RecolorText(Color color)
    {
        // Recolours every TextMeshProUGUI under this row, including the cells.
        var texts = this.GetComponentsInChildren<TMPro.TextMeshProUGUI>();
        foreach (TMPro.TextMeshProUGUI text in texts)
        {
            text.color = color;
        }
    }

    /// <summary>
    /// For a positive match day, true when club meets the user's club in one of that day's league
    /// matches; for 0 or less, true when club is the current user's next league opponent. In the
    /// positive case the user's own club never matches either pairing.
    /// </summary>
    private bool IsUserClubEnemy(Club club, int matchday)
    {
        Club curClub = GameManager.Instance.GetClubOfCurrentUser();

        if (matchday > 0)
        {
            IEnumerable<IMatch> matches = club.CurrentLeague.GetMatchesOnMatchDay(matchday);
            foreach (IMatch match in matches)
            {
                if((curClub == match.HomeClub && match.AwayClub == club) || 
                   (match.AwayClub == curClub && match.HomeClub == club))
                    return true;
            }
        }
        else
        {
            return Utils.ClubHelper.GetNextLeagueMatchClub(GameManager.Instance.GetCurrentUser()) == club;
        }

        return false;
    }
    
    public void BuildStreakColorBoxes(Club club, CWLeagueTableView.ELocation location)
    {
        // When the league has relegation match days and the selected day is on or past the first
        // of them, the streak is cut off just before it; for example, first index 34 and selected
        // day 36 give 33.
        List<int> relegationMatchDayIndices = club.CurrentLeague.Ruleset.Scheduler.GetRelegationMatchDayIndices();

        int curMatchDay = _selectedMatchDay;

        if (relegationMatchDayIndices != null && relegationMatchDayIndices.Count > 0)
        {
            if(_selectedMatchDay >= relegationMatchDayIndices[0])
            {
                curMatchDay = relegationMatchDayIndices[0] - 1;
            }
        }

        // Fetches up to MaxStreakBoxCount matches of the club for the chosen location, up to
        // curMatchDay.
        List<MatchData> clubMatches = club.CurrentLeague.LatestStatistics.GetLastMatchesOfClub(club, curMatchDay, 
            GameDesignData.Statistics.MaxStreakBoxCount, location);
        // Walks from the last list entry to the first, and each box becomes the next child of
        // Streak, so on-screen order is the reverse of list order. Boxes already under Streak are
        // not removed, so each call adds more.
        if (clubMatches.Count > 0)
            for (int i = clubMatches.Count; i > 0; i--)
                InitializeStreakColorBox(clubMatches[i - 1]);
        

        void InitializeStreakColorBox(MatchData data)
        {
            // A null winner counts as a draw; the magenta start value is replaced on every path.
            Color color = Color.magenta;

            if (data.Winner == null)
                color = StreakBoxDrawColor;
            else if (data.Winner == club)
                color = StreakBoxWinColor;
            else
                color = StreakBoxLoseColor;

            SpawnStreakColorBox(color);
        }

        void SpawnStreakColorBox(Color color)
        {
            GameObject streakColorBox = Instantiate(StreakColorBox, Streak.transform);
            Image image = streakColorBox.GetComponent<Image>();
            image.color = color;
        }
    }
}
