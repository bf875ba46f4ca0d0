/*
 * Tallies per-player goal and assist counts from a list of match data. A shot counts only if its
 * result is Goal and the shooter's current club equals the club recorded on the shot, so goals
 * scored for a former club are left out. Goal counts come back as pairs sorted by count, highest
 * first, while assists come back as an unsorted dictionary. A null list yields an empty result.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Util class to Process MatchDays into sorted Kicker, Int key value pairs
/// </summary>
public class StatisticsUtil
{
    private static int strengthCounter = 0;
    private static List<Kicker> kickerlist;
    private static LineUp strongestLineUp;

    public static List<KeyValuePair<Kicker, int>> GetSortedGoalShooters(List<MatchData> statList)
    {
        Dictionary<Kicker, int> dict = new Dictionary<Kicker, int>();
        if (statList != null)
        {
            foreach (MatchData set in statList)
            {
                foreach (MatchData.Shot shotDat in set.Shots)
                {

                    // Both conditions must hold. For example, a goal by a player who has since
                    // moved clubs fails the club check.
                    if (shotDat.ResultType==MatchData.Shot.Result.Goal
                        && shotDat.Shooter.CurrentClub == shotDat.Club)
                    {


                        if (dict.ContainsKey(shotDat.Shooter))
                        {
                            dict[shotDat.Shooter] += 1;
                        }
                        else
                        {
                            dict.Add(shotDat.Shooter, 1);
                        }
                    }
                }
            }
        }
        // Sorts by count, highest first; players with equal counts keep the dictionary's
        // enumeration order.
        return (from entry in dict orderby entry.Value descending select entry).ToList();
    }
    public static Dictionary<Kicker, int> GetAssistsDict(List<MatchData> statList)
    {
        Dictionary<Kicker, int> dict = new Dictionary<Kicker, int>();
        if (statList != null)
        {
            foreach (MatchData set in statList)
            {
                foreach (MatchData.Shot shotDat in set.Shots)
                {

                    // Shots without an assisting player are skipped. Each qualifying shot adds one
                    // to the assister, so two assists by one player give 2.
                    if (shotDat.ResultType==MatchData.Shot.Result.Goal
                        && shotDat.Assist != null
                        && shotDat.Shooter.CurrentClub == shotDat.Club)
                    {

                        if (dict.ContainsKey(shotDat.Assist))
                        {
                            dict[shotDat.Assist] += 1;
                        }
                        else
                        {
                            dict.Add(shotDat.Assist, 1);
                        }
                    }
                }
            }
        }
        return dict;
    }

    public static List<KeyValuePair<Club, int>> GetSortedClubRanking(List<Club> Clubs)
    {

        return new List<KeyValuePair<Club, int>>();
    }
}
