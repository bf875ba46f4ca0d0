using System.Collections.Generic;
using System;
using System.Linq;

/// <summary>
/// Orders clubs in a league table with the best first: more points, then better goal difference,
/// then more goals scored.
/// </summary>
public class ClubComparer : IComparer<Club>
{
    /// <summary>
    /// If this is true, after the standard ordering the direct matches are taken into account
    /// </summary>
    private bool completeComparison;
    private Dictionary<Club, ContenderStats> statistics;
    private ContestStatistics statHolder;
    public ClubComparer(ContestStatistics Statistics, bool doCompleteComparison) : this(Statistics)
    {
        completeComparison = doCompleteComparison;
    }


    /// <summary>
    /// Fills the standings lookup that Compare reads; the direct matches are left out.
    /// </summary>
    public ClubComparer(ContestStatistics Statistics)
    {
        this.statHolder = Statistics;
        statistics = Statistics.GetClubToStandingsDict();
        completeComparison = false;
    }

    #region IComparer implementation

    public int Compare(Club x, Club y)
    {
        // A null club, or one without stats, goes first; a club missing from the dictionary throws
        // rather than landing here.
        if (x == null || statistics[x] == null)
            return -1;
        if (y == null || statistics[y] == null)
            return 1;

        int cmp = statistics[x].Points - statistics[y].Points;
        // The sign is flipped so that the higher value sorts first.
        if (cmp != 0) return -cmp;

        cmp = statistics[x].GoalDifference - statistics[y].GoalDifference;
        if (cmp != 0) return -cmp;

        cmp = statistics[x].GoalsFor - statistics[y].GoalsFor;
        if (cmp != 0) return -cmp;
        // Without the full comparison, a tie on points, goal difference and goals falls back to
        // alphabetical order by name.
        if (!completeComparison)
            return x.Name.CompareTo(y.Name);
     
        // Head-to-head tie-break, reached only after points, goal difference and goals scored are
        // all level.
        List<MatchData> directMatches = statHolder.GetTotalMatchStatsBetweenClubs(x, y).ToList();
        int GoalDiffComaparisonHome = 0, GoalDiffComaparisonAway = 0, pointsForSelfHome = 0, pointsForSelfAway = 0;
        foreach (var directMatch in directMatches)
        {
            
            // Both clubs' direct matches are summed into the same counters, so which club was at
            // home decides which side's points and goals are added.
            if(directMatch.Clubs[0] == x)   //Club(A) = Heim
            {
                
                pointsForSelfHome += directMatch.GetPoints(MatchData.Side.Home);
                pointsForSelfAway += directMatch.GetPoints(MatchData.Side.Away);
                GoalDiffComaparisonHome += directMatch.Goals[1];
                
            }
            else   //Club(B) = Heim
            {
                pointsForSelfHome += directMatch.GetPoints(MatchData.Side.Away);
                pointsForSelfAway += directMatch.GetPoints(MatchData.Side.Home);
                GoalDiffComaparisonAway += directMatch.Goals[1];
                
            }
        }
        // Example: 4 summed for the home side against 1 for the away side gives 3, returned as -3,
        // so x sorts first.
        var directPointComparisonPre = pointsForSelfHome - pointsForSelfAway;
        if (directPointComparisonPre != 0) return -directPointComparisonPre;

        // The order of this subtraction has to match the home and away branches above; swapping
        // either one silently turns the ranking upside down.
        var goaldifferenceComparison = GoalDiffComaparisonAway - GoalDiffComaparisonHome;   //MASSIVE MASSIVE MASSIVE GEFAHR: FALSCHE REIHENFOLGE KANN TABELLEN UMDREHEN!!! Bei unbekümmerter Umsortierung fällt das nicht auf!!! Die Reihenfolge im Return relativ zur Logik im Else MUSS stimmen
        if (goaldifferenceComparison != 0) return - goaldifferenceComparison;

        // Last tie-break: the away goals conceded from the standings, with the sign flipped like
        // the earlier steps.
        return -(statistics[x].GoalsAgainstAway - statistics[y].GoalsAgainstAway);
    }
    #endregion
}
