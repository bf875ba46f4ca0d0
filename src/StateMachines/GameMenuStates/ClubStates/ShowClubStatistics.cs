/*
 * Shows the club statistics page. The state is a single instance created on first read of
 * Instance, and its ID reads as ClubStatistics. EnterState spawns the owner's ClubStatistics
 * prefab under ClubAnchor and stores the result, and ExitState destroys that object.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.ClubStates
{
    public class ShowClubStatistics : State<ClubGUIProcessor>
    {
        private static ShowClubStatistics _instance;

        ClubGUIProcessor _Owner;

        GameObject localGORef;

        StateIDs _id;

        private ShowClubStatistics()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        public static ShowClubStatistics Instance
        {
            get
            {
                if (_instance == null)
                    new ShowClubStatistics();

                return _instance;
            }
        }

        public override StateIDs ID
        {
            get
            {
                return StateIDs.ClubStatistics;
            }
            set
            {
                _id = value;
            }
        }

        public override void EnterState(ClubGUIProcessor _owner)
        {
            _Owner = _owner;

            // ClubAnchor is shared with ShowReputation and ShowStaff, so these pages appear in the
            // same place in the club menu.
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.ClubStatistics, true, _Owner.GUIRef.ClubAnchor);
        }

        public override void ExitState(ClubGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
