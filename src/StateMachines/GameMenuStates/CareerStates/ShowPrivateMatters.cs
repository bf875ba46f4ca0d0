/*
 * Shows the private matters page of the career menu as a lazily created singleton state.
 * EnterState spawns the owner's PrivateMatters prefab beneath CareerAnchor and keeps it in
 * localGORef, and ExitState destroys it.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.CareerStates
{
    public class ShowPrivateMatters : State<CareerGUIProcessor>
    {
        private static ShowPrivateMatters _instance;

        CareerGUIProcessor _Owner;

        GameObject localGORef;

        private ShowPrivateMatters()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        public static ShowPrivateMatters Instance
        {
            get
            {
                if (_instance == null)
                    new ShowPrivateMatters();

                return _instance;
            }
        }

        public override StateIDs ID
        {
            get
            {
                return StateIDs.PrivateMatters;
            }
            set
            {
                base.ID = value;
            }
        }

        public override void EnterState(CareerGUIProcessor _owner)
        {
            _Owner = _owner;
            // Uses CareerAnchor, the same parent as the other career pages, so each page takes
            // that spot while it is the active state.
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.PrivateMatters, true, _Owner.GUIRef.CareerAnchor);
        }

        public override void ExitState(CareerGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }

}
