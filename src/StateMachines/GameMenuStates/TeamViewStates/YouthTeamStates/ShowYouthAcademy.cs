/*
 * Youth-team sub-state for the academy, and the default tab ShowYouthKicker opens. Entering spawns
 * CWAcademyView under the owner's TeamAnchor and keeps it in localGORef, and exiting destroys that
 * object. There is no InitializeGUI step; spawning happens directly in EnterState.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.TeamViewStates.YouthTeamStates
{
    public class ShowYouthAcademy : State<YouthTeamGUIProcessor>
    {
        private static ShowYouthAcademy _instance;

        private YouthTeamGUIProcessor _Owner;

        private GameObject localGORef;

        public override StateIDs ID {
            // This matches the StateIDs value ShowYouthKicker passes to StateControl.DefaultState,
            // while the setter's write to base.ID does not change it.
            get => StateIDs.YouthAcademy;
            set => base.ID = value;
        }


        private ShowYouthAcademy()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }

        public static ShowYouthAcademy Instance {
            get {
                if (_instance == null)
                {
                    new ShowYouthAcademy();
                }

                return _instance;
            }
        }

        public override void EnterState(YouthTeamGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.CWAcademyView, true, _Owner.GUIRef.TeamAnchor);
        }

        public override void ExitState(YouthTeamGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
