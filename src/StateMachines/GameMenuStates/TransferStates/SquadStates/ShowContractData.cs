/*
 * Squad sub-state for contract data. EnterState stores the owner and spawns CWContractDataView
 * under its SquadAnchor, and ExitState destroys the spawned view.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.TransferStates.SquadStates
{
    public class ShowContractData : State<SquadGUIProcessor>
    {
        private static ShowContractData _instance;

        private SquadGUIProcessor _Owner;
        private GameObject localGORef;

        public override StateIDs ID {
            get => StateIDs.SquadContractData;
            set => base.ID = value;
        }


        private ShowContractData()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }

        /// <summary>
        /// Lazy singleton: the first access runs the private constructor, which saves itself in
        /// _instance, and each later access returns that object.
        /// </summary>
        public static ShowContractData Instance {
            get {
                if (_instance == null)
                {
                    new ShowContractData();
                }

                return _instance;
            }
        }

        public override void EnterState(SquadGUIProcessor _owner)
        {
            _Owner = _owner;

            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.CWContractDataView, true, _Owner.GUIRef.SquadAnchor);
        }

        public override void ExitState(SquadGUIProcessor _owner)
        {
            // Ignores the _owner argument and destroys the object from the latest EnterState.
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
