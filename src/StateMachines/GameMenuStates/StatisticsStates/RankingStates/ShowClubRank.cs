/*
 * Rankings state for clubs, which ShowRankings selects as the default: entering spawns CWClubsView
 * under the rankings anchor, and leaving destroys it.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.StatisticsStates.RankingStates
{
    public class ShowClubRank : State<RankingsGUIProcessor>
    {
        // Singleton
        private static ShowClubRank _instance;
        RankingsGUIProcessor _Owner; // Reference to the StateMachine
        private GameObject localGORef;
        /// <summary>
        /// The getter always returns StatsRankClubs, the ID ShowRankings passes to DefaultState.
        /// </summary>
        public override StateIDs ID
        {
            get
            {
                return StateIDs.StatsRankClubs;
            }
            set
            {
                base.ID = value;
            }
        }

        /// <summary>
        /// Only the first instance registers itself; Instance creates it on first access.
        /// </summary>
        private ShowClubRank()
        {
            if (_instance != null) return;
            _instance = this;
        }
        public static ShowClubRank Instance
        {
            get
            {
                if (_instance == null)
                    new ShowClubRank();

                return _instance;
            }
        }

        public override void EnterState(RankingsGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.CWClubsView, true, _Owner.GUIRef.RankingsAnchor);
        }
        public override void ExitState(RankingsGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
