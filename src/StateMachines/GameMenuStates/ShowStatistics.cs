/*
 * Runs the main-menu state for statistics. Entering spawns the statistics menu prefab from the
 * StatisticsGUIProcessor's owner and sets up the sub-navigation window for it. It then passes
 * StateIDs.Leagues to StateControl.DefaultState. Exiting destroys the spawned menu. Only one
 * instance exists, created lazily by Instance.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates
{
    public class ShowStatistics : State<GameGUIProcessor>
    {
        #region SINGLETON PATTERN

        private static ShowStatistics _instance;
        private GameGUIProcessor _Owner;
        /// <summary>
        /// Holds the spawned statistics menu so ExitState can destroy the same object EnterState
        /// created.
        /// </summary>
        private GameObject localGORef;

        private ShowStatistics()
        {
            if (_instance != null)
            {
                return;
            }

            _instance = this;
        }

        public static ShowStatistics Instance
        {
            get
            {
                if (_instance == null)
                {
                    new ShowStatistics();
                }

                return _instance;
            }
        }

        #endregion

        /// <summary>
        /// The setter stores the value in the base State's ID; the getter stays fixed.
        /// </summary>
        public override StateIDs ID { get => StateIDs.Statistics; set => base.ID = value; }

        public override void EnterState(GameGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(SMUtils.Select<StatisticsGUIProcessor>().Owner.StatisticsMenuPrefab);

            // -----------------------------------------------------
            // -- Setup Station GUI (we need the state machines active)
            _Owner.GUIRef.SubMenuControl.SetupSubNavigationWindow<StatisticsGUIProcessor>(SMUtils.Select<StatisticsGUIProcessor>()); // initialize will be called afterwards!
                                                                                                     // ------------------------------------------------------

            StateControl.DefaultState<StatisticsGUIProcessor>(_Owner.GUIRef.SubMenuControl, SMUtils.Select<StatisticsGUIProcessor>(), StateIDs.Leagues);
        }

        public override void ExitState(GameGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
