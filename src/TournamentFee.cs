using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "new TournamentFeeConfig", menuName = "Anstoss/Tournament/FeeConfigFile")]
public class TournamentFee : ScriptableObject
{
    [SerializeField]
    [Header("Fees BaseValue Home")]
    int Home1;
    [SerializeField]
    int Home2;
    [SerializeField]
    int Home3;
    [SerializeField]
    int Home4;
    [SerializeField]
    int Home5;
    [SerializeField]
    int Home6;
    [SerializeField]
    int Home7;
    [SerializeField]
    int Home8;

    [SerializeField]
    [Header("Fees BaseValue Away")]
    int Away1;
    [SerializeField]
    int Away2;
    [SerializeField]
    int Away3;
    [SerializeField]
    int Away4;
    [SerializeField]
    int Away5;
    [SerializeField]
    int Away6;
    [SerializeField]
    int Away7;
    [SerializeField]
    int Away8;

    /// <summary>
    /// Perc2..Perc4 are whole percentages, turned into factors by GetPercentageFactor; 50 gives
    /// 0.5.
    /// </summary>
    [SerializeField]
    [Header("Away Fee Values if UserClub plays in top 4 Leagues")]

    [Header("Fee Percentage Top 4 Leagues")]
    int Perc2;//User Club is in 1,2,3,4th League; game is in 2nd League
    [SerializeField]
    int Perc3;//User Club is in 1,2,3,4th League; game is in 3rd League
    [SerializeField]
    int Perc4;//User Club is in 1,2,3,4th League; game is in 4th League

    /// <summary>
    /// Flat fees replace the percentage formula when the user club is in leagues one to four and
    /// the other club is in leagues five to eight.
    /// </summary>
    [SerializeField]
    [Header("Flat Fees UserLeague 1")]
    int User1Enemy5;//User Club is in 1st League; game is in 5th League
    [SerializeField]
    int User1Enemy6;
    [SerializeField]
    int User1Enemy7;
    [SerializeField]
    int User1Enemy8;

    [SerializeField]
    [Header("Flat Fees UserLeague 2")]
    int User2Enemy5;//User Club is in 2nd League; game is in 5th League
    [SerializeField]
    int User2Enemy6;
    [SerializeField]
    int User2Enemy7;
    [SerializeField]
    int User2Enemy8;

    [SerializeField]
    [Header("Flat Fees UserLeague 3")]
    int User3Enemy5;//User Club is in 3rd League; game is in 5th League
    [SerializeField]
    int User3Enemy6;
    [SerializeField]
    int User3Enemy7;
    [SerializeField]
    int User3Enemy8;

    [SerializeField]
    [Header("Flat Fees UserLeague 4")]
    int User4Enemy5;//User Club is in 4th League; game is in 5th League
    [SerializeField]
    int User4Enemy6;
    [SerializeField]
    int User4Enemy7;
    [SerializeField]
    int User4Enemy8;

    Dictionary<RulesStore.LeagueID, int[]> FeeTable;//Table for determining Fee for each Club. Takes baseFee * Impact based on Club League.

    Dictionary<RulesStore.LeagueID, int[]> FlatFeeTable;//Table for determining Fee for each Club, if user is in certain league

    /// <summary>
    /// Both tables must be filled before any fee lookup, or the indexers below throw. Add throws on
    /// a second call, because the dictionaries are created again first.
    /// </summary>
    public void Awake()
    {
        FeeTable = new Dictionary<RulesStore.LeagueID, int[]>();

        FeeTable.Add(RulesStore.LeagueID.FirstLeague, new int[] { Home1, Away1 });
        FeeTable.Add(RulesStore.LeagueID.SecondLeague, new int[] { Home2, Away2 });
        FeeTable.Add(RulesStore.LeagueID.ThirdLeague, new int[] { Home3, Away3 });
        FeeTable.Add(RulesStore.LeagueID.FourthLeague, new int[] { Home4, Away4 });
        FeeTable.Add(RulesStore.LeagueID.FifthLeague, new int[] { Home5, Away5 });
        FeeTable.Add(RulesStore.LeagueID.SixthLeague, new int[] { Home6, Away6 });
        FeeTable.Add(RulesStore.LeagueID.SeventhLeague, new int[] { Home7, Away7 });
        FeeTable.Add(RulesStore.LeagueID.EighthLeague, new int[] { Home8, Away8 });

        FlatFeeTable = new Dictionary<RulesStore.LeagueID, int[]>();

        // Only the first four leagues have flat fees; GetFlatFee with a lower user league has no
        // key to find.
        FlatFeeTable.Add(RulesStore.LeagueID.FirstLeague, new int[] { User1Enemy5, User1Enemy6, User1Enemy7, User1Enemy8 });
        FlatFeeTable.Add(RulesStore.LeagueID.SecondLeague, new int[] { User2Enemy5, User2Enemy6, User2Enemy7, User2Enemy8 });
        FlatFeeTable.Add(RulesStore.LeagueID.ThirdLeague, new int[] { User3Enemy5, User3Enemy6, User3Enemy7, User3Enemy8 });
        FlatFeeTable.Add(RulesStore.LeagueID.FourthLeague, new int[] { User4Enemy5, User4Enemy6, User4Enemy7, User4Enemy8 });
    }

    /// <summary>
    /// Builds one list per league of each club with its home fee. Two leagues with the same ID make
    /// Add throw.
    /// </summary>
    public Dictionary<RulesStore.LeagueID, List<KeyValuePair<Club, decimal>>> GetAllFeesForHome(LeaguesV2.ILeague[] leagues)
    {
        Dictionary<RulesStore.LeagueID, List<KeyValuePair<Club, decimal>>> finalfees = new Dictionary<RulesStore.LeagueID, List<KeyValuePair<Club, decimal>>>();

        foreach (var element in leagues)
        {
            finalfees.Add(element.GetLeagueID(), new List<KeyValuePair<Club, decimal>>());
            foreach (var club in element.Group)
            {
                finalfees[element.GetLeagueID()].Add(new KeyValuePair<Club, decimal>(club, GetFeeFor(club, true)));
            }
        }

        return finalfees;
    }

    /// <summary>
    /// Same as GetAllFeesForHome but with away fees, which depend on the user club.
    /// </summary>
    public Dictionary<RulesStore.LeagueID, List<KeyValuePair<Club, decimal>>> GetAllFeesForAway(LeaguesV2.ILeague[] leagues)
    {
        Dictionary<RulesStore.LeagueID, List<KeyValuePair<Club, decimal>>> finalfees = new Dictionary<RulesStore.LeagueID, List<KeyValuePair<Club, decimal>>>();

        foreach (var element in leagues)
        {
            finalfees.Add(element.GetLeagueID(), new List<KeyValuePair<Club, decimal>>());
            foreach (var club in element.Group)
            {
                finalfees[element.GetLeagueID()].Add(new KeyValuePair<Club, decimal>(club, GetFeeFor(club, false)));
            }
        }

        return finalfees;
    }

    /// <summary>
    /// Home: the other club's home base fee times its reputation. Away: the user's own away base
    /// fee and reputation, scaled by the other club's league while the user is in leagues one to
    /// four.
    /// </summary>
    public decimal GetFeeFor(Club club, bool HomeGame)//MoneyGainForHomeGame - This gives you the money you get if you host a club in your stadium
    {
        var currentleagueuser = GameManager.Instance.GetClubOfCurrentUser().CurrentLeague.GetLeagueID();
        var basefee = GetBaseFee(club, HomeGame);
        var repFactor = GetReputationFactor(club);//1 if club is outside league 1,2,3,4

        if (HomeGame)//MoneyGainForClub
    {
            return basefee * repFactor;
        }
        else
        {
            // From here on the user club's values replace the ones taken from the given club
            // above.
            basefee = GetBaseFee(GameManager.Instance.GetClubOfCurrentUser(), HomeGame);
            repFactor = GetReputationFactor(GameManager.Instance.GetClubOfCurrentUser());//1 if UserClub is outside league 1,2,3,4

            // Relies on the LeagueID order running from FirstLeague upward, so a lower value is a
            // higher league.
            if (currentleagueuser <= RulesStore.LeagueID.FourthLeague)
            {
                var percfactor = GetPercentageFactor(club);

                // A club below the fourth league selects the flat fee table.
                if (club.CurrentLeague.GetLeagueID() > RulesStore.LeagueID.FourthLeague)//flat fee
                {
                    return GetFlatFee(currentleagueuser, club);
                }
                else
                {
                    // Example: base 1000, reputation 2, Perc3 = 50 gives 1000 * 2 * 0.5 = 1000.
                    return basefee * repFactor * (decimal)percfactor;
                }
            }
            else
            {
                return basefee * repFactor;//what user will spent for away game
            }
        }

    }

    private decimal GetFlatFee(RulesStore.LeagueID userLeague, Club enemy)
    {
        var result = FlatFeeTable[userLeague];

        // Index 0 is FifthLeague, up to 3 for EighthLeague; any league above FifthLeague gives a
        // negative index and throws.
        return result[enemy.CurrentLeague.GetLeagueID() - RulesStore.LeagueID.FifthLeague];
    }

    private float GetPercentageFactor(Club club)
    {
        if (club.CurrentLeague.GetLeagueID() == RulesStore.LeagueID.FirstLeague)
        {
            return 1f;//100%
        }
        else if (club.CurrentLeague.GetLeagueID() == RulesStore.LeagueID.SecondLeague)
        {
            return (float)Perc2 * .01f;
        }
        else if (club.CurrentLeague.GetLeagueID() == RulesStore.LeagueID.ThirdLeague)
        {
            return (float)Perc3 * .01f;
        }
        else if (club.CurrentLeague.GetLeagueID() == RulesStore.LeagueID.FourthLeague)
        {
            return (float)Perc4 * .01f;
        }

        return 0f;
    }

    /// <summary>
    /// Reputation scales fees only in the top four leagues; elsewhere the factor is neutral.
    /// </summary>
    private decimal GetReputationFactor(Club club)
    {
        if (club.CurrentLeague.GetLeagueID() <= RulesStore.LeagueID.FourthLeague)
        {
            return club.CurrentTotalReputation;
        }

        return decimal.One;
    }

    private int GetBaseFee(Club theclub, bool home)
    {
        if (home)
        {
            return FeeTable[theclub.CurrentLeague.GetLeagueID()][0];
        }
        else
        {
            return FeeTable[theclub.CurrentLeague.GetLeagueID()][1];
        }
    }
}
