/*
 * Transfer sub-state for the transfer search. Entering spawns CWTransferSearchView under the
 * owner's TransferAnchor and keeps the result in localGORef, and exiting hands that object to
 * DestroyGUI.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.TransferStates
{
    public class ShowTransferSearch : State<TransferGUIProcessor>
    {
        private static ShowTransferSearch _instance;

        private TransferGUIProcessor _Owner;

        private GameObject localGORef;

        public override StateIDs ID {
            get => StateIDs.TransferMarketSearch;
            set => base.ID = value;
        }


        private ShowTransferSearch()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }

        /// <summary>
        /// Returns the single shared instance, constructing it on first access; the constructor
        /// itself stores the reference.
        /// </summary>
        public static ShowTransferSearch Instance {
            get {
                if (_instance == null)
                {
                    new ShowTransferSearch();
                }

                return _instance;
            }
        }

        public override void EnterState(TransferGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.CWTransferSearchView, true, _Owner.GUIRef.TransferAnchor);
        }

        public override void ExitState(TransferGUIProcessor _owner)
        {
            // localGORef stays set after this call and is overwritten by the next EnterState.
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
