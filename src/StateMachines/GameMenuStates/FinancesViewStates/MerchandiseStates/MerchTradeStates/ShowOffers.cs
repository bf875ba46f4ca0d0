/*
 * Provides a lazily created singleton state for the merchandise trade processor. Entering it only
 * records the owner in _Owner, and leaving it does nothing, so it spawns no GUI of its own.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.FinancesViewStates.MerchandiseStates.MerchTradeStates
{
    public class ShowOffers : State<MerchTradeGUIProcessor>
    {


        private static ShowOffers _instance;

        MerchTradeGUIProcessor _Owner;

        private ShowOffers()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        public static ShowOffers Instance
        {
            get
            {
                if (_instance == null)
                    new ShowOffers();

                return _instance;
            }
        }

        /// <summary>
        /// Stores the owner and does nothing else; no prefab is spawned here.
        /// </summary>
        public override void EnterState(MerchTradeGUIProcessor _owner)
        {
            _Owner = _owner;
        }

        public override void ExitState(MerchTradeGUIProcessor _owner)
        {
        }
    }

}
