/*
 * Shows the club management view for the club processor through one shared state object.
 * EnterState spawns GUIRef.ClubManagementView and keeps it in localGORef, and ExitState destroys
 * that object.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.ClubStates
{
    public class ShowClubManagement : State<ClubGUIProcessor>
    {
        private static ShowClubManagement _instance;

        ClubGUIProcessor _Owner;

        GameObject localGORef;

        private ShowClubManagement()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        public static ShowClubManagement Instance
        {
            get
            {
                if (_instance == null)
                    new ShowClubManagement();

                return _instance;
            }
        }

        public override StateIDs ID
        {
            get
            {
                return StateIDs.ClubManagement;
            }
            set
            {
                base.ID = value;
            }
        }

        public override void EnterState(ClubGUIProcessor _owner)
        {
            _Owner = _owner;
            // The parent is the main canvas anchor from GUIManager's RefLib, not the owner's
            // ClubAnchor used by the statistics, reputation and staff states.
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.ClubManagementView, true, GUIManager.Instance.RefLib.MainCanvasAnchor.transform);
        }

        public override void ExitState(ClubGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }

}
