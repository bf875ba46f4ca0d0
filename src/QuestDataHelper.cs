/*
 * Ranks clubs by the mean Strength of their kickers and turns those rankings into quest thresholds
 * and qualification checks. Four cached lists, one each for the domestic league, the national cup
 * and the two European competitions, hold tuples of rank, club and average. A getter recomputes
 * its list only when called with updateCalculation true; otherwise it returns what the last
 * calculation left, which is empty before the first one. League and European lists rank strongest
 * first and add a chairman modifier to the current user's club, while the cup list ranks weakest
 * first. The static lookups and GetQuestRankingThresholds read these lists by tuple rank.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreSystem;
using Utils;
using UnityEngine;

public class QuestDataHelper
{
 
    /// <summary>
    /// Tuple layout shared by all four caches: Item1 is the 0-based rank after sorting, Item2 the
    /// club, Item3 its average kicker strength.
    /// </summary>
    private List<Tuple<int, Club, float>> _sortedAverageLeagueClubStrength;

    /// <summary>
    /// Sorted ascending, so rank 0 is the weakest cup club.
    /// </summary>
    private List<Tuple<int, Club, float>> _sortedNatCupClubsByAverageStrength;

    /// <summary>
    /// Filled from the keys of clel.cLeague and ranked strongest first.
    /// </summary>
    private List<Tuple<int, Club, float>> _sortedChampionsLeagueClubsByAverageStrength;

    /// <summary>
    /// Filled from the keys of clel.eLeague and ranked strongest first.
    /// </summary>
    private List<Tuple<int, Club, float>> _sortedEuropeLeagueClubsByAverageStrength;

    /// <summary>
    /// Starting with empty lists lets the getters return an empty list, not null, when read before
    /// any recalculation.
    /// </summary>
    public QuestDataHelper()
    {
        _sortedAverageLeagueClubStrength = new List<Tuple<int, Club, float>>();
        _sortedNatCupClubsByAverageStrength = new List<Tuple<int, Club, float>>();
        _sortedChampionsLeagueClubsByAverageStrength = new List<Tuple<int, Club, float>>();
        _sortedEuropeLeagueClubsByAverageStrength = new List<Tuple<int, Club, float>>();
    }
    

    /// <summary>
    /// Fills the ref list with one tuple per club, sorts by average descending and rewrites Item1
    /// as the position, so index 0 holds rank 0, the strongest club. Example: averages A 70, B 82,
    /// C 65 end as (0, B, 82), (1, A, 70), (2, C, 65).
    /// </summary>
    private void CalculateSortedAverageLeagueClubStrength(List<Club> allClubs, ref List<Tuple<int, Club, float>> sortedAverageClubStrength)
    {
        if (allClubs == null)
        {
            Debug.LogError("Error: Tried to get current league, but league is empty!");
            return;
        }

        if (sortedAverageClubStrength == null)
        {
            Debug.LogError("Error: Can't calculate sorted average league club strength! Sorted list reference is empty!");
            return;
        }

        // Clearing the passed list reuses the caller's cache instead of appending to the previous
        // result.
        sortedAverageClubStrength.Clear();
        
        foreach (var club in allClubs)
        {
            if (club != null)
            {
                var clubKickers = club.Kickers;
                
                var averageClubStrength = 0f;

                for (var i = 0; i < clubKickers.Count; i++)
                {
                    averageClubStrength += clubKickers[i].Strength;
                }

                // Plain mean: kickers of strength 60, 70 and 80 give 70. A club with no kickers
                // computes 0f / 0, which is NaN.
                averageClubStrength /= clubKickers.Count;

                // Only the current user's club is shifted by the chairman modifier, so a positive
                // modifier moves it up the descending order relative to the other clubs' raw
                // averages.
                if (club == GameManager.Instance.GetClubOfCurrentUser())
                {
                    averageClubStrength += GameDesignData.QuestConfigurations.GetChairmenModifierForSeasonalQuestDifficulty(club.Chairmen.ChairmenCharacter);
                }

                // Item1 is set to 0 here and overwritten by the position loop after sorting.
                sortedAverageClubStrength.Add(new Tuple<int, Club, float>(0, club, averageClubStrength));
            }
            else
            {
                Debug.LogError("Error: Tried to get club object from league list, but club does not exists!");
                return;
            }
        }

        // ToList builds a new list; assigning it through ref makes the caller's cache field point
        // at the sorted list, which would otherwise stay in insertion order.
        sortedAverageClubStrength = sortedAverageClubStrength.OrderByDescending(x => x.Item3).ToList();

        // Tuples are immutable, so each entry is replaced by a new tuple carrying its index as
        // rank.
        for (int i = 0; i < sortedAverageClubStrength.Count; i++)
        {
            sortedAverageClubStrength[i] = new Tuple<int, Club, float>(i, sortedAverageClubStrength[i].Item2, sortedAverageClubStrength[i].Item3);
        }
    }

    /// <summary>
    /// Same averaging as the league version but without the chairman modifier and sorted ascending,
    /// so rank 0 is the weakest club. Example: averages A 70, B 82, C 65 end as (0, C, 65), (1, A,
    /// 70), (2, B, 82).
    /// </summary>
    private void CalculateSortedAverageNatCupClubStrength(List<Club> allClubs, ref List<Tuple<int, Club, float>> sortedAverageClubStrength)
    {
        if (allClubs == null)
        {
            Debug.LogError("Error: Tried to get current league, but league is empty!");
            return;
        }

        if (sortedAverageClubStrength == null)
        {
            Debug.LogError("Error: Can't calculate sorted average league club strength! Sorted list reference is empty!");
            return;
        }

        sortedAverageClubStrength.Clear();

        for(int i = 0; i < allClubs.Count; i++)
        {
            var club = allClubs[i];

            if (club != null)
            {
                var clubKickers = club.Kickers;

                var averageClubStrength = 0f;

                for (var j = 0; j < clubKickers.Count; j++)
                {
                    averageClubStrength += clubKickers[j].Strength;
                }

                averageClubStrength /= clubKickers.Count;

                // Item1 first holds the club's position in the input list; the loop after sorting
                // replaces it with the ascending rank.
                sortedAverageClubStrength.Add(new Tuple<int, Club, float>(i, club, averageClubStrength));
            }
            else
            {
                Debug.LogError("Error: Tried to get club object from league list, but club does not exists!");
                return;
            }
        }

        // Ascending order is the reverse of the league helper, so the same rank number means
        // opposite strength in the two lists.
        sortedAverageClubStrength = sortedAverageClubStrength.OrderBy(x => x.Item3).ToList();

        for (int i = 0; i < sortedAverageClubStrength.Count; i++)
        {
            sortedAverageClubStrength[i] = new Tuple<int, Club, float>(i, sortedAverageClubStrength[i].Item2, sortedAverageClubStrength[i].Item3);
        }
    }

 

    /// <summary>
    /// Returns the cached league ranking, first recomputing it from league.GetRankedClubs() when
    /// updateCalculation is true. A null league returns null only when recomputing; otherwise the
    /// league argument is not read.
    /// </summary>
    public List<Tuple<int, Club, float>> GetSortedAverageLeagueClubStrength(LeaguesV2.ILeague league, bool updateCalculation = false)
    {
        if (updateCalculation)
        {
            if (league == null)
            {
                Debug.LogError("Can't calculate average league club strength for empty league!");
                return null;
            }

            CalculateSortedAverageLeagueClubStrength(league.GetRankedClubs(), ref _sortedAverageLeagueClubStrength);
        }

        return _sortedAverageLeagueClubStrength;
    }

    /// <summary>
    /// Unlike the league getter, a null cup during recomputation returns a new empty list that is
    /// not cached, leaving the previous ranking in place.
    /// </summary>
    public List<Tuple<int, Club, float>> GetSortedAverageNatCupClubStrength(NatCup natCup, bool updateCalculation = false)
    {
        if (updateCalculation)
        {
            if (natCup == null)
            {
                return new List<Tuple<int, Club, float>>();
            }

            CalculateSortedAverageNatCupClubStrength(natCup.GetRankedClubs(), ref _sortedNatCupClubsByAverageStrength);
        }

        return _sortedNatCupClubsByAverageStrength;
    }

    /// <summary>
    /// Ranks the clubs that are keys of clel.cLeague; their order there does not matter because the
    /// sort alone sets the ranks. A missing CLEL or champions league collection returns null and
    /// keeps the old cache.
    /// </summary>
    public List<Tuple<int, Club, float>> GetSortedAverageChampionsLeagueClubStrength(bool updateCalculation = false)
    {
        if (updateCalculation)
        {
            CLEL clel = GameManager.Instance.CLEL;

            if (clel == null)
            {
                Debug.LogError("Can't calculate average champions league club strength for empty clel object!");
                return null;
            }

            if (clel.cLeague == null)
            {
                Debug.LogError("Can't calculate average champions league club strength for empty champions league list!");
                return null;
            }

            // Reuses the league helper, so the user's club gets the chairman modifier here too.
            CalculateSortedAverageLeagueClubStrength(clel.cLeague.Keys.ToList(), ref _sortedChampionsLeagueClubsByAverageStrength);
        }

        return _sortedChampionsLeagueClubsByAverageStrength;
    }

    /// <summary>
    /// Mirror of the champions league getter, reading clel.eLeague instead.
    /// </summary>
    public List<Tuple<int, Club, float>> GetSortedAverageEuropeLeagueClubStrength(bool updateCalculation = false)
    {
        if (updateCalculation)
        {
            CLEL clel = GameManager.Instance.CLEL;

            if (clel == null)
            {
                Debug.LogError("Can't calculate average champions league club strength for empty clel object!");
                return null;
            }

            if (clel.eLeague == null)
            {
                Debug.LogError("Can't calculate average europe league club strength for empty europe league list!");
                return null;
            }

            CalculateSortedAverageLeagueClubStrength(clel.eLeague.Keys.ToList(), ref _sortedEuropeLeagueClubsByAverageStrength);
        }

        return _sortedEuropeLeagueClubsByAverageStrength;
    }


    /// <summary>
    /// Linear search by club ID that returns the stored rank (Item1) rather than the list index, or
    /// -1 when the user's club is absent. The list must not be null and each tuple needs a club.
    /// </summary>
    public static int GetUserClubAverageStrengthRanking(User user, List<Tuple<int, Club, float>> sortedAverageClubStrength)
    {
        int userClubStrengthRank = -1;

        Club userClub = user.currentClub;

        foreach (Tuple<int, Club, float> tuple in sortedAverageClubStrength)
        {
            if (userClub.ID == tuple.Item2.ID)
            {
                return tuple.Item1;
            }
        }

        return userClubStrengthRank;
    }

    /// <summary>
    /// Same ID search for any club; -1 means the club is not in the ranking.
    /// </summary>
    public static int GetClubAverageStrengthRanking(Club club, List<Tuple<int, Club, float>> sortedAverageClubStrength)
    {
        foreach (Tuple<int, Club, float> tuple in sortedAverageClubStrength)
        {
            if (club.ID == tuple.Item2.ID)
            {
                return tuple.Item1;
            }           
        }

        return -1;
    }

    /// <summary>
    /// Builds questCount rank limits spaced thresholdSteps apart, with the last limit fixed at the
    /// list size. Example: 18 clubs, questCount 3 and thresholdSteps 4 read the ranks at indices 4
    /// and 8, giving 4, 8, 18. Needs (questCount - 1) * thresholdSteps below the list count or the
    /// index throws; questCount 0 gives an empty array.
    /// </summary>
    public static int[] GetQuestRankingThresholds(User user, List<Tuple<int, Club, float>> sortedAverageClubStrength, int questCount, int thresholdSteps)
    {
        int[] thresholds = new int[questCount];

        for (int i = 0; i < thresholds.Length; i++)
        {
            if (i + 1 < thresholds.Length)
            {
                thresholds[i] = sortedAverageClubStrength[(i + 1) * thresholdSteps].Item1;
            }
            else
            {
                // Count is one past the last rank, so the final limit covers every club.
                thresholds[i] = sortedAverageClubStrength.Count;
            }
        }

        return thresholds;
    }

    /// <summary>
    /// The club counts as qualified when its ID appears among the keys of clel.cLeague; a missing
    /// CLEL or collection logs an error and returns false.
    /// </summary>
    public bool CheckChampionsLeagueQualification(Club userClub)
    {
        CLEL clel = GameManager.Instance.CLEL;

        if (clel == null)
        {
            Debug.LogError("Error: Can't check if user club: " + userClub.Name + " is qualified for champions league! CLEL is empty!");
            return false;
        }

        if (clel.cLeague == null)
        {
            Debug.LogError("Error: Can't check if user club: " + userClub.Name + " is qualified for champions league! Champions league list is empty!");
            return false;
        }

        foreach(Club club in clel.cLeague.Keys)
        {
            if (club.ID == userClub.ID)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Same ID check against the keys of clel.eLeague.
    /// </summary>
    public bool CheckEuropeLeagueQualification(Club userClub)
    {
        CLEL clel = GameManager.Instance.CLEL;

        if (clel == null)
        {
            Debug.LogError("Error: Can't check if user club: " + userClub.Name + " is qualified for europe league! CLEL is empty!");
            return false;
        }

        if (clel.eLeague == null)
        {
            Debug.LogError("Error: Can't check if user club: " + userClub.Name + " is qualified for europe league! Europe league list is empty!");
            return false;
        }

        foreach (Club club in clel.eLeague.Keys)
        {
            if (club.ID == userClub.ID)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Bubble sorts ascending, so the strongest cluster ends last. For values 3, 1, 2, 4 the result
    /// is 1, 2, 3, 4.
    /// </summary>
    public List<KeyValuePair<Kicker.Positions, float>> GetSortedClusterStrength(Club club)
    {
        List<KeyValuePair<Kicker.Positions, float>> sortedClusterStrength = new List<KeyValuePair<Kicker.Positions, float>>();

        // Cluster strengths come from the coach's selected line-up, not the whole squad.
        LineUp ls = club.Coach.PlayStyle.SelectedLineUp;

        float goaliestrength = 0;

        // With no keeper in the line-up the goalkeeper cluster stays at 0 and sorts first.
        if (ls.Goalkeeper.Key != null)
        {
            goaliestrength = ls.Goalkeeper.Key.Strength;
        }

        float defenseStrength = ClubHelper.CalculateClusterStrength(ls, Kicker.Positions.Defense, StrengthTypes.DefaultStrength);
        float midfieldStrength = ClubHelper.CalculateClusterStrength(ls, Kicker.Positions.Midfield, StrengthTypes.DefaultStrength);
        float forwardStrength = ClubHelper.CalculateClusterStrength(ls, Kicker.Positions.Forward, StrengthTypes.DefaultStrength);

        sortedClusterStrength.Add(new KeyValuePair<Kicker.Positions, float>(Kicker.Positions.Goalkeeper, goaliestrength));
        sortedClusterStrength.Add(new KeyValuePair<Kicker.Positions, float>(Kicker.Positions.Defense, defenseStrength));
        sortedClusterStrength.Add(new KeyValuePair<Kicker.Positions, float>(Kicker.Positions.Midfield, midfieldStrength));
        sortedClusterStrength.Add(new KeyValuePair<Kicker.Positions, float>(Kicker.Positions.Forward, forwardStrength));

        // Four entries need three passes; each pass moves the largest remaining value to the end
        // of the unsorted part.
        for (int pass = 0; pass < sortedClusterStrength.Count - 1; pass++)
        {
            for (int i = 0; i < sortedClusterStrength.Count - 1 - pass; i++)
            {
                // Strict > leaves ties in insertion order Goalkeeper, Defense, Midfield, Forward,
                // so defense and forward both at 70 keep defense first.
                if (sortedClusterStrength[i].Value > sortedClusterStrength[i + 1].Value)
                {
                    var larger = new KeyValuePair<Kicker.Positions, float>(sortedClusterStrength[i].Key, sortedClusterStrength[i].Value);
                    var smaller = new KeyValuePair<Kicker.Positions, float>(sortedClusterStrength[i + 1].Key, sortedClusterStrength[i + 1].Value);

                    sortedClusterStrength[i] = smaller;
                    sortedClusterStrength[i + 1] = larger;
                }
            }
        }

        return sortedClusterStrength;
    }
}
