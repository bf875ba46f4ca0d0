/*
 * Team-view state for tactics. EnterState spawns CWTacticsView under the owner's Anchor and starts
 * the TacticsGUIProcessor's nested sub-menu on StateIDs.TacticsSystemOfPlays, the ID that
 * ShowSystemOfPlays reports. ExitState first lets that nested screen push its play-style settings,
 * then destroys the tactics view.
 */
using StateMachines.GameMenuStates.TeamViewStates.TacticsStates;
using UnityEngine;

namespace StateMachines.GameMenuStates.TeamViewStates
{
    public class ShowTactics : State<TeamGUIProcessor>
    {
        private static ShowTactics _instance;

        private TeamGUIProcessor _Owner;

        private GameObject localGORef;

        public override StateIDs ID {
            get => StateIDs.Tactics;
            set => base.ID = value;
        }


        private ShowTactics()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }

        public static ShowTactics Instance {
            get {
                if (_instance == null)
                {
                    new ShowTactics();
                }

                return _instance;
            }
        }

        public override void EnterState(TeamGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.CWTacticsView, true, _Owner.GUIRef.Anchor);

            // Setting state machine
            SMUtils.Select<TacticsGUIProcessor>().Owner.GUIRef.NestedSubMenuControl.SetupSubNavigationWindow<TacticsGUIProcessor>(SMUtils.Select<TacticsGUIProcessor>());
            StateControl.DefaultState(SMUtils.Select<TacticsGUIProcessor>().Owner.GUIRef.NestedSubMenuControl, SMUtils.Select<TacticsGUIProcessor>(), StateIDs.TacticsSystemOfPlays);
        }

        public override void ExitState(TeamGUIProcessor _owner)
        {
            // The comparison is by reference against the shared singleton, so settings are applied
            // only when the system-of-plays tab is current. When the move editor or any other
            // sub-state is showing, nothing is applied.
            if (SMUtils.Select<TacticsGUIProcessor>().currentState == ShowSystemOfPlays.Instance)
            {
                (SMUtils.Select<TacticsGUIProcessor>().currentState as ShowSystemOfPlays).ApplyPlayStyleSettingsFromState();
            }
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
