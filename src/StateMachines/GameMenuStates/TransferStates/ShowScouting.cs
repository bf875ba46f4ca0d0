/*
 * Transfer sub-state for the scouting view. Entering spawns CWScoutingView under the owner's
 * TransferAnchor and keeps it, and exiting destroys it.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.TransferStates
{
    public class ShowScouting : State<TransferGUIProcessor>
    {
        private static ShowScouting _instance;

        private TransferGUIProcessor _Owner;

        private GameObject localGORef;

        public override StateIDs ID {
            // Always StateIDs.Scouting, which differs from the ScoutPlan and ScoutResult values
            // used by the scouting sub-states.
            get => StateIDs.Scouting;
            set => base.ID = value;
        }


        private ShowScouting()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }

        public static ShowScouting Instance {
            get {
                if (_instance == null)
                {
                    new ShowScouting();
                }

                return _instance;
            }
        }

        public override void EnterState(TransferGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.CWScoutingView, true, _Owner.GUIRef.TransferAnchor);
        }

        public override void ExitState(TransferGUIProcessor _owner)
        {
            // Passes the object stored in EnterState; the _owner argument plays no part in
            // cleanup.
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
