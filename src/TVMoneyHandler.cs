/*
 * Splits a country's TV money between its first and second league: 55% as an equal pillar and 45%
 * as a performance pillar, weighted 75/25 and 80/20 between the leagues. update5YearsValuation
 * ranks clubs by points weighted over the last five seasons and slices that ranking into one list
 * per league; CalculateTotalTVMoney stores the pillar amounts; CalculatePayout then gives each
 * club its league's equal share plus a rank-proportional slice of the performance pillar.
 * CountryID, used by most lookups, is refreshed from the current user's club by SetCountryID,
 * which GetGroupCount calls on every use.
 */
using System.Collections.Generic;
using LeaguesV2;
using UnityEngine;
using System.Linq;
using CoreSystem;
using System;
using Newtonsoft.Json;

public class TVMoneyHandler
{

    [JsonProperty]
    public decimal[] _rankToPayoutLookup;

    private Dictionary<RulesStore.LeagueID, double> equalPillarAmounts;
    private Dictionary<RulesStore.LeagueID, double> performancePillarAmounts;
    /// <summary>
    /// Keyed by season number, then club; rebuilt from scratch on each update5YearsValuation call
    /// and null before the first.
    /// </summary>
    public Dictionary<int, Dictionary<Club, int>> clubPointsBySeason;
    public Dictionary<int, Dictionary<Club, int>> clubRanksBySeason;
    public Dictionary<int, Dictionary<Club, RulesStore.LeagueID>> clubLeaguesBySeason;
    public Dictionary<Club, int> clubPoints5Years;

    public int CountryID { get; set; }
    public RulesStore.LeagueID LeagueID { get; set; }
    /// <summary>
    /// Order matters: update5YearsValuation counts points down across this list, so first-league
    /// clubs score above every second-league club in a season.
    /// </summary>
    public List<RulesStore.LeagueID> _relevantLeagues = new List<RulesStore.LeagueID>() { RulesStore.LeagueID.FirstLeague, RulesStore.LeagueID.SecondLeague };
    /// <summary>
    /// Per league, clubs ordered best first from the five-season ranking; seeded here so lookups
    /// before any update find empty lists and give rank 0.
    /// </summary>
    Dictionary<RulesStore.LeagueID, List<Club>> FiveYearsValuation = new Dictionary<RulesStore.LeagueID, List<Club>>();
    public Dictionary<Club, int> FiveYearsValuationAll = new Dictionary<Club, int>();

    public TVMoneyHandler()
    {
        FiveYearsValuation.Add(RulesStore.LeagueID.FirstLeague, new List<Club>());
        FiveYearsValuation.Add(RulesStore.LeagueID.SecondLeague, new List<Club>());
    }

    /// <summary>
    /// Get Country number of current user
    /// </summary>
    public void SetCountryID()
    {
        CountryID = GameManager.Instance.GetClubOfCurrentUser().CurrentLeague.CountryID;
    }

    /// <summary>
    /// Calculate total TV money
    /// </summary>
    public void CalculateTotalTVMoney()
    {
        // get country of current user
        var country = GameManager.Instance.Data.Countries[CountryID];
        // create amount collectors
        equalPillarAmounts = new Dictionary<RulesStore.LeagueID, double>();
        performancePillarAmounts = new Dictionary<RulesStore.LeagueID, double>();
        double totalPayed = 0;
        // get amounts
        foreach (var l in _relevantLeagues)
        {
            totalPayed += getEqualPillarAmount(country, l);
            totalPayed += getPerformancePillarAmount(country, l);

            // The stored equal amount is already divided per club, while the performance amount is
            // the league's whole pillar.
            equalPillarAmounts.Add(l, getEqualPillarAmount(country, l));
            performancePillarAmounts.Add(l, getPerformancePillarAmount(country, l));

        }
    }

    /// <summary>
    /// Calculates payouts by league type
    /// </summary>
    /// <param name="leagueId"></param>
    /// <param name="compData"></param>
    /// <returns></returns>
    public Dictionary<Club, decimal> CalculatePayouts(RulesStore.LeagueID leagueId, CompetitionData compData)
    {
        // get country of current user
        var country = GameManager.Instance.Data.Countries[CountryID];
        Dictionary<Club, decimal> payedOutBeforeCurrentSeason = new Dictionary<Club, decimal>();
        decimal totalPayed = 0;
        // Every club in the five-season ranking is priced, and those outside both league slices
        // come out at 0.
        foreach (KeyValuePair<Club, int> pair in FiveYearsValuationAll)
        {
            decimal currentPayout = CalculatePayout(pair.Key, compData);
            totalPayed += currentPayout;
            payedOutBeforeCurrentSeason.Add(pair.Key, currentPayout);
        }

        return payedOutBeforeCurrentSeason;
    }

    /// <summary>
    /// Your formula to calculate the prize money for each club.
    /// </summary>
    /// <param name="club"></param>
    /// <param name="compData"></param>
    /// <returns></returns>
    public decimal CalculatePayout(Club club, CompetitionData compData)
    {     
        // Needs CalculateTotalTVMoney and update5YearsValuation to have run, since it reads their
        // pillar dictionaries and league slices. The slices don't overlap, so at most one league
        // contributes.
        double payout = 0;
        foreach (RulesStore.LeagueID l in _relevantLeagues)
        {
            var leagueEntry = GameManager.Instance.Data.Countries[CountryID].leagues.Where(x => x.GetLeagueID() == l).FirstOrDefault();
            int tierThreeLeagues = leagueEntry.Group.Count;
            // equal part 55% of TV MONEY
            double equalLeaguePart = equalPillarAmounts[l] / tierThreeLeagues;

            double equalLeagueClubPart = equalPillarAmounts[l];

            // A club absent from this league's slice has rank 0 and gets neither pillar share from
            // it.
            int rank = getRankOfClubIn5YearValuation(club, compData, l);

            if (rank != 0) {
                // get maximum points
                int rankSum = 0;
                List<int> pointsPerStage = new List<int>();
                // rankSum is 1+2+…+n; with n clubs, rank/rankSum splits the performance
                // pillar, e.g. n=4 gives rankSum 10.
                for (int i = 0; i < tierThreeLeagues; i++)
                {
                    rankSum += i + 1;
                    pointsPerStage.Add(i);
                }
                pointsPerStage.Reverse();
                // Ranks run from n for the best club down to 1, so a full group shares exactly the
                // whole pillar; e.g. n=4 and a 90,000 pillar give 36,000 to rank 4 and 9,000 to
                // rank 1.
                double clubPayout = rank * performancePillarAmounts[l] / rankSum;
                equalLeagueClubPart += clubPayout;
                // Truncated to whole units per league before summing.
                payout += (int)(equalLeagueClubPart);
            }
               
        }
        return (decimal)(payout);
        
    }

    private int getRankOfClubIn5YearValuation(Club club, CompetitionData compData,  RulesStore.LeagueID l )
    {
        
        int rank = 0;
        if (FiveYearsValuation[l].Contains(club))
        {
            // Best club (index 0) gets the group size, the last gets 1; e.g. 18 clubs, index 17
            // gives 18-17=1.
            rank = GetGroupCount(l) - FiveYearsValuation[l].IndexOf(club);
        }
        return rank;
    }

    public string getClubSeasonDevelopment(Club club)
    {
        // Joins "S:season->rank" pieces with no separator, e.g. "S:9->3S:8->5", skipping seasons
        // where the club wasn't ranked; clubRanksBySeason must have been built by
        // update5YearsValuation.
        string development = "";
        foreach (KeyValuePair<int, Dictionary<Club, int>> pair in clubRanksBySeason)
        {
            if (pair.Value.ContainsKey(club)) {
                development += "S:"+pair.Key.ToString() + "->" + pair.Value[club].ToString();
            }
                
        }
        return development;
    }

    /// <summary>
    /// Method to calculate 5 season valuation. Check before using this.
    /// 
    /// </summary>
    /// <param name="compData"></param>
    public void update5YearsValuation(CompetitionData compData)
    {

        clubPointsBySeason = new Dictionary<int, Dictionary<Club, int>>();
        clubRanksBySeason = new Dictionary<int, Dictionary<Club, int>>();
        clubLeaguesBySeason = new Dictionary<int, Dictionary<Club, RulesStore.LeagueID>>();
        int totalGroupSumCount = 0;

        foreach (RulesStore.LeagueID l in _relevantLeagues)
        {
            totalGroupSumCount += GetGroupCount(l);
        }

        bool awardFullPointsToAll = false;
        // With S statistics seasons, the loop runs i from S-1 down to S-5, five seasons; e.g. S=10
        // gives seasons 9, 8, 7, 6 and 5.
        int lowEnd = compData.SeasonalLeagueStatistics - 1;
        int highEnd = compData.SeasonalLeagueStatistics - 6;

        // With fewer than six seasons, i runs 5 to 1 but every pass ranks season S itself, so the
        // current table counts five times with weights 5 down to 1.
        if (compData.SeasonalLeagueStatistics < 6)
        {
            awardFullPointsToAll = true;
            lowEnd = 5;
            highEnd = 0;
        }

        for (int i = lowEnd; i > highEnd; i--)
        {
            // Points start at the club count of both leagues and drop by one per club across both,
            // e.g. with 18+18 clubs the first-league leader gets 36 and the second-league leader
            // 18, each multiplied by season number i, so later seasons weigh more.
            int pointsOfSeason = totalGroupSumCount;
            
            if (!clubPointsBySeason.ContainsKey(i))
            {
                clubPointsBySeason.Add(i, new Dictionary<Club, int>());
            }
            if (!clubRanksBySeason.ContainsKey(i))
            {
                clubRanksBySeason.Add(i, new Dictionary<Club, int>());
            }
            if (!clubLeaguesBySeason.ContainsKey(i))
            {
                clubLeaguesBySeason.Add(i, new Dictionary<Club, RulesStore.LeagueID>());
            }

            foreach (RulesStore.LeagueID l in _relevantLeagues)
            {
                // Rank restarts at 1 in each league, unlike the points counter.
                int currentRank = 1;
                int clubRank = 0;
                // In the short-history case the index is S, which GetRankedClubsInRelevantLeagues
                // ranks by the live table when it equals GameManager's current season.
                var ranks = GetRankedClubsInRelevantLeagues(awardFullPointsToAll ? compData.SeasonalLeagueStatistics : i, l);

                foreach (Club club in ranks)
                {
                    clubRank = currentRank;
                    if (!clubPointsBySeason[i].ContainsKey(club))
                    {
                        clubPointsBySeason[i].Add(club, pointsOfSeason * i);
                    }
                    else
                    {
                        clubPointsBySeason[i][club] += pointsOfSeason * i;
                    }
                    if (!clubRanksBySeason[i].ContainsKey(club))
                    {
                        clubRanksBySeason[i].Add(club, clubRank);
                    }
                    else
                    {
                        clubRanksBySeason[i][club] = clubRank;
                    }
                    if (!clubLeaguesBySeason[i].ContainsKey(club))
                    {
                        clubLeaguesBySeason[i].Add(club, l);
                    }
                    else
                    {
                        clubLeaguesBySeason[i][club] = l;
                    }
                    currentRank++;
                    pointsOfSeason--;
                    
                }
                

            }

            
        }

        // Sums each club's weighted points over the seasons covered.
        clubPoints5Years = new Dictionary<Club, int>();

        foreach (KeyValuePair<int, Dictionary<Club, int>> pair in clubPointsBySeason)
        {
            foreach (KeyValuePair<Club, int> club in pair.Value)
            {
                if (!clubPoints5Years.ContainsKey(club.Key))
                {
                    clubPoints5Years.Add(club.Key, club.Value);
                }
                else
                {
                    clubPoints5Years[club.Key] += club.Value;
                }
            }
        }

        // Ordered by points descending; OrderByDescending is stable, so ties keep the order in
        // which clubs were first added.
        Dictionary<Club, int> clubCollated = clubPoints5Years.OrderByDescending(entry => entry.Value).ToDictionary(pair => pair.Key, pair => pair.Value);
        int i1 = 0;
        foreach (KeyValuePair<Club, int> p in clubCollated)
        {
            i1++;

        }

        FiveYearsValuationAll = clubCollated;

        int firstLeagueQuant = GetGroupCount(RulesStore.LeagueID.FirstLeague);
        // The top group-size clubs form the first-league slice and the next ones the second-league
        // slice; clubs below both cuts get no slice.
        FiveYearsValuation[RulesStore.LeagueID.FirstLeague] = new List<Club>(clubCollated.Skip(0).Take(firstLeagueQuant).ToDictionary(pair => pair.Key, pair => pair.Value).Keys);

        int secondLeagueQuant = GetGroupCount(RulesStore.LeagueID.SecondLeague);
        FiveYearsValuation[RulesStore.LeagueID.SecondLeague] = new List<Club>(clubCollated.Skip(firstLeagueQuant).Take(secondLeagueQuant).ToDictionary(pair => pair.Key, pair => pair.Value).Keys);

    }

    /// <summary>
    /// Calcualte equal Pillar Amonut
    /// </summary>
    /// <param name="country"></param>
    /// <param name="l"></param>
    /// <returns></returns>
    private double getEqualPillarAmount(Country country, RulesStore.LeagueID l)
    {
        // E.g. TVMoney 1,000,000: base 550,000, first league 412,500, divided by 18 clubs gives
        // about 22,917 per club.
        double baseAmount = country.TVMoney  * 0.55;
        double equalPillarAmount;
        if (l.Equals(RulesStore.LeagueID.FirstLeague))
        {
            equalPillarAmount = (baseAmount * 0.75);
        }
        else if (l.Equals(RulesStore.LeagueID.SecondLeague))
        {
            equalPillarAmount = baseAmount * 0.25;
        }
        else
        {
            equalPillarAmount = 0;
        }

        // Divides by the league's club count, so the result is a per-club amount.
        equalPillarAmount = equalPillarAmount / GetGroupCount(l);

        return equalPillarAmount;
    }

    /// <summary>
    /// calcular performance pillar amount
    /// </summary>
    /// <param name="country"></param>
    /// <param name="l"></param>
    /// <returns></returns>
    private double getPerformancePillarAmount(Country country, RulesStore.LeagueID l)
    {

        // Any league other than FirstLeague gets the 20% share; e.g. TVMoney 1,000,000 gives
        // 450,000, so 360,000 or 90,000.
        double equalPillarAmount = country.TVMoney * 0.45d;
        float leaguePerformancePart = (l.Equals(RulesStore.LeagueID.FirstLeague)) ? 0.8f : 0.2f;
        return equalPillarAmount * leaguePerformancePart;

    }

    /// <summary>
    /// wrapper method for GetGroupCount without Id
    /// </summary>
    /// <returns></returns>
    private int GetGroupCount(RulesStore.LeagueID l)
    {
        // Refreshes CountryID from the current user's club on every call, overwriting any value
        // set earlier; the country must have a league with this ID.
        SetCountryID();
        return GameManager.Instance.Data.Countries[CountryID].leagues.Where(x => x.GetLeagueID() == l).FirstOrDefault().Group.Count;
    }

    public int GetTotalGroupCount()
    {
        // Unlike GetGroupCount, uses CountryID as stored without refreshing it.
        int totalGroupCount = 0;
        foreach (RulesStore.LeagueID l in _relevantLeagues)
        {
            var leagueEntry = GameManager.Instance.Data.Countries[CountryID].leagues.Where(x => x.GetLeagueID() == l).FirstOrDefault();
            totalGroupCount += leagueEntry.Group.Count;
        }
        return totalGroupCount;
    }

    private List<Club> GetRankedClubsInRelevantLeagues(int seasonalLeagueStatisticsIndex, RulesStore.LeagueID leagueType)
    {
        // Filters by Type, where the other lookups here match on GetLeagueID.
        IEnumerable<ILeague> leagues = GameManager.Instance.Data.Countries[CountryID].leagues.Where(x => x.Type == leagueType);
        List<Club> clubs = new List<Club>();
        foreach (ILeague l in leagues)
        {
            // The current season is ranked by the live table, a past one by the standings of that
            // season's statistics.
            ContestStatistics stats = l.Statistics.FirstOrDefault(s => s.SeasonNum == seasonalLeagueStatisticsIndex);
            if (seasonalLeagueStatisticsIndex == GameManager.Instance.Data.CompData.SeasonalLeagueStatistics)
            {
                clubs.AddRange(l.GetRankedClubs());
            }
            else if (stats != null)
            {
                clubs.AddRange(stats.GetRanking(stats.Participants));
            }
        }

        return clubs;
    }
}
