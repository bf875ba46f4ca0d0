/*
 * Team-view state for the line-up screen. EnterState spawns the owner's LineUpView under its
 * Anchor, registers the LineUpGUIProcessor with that processor's own nested sub-menu control and
 * sets StateIDs.LineUpSquad as its default. ExitState resets the line-up load manager before it
 * destroys the spawned view.
 */
using StateMachines.GameMenuStates.TeamViewStates.TacticsStates;
using UnityEngine;

namespace StateMachines.GameMenuStates.TeamViewStates
{
    public class ShowLineUp : State<TeamGUIProcessor>
    {
        private static ShowLineUp _instance;

        private TeamGUIProcessor _Owner;

        private GameObject localGORef;

        public override StateIDs ID {
            get => StateIDs.Lineup;
            set => base.ID = value;
        }


        /// <summary>
        /// Only reached from Instance; if _instance is already set, the new object is not stored.
        /// </summary>
        private ShowLineUp()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }

        /// <summary>
        /// The first call finds _instance null and runs the private constructor, which stores
        /// itself. Later calls return that same object.
        /// </summary>
        public static ShowLineUp Instance {
            get {
                if (_instance == null)
                {
                    new ShowLineUp();
                }

                return _instance;
            }
        }

        public override void EnterState(TeamGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.LineUpView, true, _Owner.GUIRef.Anchor);

            // Setting state machine
            SMUtils.Select<LineUpGUIProcessor>().Owner.GUIRef.NestedSubMenuControl.SetupSubNavigationWindow<LineUpGUIProcessor>(SMUtils.Select<LineUpGUIProcessor>());
            StateControl.DefaultState(SMUtils.Select<LineUpGUIProcessor>().Owner.GUIRef.NestedSubMenuControl, SMUtils.Select<LineUpGUIProcessor>(), StateIDs.LineUpSquad);
        }

        public override void ExitState(TeamGUIProcessor _owner)
        {
            SMUtils.Select<LineUpGUIProcessor>().Owner.loadLineUpManager.Reset();
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
