/*
 * Shows the leagues page of the statistics menu and starts its nested league navigation.
 * EnterState spawns GUIRef.CWLeaguesView under StatisticsAnchor. It then selects the
 * LeagueStatsGUIProcessor once, sets up its owner's NestedSubMenuControl for that processor and
 * passes StatsLeagueTable to StateControl.DefaultState. ExitState destroys only the spawned
 * leagues view.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.StatisticsStates
{
    public class ShowLeagues : State<StatisticsGUIProcessor>
    {
        private static ShowLeagues _instance;

        StatisticsGUIProcessor _Owner;

        GameObject localGORef;

        private ShowLeagues()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        public static ShowLeagues Instance
        {
            get
            {
                if (_instance == null)
                    new ShowLeagues();

                return _instance;
            }
        }

        public override StateIDs ID
        {
            get
            {
                return StateIDs.Leagues;
            }
            set
            {
                base.ID = value;
            }
        }

        public override void EnterState(StatisticsGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.CWLeaguesView, true, _Owner.GUIRef.StatisticsAnchor);

            // The nested navigation (match days, table, eternal table) is set up as in ShowRankings; the table comes first.
            var leagueStatsGUIProcessor = SMUtils.Select<LeagueStatsGUIProcessor>();
            leagueStatsGUIProcessor.Owner.GUIRef.NestedSubMenuControl.SetupSubNavigationWindow(leagueStatsGUIProcessor);
            // Reuses the one processor held in the local for both this call and the setup call, so
            // the default state is chosen on the control that was just set up for it.
            StateControl.DefaultState<LeagueStatsGUIProcessor>(leagueStatsGUIProcessor.Owner.GUIRef.NestedSubMenuControl, leagueStatsGUIProcessor, StateIDs.StatsLeagueTable);
        }

        public override void ExitState(StatisticsGUIProcessor _owner)
        {
            // Removes the leagues view stored in localGORef.
            GUIUtilities.DestroyGUI(localGORef);
        }
    }

}
