/*
 * Opens the merchandising area of the finances menu and starts its nested navigation. EnterState
 * spawns GUIRef.CWMerchandising under CWAnchor, fetches the MerchandisingGUIProcessor through
 * SMUtils.Select, sets up its owner's NestedSubMenuControl for that processor, and passes
 * StateIDs.MerchandiseTrade to StateControl.DefaultState. ExitState destroys only the spawned
 * merchandising object.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.FinancesViewStates
{
    public class ShowMerchandising : State<FinancesGUIProcessor>
    {
        private static ShowMerchandising _instance;

        FinancesGUIProcessor _Owner;

        GameObject localGORef;

        private ShowMerchandising()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        public static ShowMerchandising Instance
        {
            get
            {
                if (_instance == null)
                    new ShowMerchandising();

                return _instance;
            }
        }

        public override StateIDs ID
        {
            get
            {
                return StateIDs.Merchandising;
            }
            set
            {
                base.ID = value;
            }
        }

        public override void EnterState(FinancesGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.CWMerchandising, true, _Owner.GUIRef.CWAnchor);

            var merchPMOwner = SMUtils.Select<MerchandisingGUIProcessor>().Owner;

            merchPMOwner.GUIRef.NestedSubMenuControl.SetupSubNavigationWindow(SMUtils.Select<MerchandisingGUIProcessor>());

            // Runs after the navigation window is set up, so the default, MerchandiseTrade, is
            // chosen on a control already set up for this processor.
            StateControl.DefaultState(merchPMOwner.GUIRef.NestedSubMenuControl, SMUtils.Select<MerchandisingGUIProcessor>(), StateIDs.MerchandiseTrade);
        }

        public override void ExitState(FinancesGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }

}
