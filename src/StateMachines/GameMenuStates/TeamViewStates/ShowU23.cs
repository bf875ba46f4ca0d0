/*
 * Team-view state for the U23 squad. It spawns U23View under the owner's Anchor, hands the
 * U23GUIProcessor to that processor's nested sub-menu control and makes StateIDs.U23Squad its
 * default sub-state. Exit destroys the spawned view.
 */
using StateMachines.GameMenuStates.TeamViewStates.YouthTeamStates;
using UnityEngine;

namespace StateMachines.GameMenuStates.TeamViewStates
{
    public class ShowU23 : State<TeamGUIProcessor>
    {
        private static ShowU23 _instance;

        private TeamGUIProcessor _Owner;

        private GameObject localGORef;

        public override StateIDs ID {
            // Always StateIDs.U23; whatever the setter passes to base.ID does not change what this
            // getter returns.
            get => StateIDs.U23;
            set => base.ID = value;
        }


        private ShowU23()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }

        public static ShowU23 Instance {
            get {
                if (_instance == null)
                {
                    new ShowU23();
                }

                return _instance;
            }
        }

        public override void EnterState(TeamGUIProcessor _owner)
        {
            _Owner = _owner;
            // The returned object is kept so ExitState can pass exactly this instance to
            // DestroyGUI.
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.U23View, true, _Owner.GUIRef.Anchor);
            
            // Setting state machine
            SMUtils.Select<U23GUIProcessor>().Owner.GUIRef.NestedSubMenuControl.SetupSubNavigationWindow<U23GUIProcessor>(SMUtils.Select<U23GUIProcessor>());
            StateControl.DefaultState(SMUtils.Select<U23GUIProcessor>().Owner.GUIRef.NestedSubMenuControl, SMUtils.Select<U23GUIProcessor>(), StateIDs.U23Squad);
        }

        public override void ExitState(TeamGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
