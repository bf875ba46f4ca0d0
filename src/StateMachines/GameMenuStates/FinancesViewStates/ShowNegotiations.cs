/*
 * Declares a lazily created singleton state for the finances processor. Its EnterState and
 * ExitState bodies are empty, so entering it stores no owner and spawns no view.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.FinancesViewStates
{
    public class ShowNegotiations : State<FinancesGUIProcessor>
    {
        private static ShowNegotiations _instance;

        FinancesGUIProcessor _Owner;

        private ShowNegotiations()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        public static ShowNegotiations Instance
        {
            get
            {
                if (_instance == null)
                    new ShowNegotiations();

                return _instance;
            }
        }

        public override void EnterState(FinancesGUIProcessor _owner)
        {
        }

        public override void ExitState(FinancesGUIProcessor _owner)
        {
        }
    }

}
