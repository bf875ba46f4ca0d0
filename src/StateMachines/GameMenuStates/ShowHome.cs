/*
 * Runs the main-menu state for the home view. Entering spawns the home view prefab from the
 * HomeGUIProcessor's owner and sets up the sub-navigation window. It selects the ticker as the
 * default sub-state only when wasNextButtonHit is false. Exiting destroys the spawned view. The
 * single shared instance keeps wasNextButtonHit and its other fields across visits.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates
{
    public class ShowHome : State<GameGUIProcessor>
    {
        /// <summary>
        /// Only read in EnterState. When true, the home sub-state is left as it is instead of being
        /// defaulted to StateIDs.Ticker. Its value persists on the single instance until someone
        /// resets it.
        /// </summary>
        public bool wasNextButtonHit = false;

        #region SINGLETON PATTERN

        private static ShowHome _instance;
        private GameGUIProcessor _Owner;
        /// <summary>
        /// The home view spawned on entry; ExitState destroys it.
        /// </summary>
        private GameObject Home;

        private ShowHome()
        {
            if (_instance != null)
            {
                return;
            }

            _instance = this;
        }

        public static ShowHome Instance
        {
            get
            {
                if (_instance == null)
                {
                    new ShowHome();
                }

                return _instance;
            }
        }

        #endregion

        /// <summary>
        /// The setter stores the value in the base State's ID; the getter stays fixed.
        /// </summary>
        public override StateIDs ID { get => StateIDs.Home; set => base.ID = value; }

        public override void EnterState(GameGUIProcessor _owner)
        {
            _Owner = _owner;
            Home = GUIUtilities.SpawnGUI(SMUtils.Select<HomeGUIProcessor>().Owner.HomeViewPrefab);

            // -----------------------------------------------------
            // -- Setup Station GUI (we need the state machines active)
            _Owner.GUIRef.SubMenuControl.SetupSubNavigationWindow<HomeGUIProcessor>(SMUtils.Select<HomeGUIProcessor>()); // initialize will be called afterwards!
                                                                                                  // ------------------------------------------------------

            if (!wasNextButtonHit)
            {
                // Runs only after the sub-navigation window is set up above, matching the order
                // used by the other menu states.
                StateControl.DefaultState<HomeGUIProcessor>(_Owner.GUIRef.SubMenuControl, SMUtils.Select<HomeGUIProcessor>(), StateIDs.Ticker);
            }
        }

        public override void ExitState(GameGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(Home);
            
        }
    }
}
