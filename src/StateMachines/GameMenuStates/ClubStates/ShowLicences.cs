/*
 * Shows the licences view of the club menu with a lazily created singleton state whose ID reads as
 * Licenses. EnterState spawns GUIRef.CWLicensesView and keeps it in localGORef, and ExitState
 * destroys it.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.ClubStates
{
    public class ShowLicences : State<ClubGUIProcessor>
    {
        private static ShowLicences _instance;

        ClubGUIProcessor _Owner;

        GameObject localGORef;

        private ShowLicences()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        public static ShowLicences Instance
        {
            get
            {
                if (_instance == null)
                    new ShowLicences();

                return _instance;
            }
        }

        public override StateIDs ID
        {
            get
            {
                return StateIDs.Licenses;
            }
            set
            {
                base.ID = value;
            }
        }

        public override void EnterState(ClubGUIProcessor _owner)
        {
            _Owner = _owner;
            // The parent is the main canvas anchor held by GUIManager.Instance.RefLib, so this
            // view is not placed under the club processor's own anchor.
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.CWLicensesView, true, GUIManager.Instance.RefLib.MainCanvasAnchor.transform);
        }

        public override void ExitState(ClubGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }

}
