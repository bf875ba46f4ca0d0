/*
 * Transfer sub-state for the squad overview, and the tab ShowTransfer opens with StateIDs.Squad.
 * EnterState spawns CWSquadView under the owner's TransferAnchor, registers the SquadGUIProcessor
 * with its nested sub-menu control and makes StateIDs.SquadMarketWorth, the ID of ShowMarketWorth,
 * its default. Its sub-states spawn under SquadAnchor. ExitState destroys the squad view.
 */
using StateMachines.GameMenuStates.TransferStates.SquadStates;
using UnityEngine;

namespace StateMachines.GameMenuStates.TransferStates
{
    public class ShowSquad : State<TransferGUIProcessor>
    {
        private static ShowSquad _instance;

        private TransferGUIProcessor _Owner;

        private GameObject localGORef;

        public override StateIDs ID {
            get => StateIDs.Squad;
            set => base.ID = value;
        }


        private ShowSquad()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }

        /// <summary>
        /// Lazily creates the shared instance. Every entry reuses it, so localGORef is replaced on
        /// each EnterState.
        /// </summary>
        public static ShowSquad Instance {
            get {
                if (_instance == null)
                {
                    new ShowSquad();
                }

                return _instance;
            }
        }

        public override void EnterState(TransferGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.CWSquadView, true, _Owner.GUIRef.TransferAnchor);
            
            // Setting state machine
            SMUtils.Select<SquadGUIProcessor>().Owner.GUIRef.NestedSubMenuControl.SetupSubNavigationWindow<SquadGUIProcessor>(SMUtils.Select<SquadGUIProcessor>());
            StateControl.DefaultState(SMUtils.Select<SquadGUIProcessor>().Owner.GUIRef.NestedSubMenuControl, SMUtils.Select<SquadGUIProcessor>(), StateIDs.SquadMarketWorth);
        }

        public override void ExitState(TransferGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
        
        
    }
}
