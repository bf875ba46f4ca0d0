/*
 * Statistics state that opens the records section. It spawns CWRecordsView under the statistics
 * anchor and hands control to the nested records machine, which starts on national records.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.StatisticsStates
{
    public class ShowRecords : State<StatisticsGUIProcessor>
    {
        // Singleton
        private static ShowRecords _instance;
        StatisticsGUIProcessor _Owner; // Reference to the StateMachine
        private GameObject localGORef;
        /// <summary>
        /// The getter always returns Records; a value given to the setter goes to the base class
        /// only.
        /// </summary>
        public override StateIDs ID
        {
            get
            {
                return StateIDs.Records;
            }
            set
            {
                base.ID = value;
            }
        }

        /// <summary>
        /// Only the first instance registers itself; Instance creates it on first access.
        /// </summary>
        private ShowRecords()
        {
            if (_instance != null) return;
            _instance = this;
        }
        public static ShowRecords Instance
        {
            get
            {
                if (_instance == null)
                    new ShowRecords();

                return _instance;
            }
        }

        public override void EnterState(StatisticsGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.CWRecordsView, true, _Owner.GUIRef.StatisticsAnchor);

            // The nested records navigation is set up as in ShowRankings; the national records come first.
            var recordsGUIProcessor = SMUtils.Select<RecordsGUIProcessor>();
            recordsGUIProcessor.Owner.GUIRef.NestedSubMenuControl.SetupSubNavigationWindow(recordsGUIProcessor);
            StateControl.DefaultState<RecordsGUIProcessor>(recordsGUIProcessor.Owner.GUIRef.NestedSubMenuControl, recordsGUIProcessor, StateIDs.RecordsNational);
        }
        public override void ExitState(StatisticsGUIProcessor _owner)
        {
            // Only the records view is destroyed here; this method does not exit the nested
            // records state.
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
