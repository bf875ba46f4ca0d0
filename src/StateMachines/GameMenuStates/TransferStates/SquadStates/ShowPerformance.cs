/*
 * Squad sub-state for performance. Entering spawns CWPerformanceView under the owner's SquadAnchor
 * and keeps the result, and exiting destroys it.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.TransferStates.SquadStates
{
    public class ShowPerformance : State<SquadGUIProcessor>
    {
        private static ShowPerformance _instance;

        private SquadGUIProcessor _Owner;
        private GameObject localGORef;

        public override StateIDs ID {
            get => StateIDs.SquadPerformance;
            set => base.ID = value;
        }


        private ShowPerformance()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }

        /// <summary>
        /// Returns the single instance, creating it on the first call. Because the instance is
        /// shared, localGORef reflects only the latest entry.
        /// </summary>
        public static ShowPerformance Instance {
            get {
                if (_instance == null)
                {
                    new ShowPerformance();
                }

                return _instance;
            }
        }

        public override void EnterState(SquadGUIProcessor _owner)
        {
            _Owner = _owner;

            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.CWPerformanceView, true, _Owner.GUIRef.SquadAnchor);
        }

        public override void ExitState(SquadGUIProcessor _owner)
        {
            // The field is not cleared, so it keeps referring to the destroyed object until the
            // next EnterState.
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
