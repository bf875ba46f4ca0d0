/*
 * Provides a lazily created singleton state for the merchandise trade processor. EnterState only
 * stores the owner, and ExitState is empty, so this state creates and removes no GUI objects.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.FinancesViewStates.MerchandiseStates.MerchTradeStates
{
    public class ShowStock : State<MerchTradeGUIProcessor>
    {
        private static ShowStock _instance;

        MerchTradeGUIProcessor _Owner;

        private ShowStock()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        public static ShowStock Instance
        {
            get
            {
                if (_instance == null)
                    new ShowStock();

                return _instance;
            }
        }

        public override void EnterState(MerchTradeGUIProcessor _owner)
        {
            _Owner = _owner;
        }

        /// <summary>
        /// Has nothing to clean up, because EnterState spawns nothing.
        /// </summary>
        public override void ExitState(MerchTradeGUIProcessor _owner)
        {
        }
    }

}
