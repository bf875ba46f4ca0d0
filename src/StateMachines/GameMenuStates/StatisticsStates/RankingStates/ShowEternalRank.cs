/*
 * Rankings state for the eternal ranking: entering spawns CWEternalView under the rankings anchor,
 * and leaving destroys it.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.StatisticsStates.RankingStates
{
    public class ShowEternalRank : State<RankingsGUIProcessor>
    {
        // Singleton
        private static ShowEternalRank _instance;
        RankingsGUIProcessor _Owner; // Reference to the StateMachine
        private GameObject localGORef;
        /// <summary>
        /// The getter always returns StatsRankEternalTable; a value given to the setter goes to the
        /// base class only.
        /// </summary>
        public override StateIDs ID
        {
            get
            {
                return StateIDs.StatsRankEternalTable;
            }
            set
            {
                base.ID = value;
            }
        }

        /// <summary>
        /// Only the first instance registers itself; Instance creates it on first access.
        /// </summary>
        private ShowEternalRank()
        {
            if (_instance != null) return;
            _instance = this;
        }
        public static ShowEternalRank Instance
        {
            get
            {
                if (_instance == null)
                    new ShowEternalRank();

                return _instance;
            }
        }

        public override void EnterState(RankingsGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.CWEternalView, true, _Owner.GUIRef.RankingsAnchor);
        }
        public override void ExitState(RankingsGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
