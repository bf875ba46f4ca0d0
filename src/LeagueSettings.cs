/*
 * Holds one league's serializable settings and picks clubs for promotion and relegation from the
 * league's ranked table, treating index 0 as the top place. Direct promotion takes the first
 * PromotionPlacementOffset places, and its reelection zone the places just below. Direct
 * relegation takes the last RelegationPlacementOffset places, and its reelection zone the places
 * just above.
 */
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class LeagueSettings
{
    public int CountryID;
    // the name of the league
    public string leagueName;
    // the number of clubs that compete in this league
    public int MaxClubCount;
    // the leagueID
    public RulesStore.LeagueID leagueID;
    /// <summary>
    /// These are counts of table places, not indices; zero makes the matching method return an
    /// empty list.
    /// </summary>
    public int RelegationPlacementOffset;
    public int RelegationReelectionPlacementOffset;
    public int PromotionPlacementOffset;
    public int PromotionReelectionPlacementOffset;

    public LeagueSettings(int countryID, string name, int clubCount, int lid, int reloff, int relreoff, int prooff, int proreloff)
    {
        CountryID = countryID;
        leagueName = name;
        MaxClubCount = clubCount;
        leagueID = (RulesStore.LeagueID)lid;

        RelegationPlacementOffset = reloff;
        RelegationReelectionPlacementOffset = relreoff;
        PromotionPlacementOffset = prooff;
        PromotionReelectionPlacementOffset = proreloff;
    }

    public List<Club> GetPromotableClubs(League league)
    {     
        List<Club> sortedClubs = league.GetRankedClubs();
        List<Club> res = new List<Club>();
        // Nothing bounds this loop, so an offset above the club count indexes past the list and
        // throws.
        for (int i = 0; i < PromotionPlacementOffset; i++)
        {
            res.Add(sortedClubs[i]);
        }

        return res;

    }

    public List<Club> GetDemotableClubs(League league)
    {
        List<Club> sortedClubs = league.GetRankedClubs();
        List<Club> res = new List<Club>();
        // Walks upward from last place and stops at index 0, so the list runs last place first; 18
        // clubs with an offset of 3 give indices 17, 16, 15.
        for (int i = sortedClubs.Count - 1; i >= System.Math.Max(0, sortedClubs.Count - RelegationPlacementOffset); i--)
        {
            res.Add(sortedClubs[i]);
        }

        return res;

    }

    public List<Club> GetPromotableClubsForReelection(League league)
    {
        int minRange = PromotionPlacementOffset;
        int maxRange = PromotionPlacementOffset + PromotionReelectionPlacementOffset;

        List<Club> sortedClubs = league.GetRankedClubs();
        List<Club> res = new List<Club>();

        for (int i = minRange; i < maxRange; i++)
        {
            res.Add(sortedClubs[i]);
        }
        return res;
    }

    public List<Club> GetDemotableClubsForReelection(League league)
    {
        List<Club> sortedClubs = league.GetRankedClubs();
        int maxRange = sortedClubs.Count - RelegationPlacementOffset;
        // For example, 18 clubs with a relegation offset of 3 and a reelection offset of 2 give
        // indices 13 and 14.
        int minRange = sortedClubs.Count - (RelegationPlacementOffset + RelegationReelectionPlacementOffset);

        UnityEngine.Debug.Log("Sorted Count" + sortedClubs.Count + " MaxRange " + maxRange + " minRange" + minRange);
        List<Club> res = new List<Club>();
        for (int i = minRange; i < maxRange; i++)
        {
            res.Add(sortedClubs[i]);
            UnityEngine.Debug.Log("CLUB FOUND: " + sortedClubs[i].Name);
        }

        UnityEngine.Debug.Log(res.Count);
        return res;
    }
}
