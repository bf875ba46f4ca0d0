/*
 * Top-level game-menu state that opens the transfer menu. On entry it spawns the transfer menu
 * prefab taken from the TransferGUIProcessor selected through SMUtils. It then wires that
 * processor into the owner's sub-menu control and starts it on StateIDs.Squad, the ID that
 * ShowSquad reports. On exit it destroys the spawned object. One shared instance is created lazily
 * through Instance.
 */
using StateMachines.GameMenuStates.TransferStates;
using UnityEngine;

namespace StateMachines.GameMenuStates
{
    public class ShowTransfer : State<GameGUIProcessor>
    {
        private static ShowTransfer _instance;

        private GameGUIProcessor _Owner;

        private GameObject localGORef;
        /// <summary>
        /// Starts at 0, which equals SubstateMenu.None, until something assigns
        /// ScoutingSubMenuState.
        /// </summary>
        private int scoutingSubMenuState;

        public override StateIDs ID {
            // Always returns StateIDs.Transfer; the setter writes base.ID, which this getter does
            // not read.
            get => StateIDs.Transfer;
            set => base.ID = value;
        }

        public int ScoutingSubMenuState {
            get => scoutingSubMenuState;
            set => scoutingSubMenuState = value;
        }

        /// <summary>
        /// Values of ScoutingSubMenuState; None leaves the scouting tab on its first sub-menu.
        /// </summary>
        public static class SubstateMenu
        {
            public const int None = 0;
        }


        private ShowTransfer()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }

        public static ShowTransfer Instance {
            get {
                if (_instance == null)
                {
                    new ShowTransfer();
                }

                return _instance;
            }
        }

        public override void EnterState(GameGUIProcessor _owner)
        {
            _Owner = _owner;

            localGORef = GUIUtilities.SpawnGUI(SMUtils.Select<TransferGUIProcessor>().Owner.TransferMenuPrefab, true, null, null);
            
            // Setting state machine
            _Owner.GUIRef.SubMenuControl.SetupSubNavigationWindow(SMUtils.Select<TransferGUIProcessor>());
            StateControl.DefaultState(_Owner.GUIRef.SubMenuControl, SMUtils.Select<TransferGUIProcessor>(), StateIDs.Squad);
        }

        public override void ExitState(GameGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
