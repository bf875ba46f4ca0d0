/*
 * Records state for international records: entering spawns the International prefab under the
 * records anchor, and leaving destroys it.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.StatisticsStates.RecordsStates
{
    public class ShowRecordsInternational : State<RecordsGUIProcessor>
    {
        // Singleton
        private static ShowRecordsInternational _instance;
        RecordsGUIProcessor _Owner; // Reference to the StateMachine
        private GameObject localGORef;
        /// <summary>
        /// The getter always returns RecordsInternational; a value given to the setter goes to the
        /// base class and is not read back here.
        /// </summary>
        public override StateIDs ID
        {
            get
            {
                return StateIDs.RecordsInternational;
            }
            set
            {
                base.ID = value;
            }
        }

        /// <summary>
        /// Only the first instance registers itself; Instance creates it on first access.
        /// </summary>
        private ShowRecordsInternational()
        {
            if (_instance != null) return;
            _instance = this;
        }
        public static ShowRecordsInternational Instance
        {
            get
            {
                if (_instance == null)
                    new ShowRecordsInternational();

                return _instance;
            }
        }

        public override void EnterState(RecordsGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.International, true, _Owner.GUIRef.Anchor);
        }
        public override void ExitState(RecordsGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
