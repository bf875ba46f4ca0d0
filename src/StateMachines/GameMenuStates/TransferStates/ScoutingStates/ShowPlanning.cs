/*
 * Scouting sub-state for planning, and the default tab ShowNetworking selects with
 * StateIDs.ScoutPlan. It spawns CWPlanningView under the owner's ScoutingAnchor on entry and
 * destroys it on exit.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.TransferStates.ScoutingStates
{
    public class ShowPlanning : State<ScoutingGUIProcessor>
    {
        private static ShowPlanning _instance;

        private ScoutingGUIProcessor _Owner;

        private GameObject localGORef;

        public override StateIDs ID {
            get => StateIDs.ScoutPlan;
            set => base.ID = value;
        }


        private ShowPlanning()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }

        public static ShowPlanning Instance {
            get {
                if (_instance == null)
                {
                    new ShowPlanning();
                }

                return _instance;
            }
        }

        public override void EnterState(ScoutingGUIProcessor _owner)
        {
            _Owner = _owner;
            // The spawned object is kept so ExitState destroys exactly the view created here, not
            // anything else under ScoutingAnchor.
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.CWPlanningView, true, _Owner.GUIRef.ScoutingAnchor);
        }

        public override void ExitState(ScoutingGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
