/*
 * Shows the finances overview for the finances processor. EnterState spawns GUIRef.CWOverview
 * under CWAnchor and keeps it in localGORef, and ExitState destroys it. GetCWFinancesOverview lets
 * other code reach the CWFinancesOverview component of the view that is showing at the time.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.FinancesViewStates
{
    public class ShowFinancesOverview : State<FinancesGUIProcessor>
    {
        private static ShowFinancesOverview _instance;

        FinancesGUIProcessor _Owner;

        GameObject localGORef;

        private ShowFinancesOverview()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        public static ShowFinancesOverview Instance
        {
            get
            {
                if (_instance == null)
                    new ShowFinancesOverview();

                return _instance;
            }
        }

        public override StateIDs ID
        {
            get
            {
                return StateIDs.FinanceOverview;
            }
            set
            {
                base.ID = value;
            }
        }

        /// <summary>
        /// Reads the component from localGORef, so it only gives a useful result between EnterState
        /// and ExitState. Before the first entry localGORef is null and the call throws. It returns
        /// null if the prefab has no CWFinancesOverview.
        /// </summary>
        public CWFinancesOverview GetCWFinancesOverview()
        {

            return localGORef.GetComponent<CWFinancesOverview>();


        }

        public override void EnterState(FinancesGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.CWOverview, true, _Owner.GUIRef.CWAnchor);
        }

        public override void ExitState(FinancesGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }

}
