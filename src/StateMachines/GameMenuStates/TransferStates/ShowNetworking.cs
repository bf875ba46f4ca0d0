/*
 * Transfer sub-state for networking that also starts the scouting sub-menu. Entering spawns
 * CWNetworkingView under the owner's TransferAnchor, registers the ScoutingGUIProcessor with its
 * nested sub-menu control and defaults it to StateIDs.ScoutPlan, the ID of ShowPlanning. Exiting
 * destroys only the networking view. ShowScouting, by contrast, spawns its view without setting up
 * any nested menu.
 */
using StateMachines.GameMenuStates.TransferStates.ScoutingStates;
using UnityEngine;

namespace StateMachines.GameMenuStates.TransferStates
{
    public class ShowNetworking : State<TransferGUIProcessor>
    {
        private static ShowNetworking _instance;

        private TransferGUIProcessor _Owner;

        private GameObject localGORef;

        public override StateIDs ID {
            get => StateIDs.Networking;
            set => base.ID = value;
        }


        private ShowNetworking()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }

        public static ShowNetworking Instance {
            get {
                if (_instance == null)
                {
                    new ShowNetworking();
                }

                return _instance;
            }
        }
        

        public override void EnterState(TransferGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.CWNetworkingView, true, _Owner.GUIRef.TransferAnchor);
            
            // Setting state machine
            SMUtils.Select<ScoutingGUIProcessor>().Owner.GUIRef.NestedSubMenuControl.SetupSubNavigationWindow<ScoutingGUIProcessor>(SMUtils.Select<ScoutingGUIProcessor>());
            // The control comes from the scouting processor's own GUIRef, reached through
            // SMUtils.Select, not from the transfer owner passed in.
            StateControl.DefaultState(SMUtils.Select<ScoutingGUIProcessor>().Owner.GUIRef.NestedSubMenuControl, SMUtils.Select<ScoutingGUIProcessor>(), StateIDs.ScoutPlan);
        }

        public override void ExitState(TransferGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
