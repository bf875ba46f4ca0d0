/*
 * Runs the main-menu state for the club section. Entering spawns the club menu prefab from the
 * ClubGUIProcessor's owner and sets up the sub-navigation window for that processor. It then
 * passes StateIDs.ClubManagement to StateControl.DefaultState for that processor. Exiting destroys
 * only the spawned object. The lazily created single instance keeps its fields between visits.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates
{
    public class ShowClub : State<GameGUIProcessor>
    {
        #region SINGLETON PATTERN

        private static ShowClub _instance;
        /// <summary>
        /// Owner from the latest EnterState; only its GUIRef.SubMenuControl is used.
        /// </summary>
        private GameGUIProcessor _Owner;
        private GameObject localGORef;

        /// <summary>
        /// A second construction leaves _instance pointing at the first object.
        /// </summary>
        private ShowClub()
        {
            if (_instance != null)
            {
                return;
            }

            _instance = this;
        }

        public static ShowClub Instance
        {
            get
            {
                if (_instance == null)
                {
                    new ShowClub();
                }

                return _instance;
            }
        }

        #endregion

        /// <summary>
        /// The setter stores the value in the base State's ID; the getter stays fixed.
        /// </summary>
        public override StateIDs ID { get => StateIDs.Club; set => base.ID = value; }

        public override void EnterState(GameGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(SMUtils.Select<ClubGUIProcessor>().Owner.ClubMenuPrefab);

            // -----------------------------------------------------
            // -- Setup Station GUI (we need the state machines active)
            _Owner.GUIRef.SubMenuControl.SetupSubNavigationWindow<ClubGUIProcessor>(SMUtils.Select<ClubGUIProcessor>()); // initialize will be called afterwards!
            // ------------------------------------------------------
            StateControl.DefaultState<ClubGUIProcessor>(_Owner.GUIRef.SubMenuControl, SMUtils.Select<ClubGUIProcessor>(), StateIDs.ClubManagement);
        }

        public override void ExitState(GameGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
