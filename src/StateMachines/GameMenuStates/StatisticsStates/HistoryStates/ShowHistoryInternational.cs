/*
 * History state for international history: entering spawns the International prefab under the
 * history anchor, and leaving destroys it.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.StatisticsStates.HistoryStates
{
    public class ShowHistoryInternational : State<HistoryGUIProcessor>
    {
        // Singleton
        private static ShowHistoryInternational _instance;
        HistoryGUIProcessor _Owner; // Reference to the StateMachine
        private GameObject localGORef;
        /// <summary>
        /// The getter always returns HistoryInternational; a value given to the setter goes to the
        /// base class and is not read back here.
        /// </summary>
        public override StateIDs ID
        {
            get
            {
                return StateIDs.HistoryInternational;
            }
            set
            {
                base.ID = value;
            }
        }

        /// <summary>
        /// Only the first instance registers itself; Instance creates it on first access.
        /// </summary>
        private ShowHistoryInternational()
        {
            if (_instance != null) return;
            _instance = this;
        }
        public static ShowHistoryInternational Instance
        {
            get
            {
                if (_instance == null)
                    new ShowHistoryInternational();

                return _instance;
            }
        }

        public override void EnterState(HistoryGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.International, true, _Owner.GUIRef.Anchor);
        }
        public override void ExitState(HistoryGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
