/*
 * Shows the home ticker with a lazily created singleton state. EnterState spawns GUIRef.Ticker,
 * but only when the owner has a GUIRef. ExitState destroys the object held in the public tickerRef
 * field. UpdateState is overridden with an empty body.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.HomeStates
{
    public class ShowTicker : State<HomeGUIProcessor>
    {
        private static ShowTicker _instance;

        HomeGUIProcessor _Owner;

        public GameObject tickerRef;

        private ShowTicker()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        public static ShowTicker Instance
        {
            get
            {
                if (_instance == null)
                    new ShowTicker();

                return _instance;
            }
        }

        public override StateIDs ID
        {
            get
            {
                return StateIDs.Ticker;
            }
            set
            {
                base.ID = value;
            }
        }

        public override void EnterState(HomeGUIProcessor _owner)
        {
            _Owner = _owner;
            // When GUIRef is null nothing is spawned, and tickerRef keeps its earlier value, which
            // ExitState then passes to DestroyGUI.
            if (null != _Owner.GUIRef)
                tickerRef = GUIUtilities.SpawnGUI(_Owner.GUIRef.Ticker, true);
        }

        /// <summary>
        /// The empty override does no work on each update for the ticker.
        /// </summary>
        public override void UpdateState(HomeGUIProcessor _owner)
        {

        }

        public override void ExitState(HomeGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(tickerRef);
        }
    }

}
