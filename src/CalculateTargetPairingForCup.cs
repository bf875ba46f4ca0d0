/*
 * Builds the match rows for one round of the AM or national cup. It asks the cup schedule for all
 * pairings, then adds one row per pairing in the chosen round: a filled row with the latest match
 * statistics, or a blank row. Rows are created through an ICreateTableMatch component on the same
 * GameObject. The round and cup type are kept in serialized fields, and a flag stops the rows from
 * being built twice unless a recalculation is asked for.
 */
using System.Collections.Generic;
using UnityEngine;
using LeaguesV2;
using StateMachines;
using static CalculateTargetClubsForCup;
using GameMenuStates = StateMachines.GameMenuStates;

public class CalculateTargetPairingForCup : MonoBehaviour
{

    #region members

    [SerializeField] int _matchRound;

    [SerializeField] bool _calculated;

    [SerializeField] CalculateTargetClubsForCup.ECupType _type;

    /// <summary>
    /// read matchdata from remembered matchround. 
    /// </summary>
    private void OnEnable()
    {
        // Skipped while the game GUI machine is in the ShowMatchView state; in any other state the
        // remembered round and cup type are passed back in.
        if(SMUtils.Select<GameGUIProcessor>().currentState != GameMenuStates.ShowMatchView.Instance)
        {
            InitCupResults(_matchRound,_type);
        }

        
    }
    #endregion

    #region functions

    /// <summary>
    /// The round and type are stored before the guard, so even a call that builds nothing changes
    /// what a later OnEnable uses.
    /// </summary>
    public void InitCupResults(int matchRound, CalculateTargetClubsForCup.ECupType type, bool recalculate = false)
    {
        //cache for new viewing
        _matchRound = matchRound;
        _type = type;

        // Without recalculate, any call after the first returns here and creates no rows.
        if (_calculated && !recalculate)
        {
            return;
        }

        _calculated = true;
        //get matchdata and matchups
        Dictionary<int, List<IMatch>> pairings = null;
        Club userClub = GameManager.Instance.GetClubOfCurrentUser();

        //choose Pairings
        switch (_type)
        {
            case ECupType.AM:
                    pairings = GameManager.Instance.CompetitionMgr.theAMCup.Schedule.GetAllPairings();
                    break;
            case ECupType.Nat:
                    pairings = GameManager.Instance.CompetitionMgr.TheNatCup.Schedule.GetAllPairings(); 
                    break;
            // Cl and EU leave pairings null, so no rows are built for them.
            case ECupType.Cl:
                break;
            case ECupType.EU:
                break;
            default:
                break;
        }

        //at least one game has to be played in the matchround for the am cup to create games

        if (pairings != null && pairings.ContainsKey(_matchRound))
        {
            //collect data from matches
            for (int i = 0; i < pairings[_matchRound].Count; i++)
            {
                Club homeClub = pairings[_matchRound][i].HomeClub;
                Club awayClub = pairings[_matchRound][i].AwayClub;

                // Looked up on each pass; without an ICreateTableMatch component the loop creates
                // nothing.
                ICreateTableMatch createTables = GetComponent<ICreateTableMatch>();
                if (createTables != null)
                {
                    if (_type == ECupType.AM)
                    {
                        // A pairing with a missing club gets a blank row. For example, a round of
                        // four pairings where one away club is null yields three filled rows and
                        // one blank row, in schedule order.
                        if (homeClub != null && awayClub != null)
                        {
                            // Statistics are looked up by round and the home/away pair; the table
                            // builder shows dashes when this returns null.
                            var data = GameManager.Instance.CompetitionMgr.theAMCup.LatestStatistics.GetMatchStatsOfPairing(_matchRound, new KeyValuePair<Club, Club>(pairings[_matchRound][i].HomeClub, pairings[_matchRound][i].AwayClub));
                            createTables.CreateTables(new KeyValuePair<Club, Club>(pairings[_matchRound][i].HomeClub, pairings[_matchRound][i].AwayClub), userClub, data);
                        }
                        else
                        {
                            createTables.CreateBlanko();
                        }
                    }

                    if (_type == ECupType.Nat)
                    {
                        if (homeClub != null && awayClub != null)
                        {
                            var data = GameManager.Instance.CompetitionMgr.TheNatCup.LatestStatistics.GetMatchStatsOfPairing(_matchRound, new KeyValuePair<Club, Club>(pairings[_matchRound][i].HomeClub, pairings[_matchRound][i].AwayClub));
                            createTables.CreateTables(new KeyValuePair<Club, Club>(pairings[_matchRound][i].HomeClub, pairings[_matchRound][i].AwayClub), userClub, data);
                        }
                        else
                        {
                            createTables.CreateBlanko();
                        }
                    }
                }
            }
        }
    }
    #endregion
}
