/*
 * Rankings state for the five-year ranking: entering spawns CWFiveYearsView under the rankings
 * anchor, and leaving destroys it.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.StatisticsStates.RankingStates
{
    public class ShowFiveYearRank : State<RankingsGUIProcessor>
    {
        // Singleton
        private static ShowFiveYearRank _instance;
        RankingsGUIProcessor _Owner; // Reference to the StateMachine
        private GameObject localGORef;
        /// <summary>
        /// The getter always returns StatsRankFiveYear; a value given to the setter goes to the
        /// base class only.
        /// </summary>
        public override StateIDs ID
        {
            get
            {
                return StateIDs.StatsRankFiveYear;
            }
            set
            {
                base.ID = value;
            }
        }

        /// <summary>
        /// Only the first instance registers itself; Instance creates it on first access.
        /// </summary>
        private ShowFiveYearRank()
        {
            if (_instance != null) return;
            _instance = this;
        }
        public static ShowFiveYearRank Instance
        {
            get
            {
                if (_instance == null)
                    new ShowFiveYearRank();

                return _instance;
            }
        }

        public override void EnterState(RankingsGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.CWFiveYearsView, true, _Owner.GUIRef.RankingsAnchor);
        }
        public override void ExitState(RankingsGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
