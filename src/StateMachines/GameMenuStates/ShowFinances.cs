/*
 * Runs the main-menu state for finances. EnterState spawns the finances menu prefab from the
 * FinancesGUIProcessor's owner and sets up the sub-navigation window. It then passes
 * StateIDs.FinanceOverview to StateControl.DefaultState. ExitState destroys the object spawned on
 * entry. The state exists once, created on the first Instance access.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates
{
    public class ShowFinances : State<GameGUIProcessor>
    {
       
        #region SINGLETON PATTERN

        private static ShowFinances _instance;
        private GameGUIProcessor _Owner;
        /// <summary>
        /// Holds the spawned menu between EnterState and ExitState; a second entry without an exit
        /// replaces it.
        /// </summary>
        private GameObject localGORef;

        private ShowFinances()
        {
            if (_instance != null)
            {
                return;
            }

            _instance = this;
        }

        public static ShowFinances Instance
        {
            get
            {
                if (_instance == null)
                {
                    // The constructor assigns _instance itself, so the new expression's result is
                    // not kept.
                    new ShowFinances();
                }

                return _instance;
            }
        }

        #endregion

        /// <summary>
        /// The setter stores the value in the base State's ID; the getter stays fixed.
        /// </summary>
        public override StateIDs ID { get => StateIDs.Finances; set => base.ID = value; }

        public override void EnterState(GameGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(SMUtils.Select<FinancesGUIProcessor>().Owner.FinancesMenuPrefab);

            // -----------------------------------------------------
            // -- Setup Station GUI (we need the state machines active)
            _Owner.GUIRef.SubMenuControl.SetupSubNavigationWindow<FinancesGUIProcessor>(SMUtils.Select<FinancesGUIProcessor>()); // initialize will be called afterwards!
                                                                                                   // ------------------------------------------------------

            StateControl.DefaultState<FinancesGUIProcessor>(_Owner.GUIRef.SubMenuControl, SMUtils.Select<FinancesGUIProcessor>(), StateIDs.FinanceOverview);
        }

        public override void ExitState(GameGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
