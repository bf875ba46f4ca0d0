/*
 * History state for national history: entering spawns the National prefab under the history
 * anchor, and leaving destroys it.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.StatisticsStates.HistoryStates
{
    public class ShowHistoryNational : State<HistoryGUIProcessor>
    {
        // Singleton
        private static ShowHistoryNational _instance;
        HistoryGUIProcessor _Owner; // Reference to the StateMachine
        private GameObject localGORef;
        /// <summary>
        /// The getter always returns HistoryNational; a value given to the setter goes to the base
        /// class and is not read back here.
        /// </summary>
        public override StateIDs ID
        {
            get
            {
                return StateIDs.HistoryNational;
            }
            set
            {
                base.ID = value;
            }
        }

        /// <summary>
        /// Only the first instance registers itself; Instance creates it on first access.
        /// </summary>
        private ShowHistoryNational()
        {
            if (_instance != null) return;
            _instance = this;
        }
        public static ShowHistoryNational Instance
        {
            get
            {
                if (_instance == null)
                    new ShowHistoryNational();

                return _instance;
            }
        }

        public override void EnterState(HistoryGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.National, true, _Owner.GUIRef.Anchor);
        }
        public override void ExitState(HistoryGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
