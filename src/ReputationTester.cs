/*
 * Queries the reputation config for every league and table position when the scene starts, as a
 * check of the config. Start first sets up repConf by calling its Awake, then runs the league walk
 * for 18, 20 and 24 clubs in that order. Each walk calls GetReputationAt for positions 1 to the
 * club count in each of eight leagues, first to eighth, and logs a header before each league. The
 * returned values are not used here.
 */
using UnityEngine;

public class ReputationTester : MonoBehaviour
{

    /// <summary>
    /// Start calls Awake on this config and uses it without a null check, so it must be assigned
    /// before the scene starts.
    /// </summary>
    public ReputationGameStartConfig repConf;

    /// <summary>
    /// This monobehaviorfunction is called before the first Update() call
    /// </summary>
    // Use this for initialization
    void Start()
    {
        //Init config
        repConf.Awake();

        //### 18 Clubs ####
        IterateAllLeaguesWithClubCount(18);

        //### 20 Clubs ####
        IterateAllLeaguesWithClubCount(20);

        //### 24 Clubs ####
        IterateAllLeaguesWithClubCount(24);


    }

    /// <summary>
    /// clubCount is both the league size passed to the config and the loop bound. With 18,
    /// positions 1 to 18 are queried in each of the eight leagues, which makes 144 calls.
    /// </summary>
    private void IterateAllLeaguesWithClubCount(int clubCount)
    {

        //### 1. League ####
        Debug.Log("FIRST LEAGUE");
        for (int x = 1; x <= clubCount; x++)
        {
            // Positions are 1-based: x starts at 1 and includes clubCount, so the last position
            // queried equals the club count.
            repConf.GetReputationAt(RulesStore.LeagueID.FirstLeague, clubCount, x);
        }


        //### 2. League ####
        Debug.Log("SECOND LEAGUE");
        for (int x = 1; x <= clubCount; x++)
        {
            repConf.GetReputationAt(RulesStore.LeagueID.SecondLeague, clubCount, x);
        }

        //### 3. League ####
        Debug.Log("Third LEAGUE");
        for (int x = 1; x <= clubCount; x++)
        {
            repConf.GetReputationAt(RulesStore.LeagueID.ThirdLeague, clubCount, x);
        }

        //### 4. League ####
        Debug.Log("FOURTH LEAGUE");
        for (int x = 1; x <= clubCount; x++)
        {
            repConf.GetReputationAt(RulesStore.LeagueID.FourthLeague, clubCount, x);
        }

        //### 5. League ####
        Debug.Log("FIFTH LEAGUE");
        for (int x = 1; x <= clubCount; x++)
        {
            repConf.GetReputationAt(RulesStore.LeagueID.FifthLeague, clubCount, x);
        }

        //### 6. League ####
        Debug.Log("SIXTH LEAGUE");
        for (int x = 1; x <= clubCount; x++)
        {
            repConf.GetReputationAt(RulesStore.LeagueID.SixthLeague, clubCount, x);
        }

        //### 7. League ####
        Debug.Log("SEVENTH LEAGUE");
        for (int x = 1; x <= clubCount; x++)
        {
            repConf.GetReputationAt(RulesStore.LeagueID.SeventhLeague, clubCount, x);
        }

        //### 8. League ####
        Debug.Log("EIGHTH LEAGUE");
        for (int x = 1; x <= clubCount; x++)
        {
            repConf.GetReputationAt(RulesStore.LeagueID.EighthLeague, clubCount, x);
        }
    }

    /// <summary>
    /// This monobehaviorfunction is called once per frame
    /// </summary>
    // Update is called once per frame
    void Update()
    {

    }
}
