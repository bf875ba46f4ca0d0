/*
 * League statistics state for the eternal table: it spawns CWEternalTableView under the league
 * anchor, initialises its CWAStatistics component and destroys the view on exit.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.StatisticsStates.LeagueStates
{
    public class ShowEternalTable : State<LeagueStatsGUIProcessor>
    {
        private static ShowEternalTable _instance;
        LeagueStatsGUIProcessor _Owner; // Reference to the StateMachine
        private GameObject localGORef;
        /// <summary>
        /// The getter always returns StatsEternalTable; a value given to the setter goes to the
        /// base class only.
        /// </summary>
        public override StateIDs ID
        {
            get
            {
                return StateIDs.StatsEternalTable;
            }
            set
            {
                base.ID = value;
            }
        }

        /// <summary>
        /// Registers only the first instance; Instance creates it lazily.
        /// </summary>
        private ShowEternalTable()
        {
            if (_instance != null) return;
            _instance = this;
        }
        public static ShowEternalTable Instance
        {
            get
            {
                if (_instance == null)
                    new ShowEternalTable();

                return _instance;
            }
        }

        public override void EnterState(LeagueStatsGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.CWEternalTableView, true, _Owner.GUIRef.LeagueAnchor);
            CWAStatistics cwaStatistics = localGORef.GetComponent<CWAStatistics>();
            // Init is reached through the null-conditional operator on the GetComponent result,
            // unlike ShowLeagueTable, which calls Init directly.
            cwaStatistics?.Init();
        }
        public override void ExitState(LeagueStatsGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
