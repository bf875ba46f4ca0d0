/*
 * Shows the club reputation page. The state is one lazily created instance whose ID reads as
 * Reputation. EnterState spawns GUIRef.CWReputationView under ClubAnchor and stores it, and
 * ExitState destroys the stored object.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.ClubStates
{
    public class ShowReputation : State<ClubGUIProcessor>
    {
        private static ShowReputation _instance;

        ClubGUIProcessor _Owner;

        GameObject localGORef;

        private StateIDs _id;

        private ShowReputation()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        public static ShowReputation Instance
        {
            get
            {
                if (_instance == null)
                    new ShowReputation();

                return _instance;
            }
        }

        public override StateIDs ID
        {
            get
            {
                return StateIDs.Reputation;
            }
            set
            {
                _id = value;
            }
        }

        public override void EnterState(ClubGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.CWReputationView, true, _Owner.GUIRef.ClubAnchor);
        }

        /// <summary>
        /// Destroys what the most recent EnterState spawned, whichever owner is passed in, since
        /// the single instance keeps one localGORef.
        /// </summary>
        public override void ExitState(ClubGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }

}
