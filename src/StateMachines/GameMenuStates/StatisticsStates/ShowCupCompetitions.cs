/*
 * Shows the cup competitions page of the statistics menu and starts its nested navigation.
 * EnterState spawns GUIRef.CWCupCompView under StatisticsAnchor. It then selects the
 * CupCompGUIProcessor once, sets up its owner's NestedSubMenuControl for that processor and passes
 * StatsNatCup to StateControl.DefaultState. ExitState destroys only the spawned cup view.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.StatisticsStates
{
    public class ShowCupCompetitions : State<StatisticsGUIProcessor>
    {
        private static ShowCupCompetitions _instance;

        StatisticsGUIProcessor _Owner;

        GameObject localGORef;

        private ShowCupCompetitions()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        public static ShowCupCompetitions Instance
        {
            get
            {
                if (_instance == null)
                    new ShowCupCompetitions();

                return _instance;
            }
        }

        public override StateIDs ID
        {
            get
            {
                return StateIDs.CupCompetitions;
            }
            set
            {
                base.ID = value;
            }
        }

        public override void EnterState(StatisticsGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.CWCupCompView, true, _Owner.GUIRef.StatisticsAnchor);

            // The nested cup navigation is set up as in ShowRankings; the national cup comes first.
            var cupCompGUIProcessor = SMUtils.Select<CupCompGUIProcessor>();
            cupCompGUIProcessor.Owner.GUIRef.NestedSubMenuControl.SetupSubNavigationWindow(cupCompGUIProcessor);
            // Gets the same processor object used in the setup call just above, because the Select
            // result is held in one local and reused for both calls.
            StateControl.DefaultState<CupCompGUIProcessor>(cupCompGUIProcessor.Owner.GUIRef.NestedSubMenuControl, cupCompGUIProcessor, StateIDs.StatsNatCup);
        }

        public override void ExitState(StatisticsGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }

}
