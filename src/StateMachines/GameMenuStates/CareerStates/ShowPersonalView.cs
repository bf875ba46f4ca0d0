/*
 * Shows the personal view of the career menu. The state is a single lazily created instance.
 * EnterState spawns GUIRef.PersonalView under GUIRef.CareerAnchor and keeps it in localGORef, and
 * ExitState destroys that object.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.CareerStates
{
    public class ShowPersonalView : State<CareerGUIProcessor>
    {
        private static ShowPersonalView _instance;

        CareerGUIProcessor _Owner;

        GameObject localGORef;

        private ShowPersonalView()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        public static ShowPersonalView Instance
        {
            get
            {
                if (_instance == null)
                    new ShowPersonalView();

                return _instance;
            }
        }

        public override StateIDs ID
        {
            get
            {
                return StateIDs.PersonalView;
            }
            set
            {
                base.ID = value;
            }
        }

        public override void EnterState(CareerGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.PersonalView, true, _Owner.GUIRef.CareerAnchor);
        }

        /// <summary>
        /// Destroys the object from the latest EnterState. A second EnterState with no exit between
        /// them replaces localGORef, so only the newer object is destroyed here.
        /// </summary>
        public override void ExitState(CareerGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }

}
