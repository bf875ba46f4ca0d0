/*
 * Shows the club staff view for the club processor, and its ID reads as Coworkers. Instance
 * creates the state once and then reuses it. EnterState spawns GUIRef.CWStaffView under ClubAnchor
 * and keeps it in localGORef, and ExitState destroys that object.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.ClubStates
{
    public class ShowStaff : State<ClubGUIProcessor>
    {
        private static ShowStaff _instance;

        ClubGUIProcessor _Owner;

        GameObject localGORef;

        private ShowStaff()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        public static ShowStaff Instance
        {
            get
            {
                if (_instance == null)
                    new ShowStaff();

                return _instance;
            }
        }

        public override StateIDs ID
        {
            get
            {
                return StateIDs.Coworkers;
            }
            set
            {
                base.ID = value;
            }
        }

        public override void EnterState(ClubGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.CWStaffView, true, _Owner.GUIRef.ClubAnchor);
        }

        public override void ExitState(ClubGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }

}
