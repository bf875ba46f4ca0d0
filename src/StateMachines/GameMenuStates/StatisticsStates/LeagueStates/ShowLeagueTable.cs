/*
 * League statistics state for the current league table: it spawns CWLeagueTableView under the
 * league anchor, initialises it and destroys it on exit.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.StatisticsStates.LeagueStates
{
    public class ShowLeagueTable : State<LeagueStatsGUIProcessor>
    {
        private static ShowLeagueTable _instance;
        LeagueStatsGUIProcessor _Owner; // Reference to the StateMachine
        private GameObject localGORef;
        /// <summary>
        /// The getter always returns StatsLeagueTable; a value given to the setter goes to the base
        /// class only.
        /// </summary>
        public override StateIDs ID
        {
            get
            {
                return StateIDs.StatsLeagueTable;
            }
            set
            {
                base.ID = value;
            }
        }

        /// <summary>
        /// Registers only the first instance; Instance creates it lazily.
        /// </summary>
        private ShowLeagueTable()
        {
            if (_instance != null) return;
            _instance = this;
        }
        public static ShowLeagueTable Instance
        {
            get
            {
                if (_instance == null)
                    new ShowLeagueTable();

                return _instance;
            }
        }

        public override void EnterState(LeagueStatsGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.CWLeagueTableView, true, _Owner.GUIRef.LeagueAnchor);
            // Init runs right after spawning, so the prefab must carry a CWLeagueTableView or this
            // line throws.
            localGORef.GetComponent<CWLeagueTableView>().Init();
        }
        public override void ExitState(LeagueStatsGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
