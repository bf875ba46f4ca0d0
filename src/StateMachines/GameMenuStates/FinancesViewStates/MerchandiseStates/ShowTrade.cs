/*
 * Shows the merchandise trade page, which ShowMerchandising names as the merchandising processor's
 * default sub-state. EnterState spawns GUIRef.CWMerchOffersView under CWAnchor and then
 * initializes the MerchTradeGUI on it. ExitState destroys that object.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.FinancesViewStates.MerchandiseStates
{
    public class ShowTrade : State<MerchandisingGUIProcessor>
    {
        private static ShowTrade _instance;

        MerchandisingGUIProcessor _Owner;

        GameObject localGORef;

        private ShowTrade()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        public static ShowTrade Instance
        {
            get
            {
                if (_instance == null)
                    new ShowTrade();

                return _instance;
            }
        }

        public override StateIDs ID
        {
            get
            {
                return StateIDs.MerchandiseTrade;
            }
            set
            {
                base.ID = value;
            }
        }

        public override void EnterState(MerchandisingGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.CWMerchOffersView, true, _Owner.GUIRef.CWAnchor);
            // The prefab must carry a MerchTradeGUI component, or GetComponent returns null and
            // this call throws. It runs on every entry because every entry creates a new object.
            localGORef.GetComponent<MerchTradeGUI>().InitializeGUI();
        }

        public override void ExitState(MerchandisingGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }

}
