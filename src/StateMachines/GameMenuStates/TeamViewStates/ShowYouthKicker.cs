/*
 * Team-view state for the youth team. Entering spawns CWJouthKickerView under the owner's Anchor,
 * registers the YouthTeamGUIProcessor on its nested sub-menu control and opens
 * StateIDs.YouthAcademy, the ID of ShowYouthAcademy, first. Its sub-states spawn under the youth
 * processor's TeamAnchor instead of this Anchor.
 */
using StateMachines.GameMenuStates.TeamViewStates.YouthTeamStates;
using UnityEngine;

namespace StateMachines.GameMenuStates.TeamViewStates
{
    public class ShowYouthKicker : State<TeamGUIProcessor>
    {
        private static ShowYouthKicker _instance;

        private TeamGUIProcessor _Owner;

        private GameObject localGORef;

        public override StateIDs ID {
            get => StateIDs.YouthKickers;
            set => base.ID = value;
        }


        private ShowYouthKicker()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }

        /// <summary>
        /// Returns the single lazily created instance. Repeated calls hand back the same object, so
        /// the fields above are shared across every entry into this state.
        /// </summary>
        public static ShowYouthKicker Instance {
            get {
                if (_instance == null)
                {
                    new ShowYouthKicker();
                }

                return _instance;
            }
        }

        public override void EnterState(TeamGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.CWJouthKickerView, true, _Owner.GUIRef.Anchor);
            
            // Setting state machine
            SMUtils.Select<YouthTeamGUIProcessor>().Owner.GUIRef.NestedSubMenuControl.SetupSubNavigationWindow<YouthTeamGUIProcessor>(SMUtils.Select<YouthTeamGUIProcessor>());
            StateControl.DefaultState(SMUtils.Select<YouthTeamGUIProcessor>().Owner.GUIRef.NestedSubMenuControl, SMUtils.Select<YouthTeamGUIProcessor>(), StateIDs.YouthAcademy);
        }

        public override void ExitState(TeamGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
