/*
 * Shows the history page of the statistics menu. One lazily created instance serves every entry.
 * EnterState spawns GUIRef.CWHistoryView under StatisticsAnchor and keeps it in localGORef, and
 * ExitState destroys that object. Unlike the leagues and cups states, this state sets up no nested
 * navigation.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.StatisticsStates
{
    public class ShowHistory : State<StatisticsGUIProcessor>
    {
        private static ShowHistory _instance;

        StatisticsGUIProcessor _Owner;

        GameObject localGORef;

        private ShowHistory()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        public static ShowHistory Instance
        {
            get
            {
                if (_instance == null)
                    new ShowHistory();

                return _instance;
            }
        }

        public override StateIDs ID
        {
            get
            {
                return StateIDs.History;
            }
            set
            {
                base.ID = value;
            }
        }

        public override void EnterState(StatisticsGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.CWHistoryView, true, _Owner.GUIRef.StatisticsAnchor);
        }

        public override void ExitState(StatisticsGUIProcessor _owner)
        {
            // Destroys only the view stored by the most recent EnterState; the passed owner is not
            // read.
            GUIUtilities.DestroyGUI(localGORef);
        }
    }

}
