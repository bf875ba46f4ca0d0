/*
 * Runs the main-menu state for the stadium. EnterState spawns the stadium menu prefab from the
 * StadiumGUIProcessor's owner and sets up the sub-navigation window. It then passes
 * StateIDs.StadiumOverview to StateControl.DefaultState. ExitState destroys the spawned object.
 * Because the class keeps one instance, its public LastState value and other fields persist
 * between visits.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates
{
    public class ShowStadium : State<GameGUIProcessor>
    {
        public PlannerStateControl.PlannerStates LastState;

        #region SINGLETON PATTERN

        private static ShowStadium _instance;
        private GameGUIProcessor _Owner;
        /// <summary>
        /// Created in EnterState and destroyed in ExitState; the pair must alternate or an earlier
        /// menu loses its reference.
        /// </summary>
        private GameObject localGORef;

        private ShowStadium()
        {
            if (_instance != null)
            {
                return;
            }

            _instance = this;
        }

        public static ShowStadium Instance
        {
            get
            {
                if (_instance == null)
                {
                    // The constructor records itself in _instance, so this discarded object
                    // becomes the returned instance.
                    new ShowStadium();
                }

                return _instance;
            }
        }

        #endregion

        /// <summary>
        /// The setter stores the value in the base State's ID; the getter stays fixed.
        /// </summary>
        public override StateIDs ID { get => StateIDs.Stadium; set => base.ID = value; }

        public override void EnterState(GameGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(SMUtils.Select<StadiumGUIProcessor>().Owner.StadiumMenuPrefab);

            // -----------------------------------------------------
            // -- Setup Station GUI (we need the state machines active)
            _Owner.GUIRef.SubMenuControl.SetupSubNavigationWindow<StadiumGUIProcessor>(SMUtils.Select<StadiumGUIProcessor>()); // initialize will be called afterwards!
                                                                                                  // ------------------------------------------------------

            StateControl.DefaultState<StadiumGUIProcessor>(_Owner.GUIRef.SubMenuControl, SMUtils.Select<StadiumGUIProcessor>(), StateIDs.StadiumOverview);
        }

        public override void ExitState(GameGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
