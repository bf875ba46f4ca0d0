/*
 * Statistics state that opens the rankings section. It spawns CWRankingsView under the statistics
 * anchor, then sets up the nested sub-navigation of the rankings machine. It makes StatsRankClubs
 * the default state, so ShowClubRank is shown first.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.StatisticsStates
{
    public class ShowRankings : State<StatisticsGUIProcessor>
    {
        // Singleton
        private static ShowRankings _instance;
        StatisticsGUIProcessor _Owner; // Reference to the StateMachine
        private GameObject localGORef;
        /// <summary>
        /// The getter always returns Rankings; a value given to the setter goes to the base class
        /// only.
        /// </summary>
        public override StateIDs ID
        {
            get
            {
                return StateIDs.Rankings;
            }
            set
            {
                base.ID = value;
            }
        }

        private ShowRankings()
        {
            if (_instance != null) return;
            _instance = this;
        }
        public static ShowRankings Instance
        {
            get
            {
                if (_instance == null)
                    new ShowRankings();

                return _instance;
            }
        }

        public override void EnterState(StatisticsGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.CWRankingsView, true, _Owner.GUIRef.StatisticsAnchor);

            // The sub-navigation window is set up before DefaultState picks the first sub-state.
            var rankingsGUIProcessor = SMUtils.Select<RankingsGUIProcessor>();
            rankingsGUIProcessor.Owner.GUIRef.NestedSubMenuControl.SetupSubNavigationWindow(rankingsGUIProcessor);
            StateControl.DefaultState<RankingsGUIProcessor>(rankingsGUIProcessor.Owner.GUIRef.NestedSubMenuControl, SMUtils.Select<RankingsGUIProcessor>(), StateIDs.StatsRankClubs);
        }
        public override void ExitState(StatisticsGUIProcessor _owner)
        {
            // Only the rankings view is destroyed here; this method does not exit the nested
            // rankings state.
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
