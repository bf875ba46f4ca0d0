/*
 * Runs the main-menu state for the team section. EnterState spawns the team menu prefab from the
 * TeamGUIProcessor's owner and sets up the sub-navigation window. It then passes StateIDs.Lineup
 * to StateControl.DefaultState. ExitState destroys the spawned menu. The state is a lazily created
 * single instance whose fields persist between visits.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates
{
    public class ShowTeam : State<GameGUIProcessor>
    {
        #region SINGLETON PATTERN

        private static ShowTeam _instance;
        private GameGUIProcessor _Owner;
        /// <summary>
        /// The team menu spawned on entry; ExitState destroys it, so each entry needs a matching
        /// exit.
        /// </summary>
        private GameObject Team;

        private ShowTeam()
        {
            if (_instance != null)
            {
                return;
            }

            _instance = this;
        }

        public static ShowTeam Instance
        {
            get
            {
                if (_instance == null)
                {
                    // The new object is not stored here; its constructor has already put it in
                    // _instance.
                    new ShowTeam();
                }

                return _instance;
            }
        }

        #endregion

        /// <summary>
        /// The setter stores the value in the base State's ID; the getter stays fixed.
        /// </summary>
        public override StateIDs ID { get => StateIDs.Team; set => base.ID = value; }

        public override void EnterState(GameGUIProcessor _owner)
        {
            _Owner = _owner;
            Team = GUIUtilities.SpawnGUI(SMUtils.Select<TeamGUIProcessor>().Owner.TeamMenuPrefab);
            // -----------------------------------------------------
            // -- Setup Station GUI (we need the state machines active)
            _Owner.GUIRef.SubMenuControl.SetupSubNavigationWindow<TeamGUIProcessor>(SMUtils.Select<TeamGUIProcessor>()); // initialize will be called afterwards!
                                                                                                // ------------------------------------------------------

            StateControl.DefaultState<TeamGUIProcessor>(_Owner.GUIRef.SubMenuControl, SMUtils.Select<TeamGUIProcessor>(), StateIDs.Lineup);
        }

        public override void ExitState(GameGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(Team);

        }
    }
}
