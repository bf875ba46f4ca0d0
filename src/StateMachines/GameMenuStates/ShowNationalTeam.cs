/*
 * Runs the main-menu state for the national team. EnterState spawns the national team view prefab
 * from the NationalTeamGUIProcessor's owner and sets up the sub-navigation window for that
 * processor. It then passes StateIDs.NationalTeamOverview to StateControl.DefaultState. ExitState
 * destroys the spawned view. One lazily built instance serves every visit.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates
{
    public class ShowNationalTeam : State<GameGUIProcessor>
    {
        #region SINGLETON PATTERN

        private static ShowNationalTeam _instance;
        private GameGUIProcessor _Owner;
        /// <summary>
        /// The view spawned on entry; it stays referenced after ExitState destroys it until the
        /// next entry replaces it.
        /// </summary>
        private GameObject localGORef;

        private ShowNationalTeam()
        {
            if (_instance != null)
            {
                return;
            }

            _instance = this;
        }

        public static ShowNationalTeam Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Only the constructor's side effect matters here: it fills _instance, which
                    // the getter then returns.
                    new ShowNationalTeam();
                }

                return _instance;
            }
        }

        #endregion

        /// <summary>
        /// The setter stores the value in the base State's ID; the getter stays fixed.
        /// </summary>
        public override StateIDs ID { get => StateIDs.NationalTeam; set => base.ID = value; }

        public override void EnterState(GameGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(SMUtils.Select<NationalTeamGUIProcessor>().Owner.NationalTeamViewPrefab);

            // -----------------------------------------------------
            // -- Setup Station GUI (we need the state machines active)
            _Owner.GUIRef.SubMenuControl.SetupSubNavigationWindow<NationalTeamGUIProcessor>(SMUtils.Select<NationalTeamGUIProcessor>()); // initialize will be called afterwards!
                                                                                                         // ------------------------------------------------------
            StateControl.DefaultState<NationalTeamGUIProcessor>(_Owner.GUIRef.SubMenuControl, SMUtils.Select<NationalTeamGUIProcessor>(), StateIDs.NationalTeamOverview);
        }

        public override void ExitState(GameGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
