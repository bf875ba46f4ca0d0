/*
 * Runs the main-menu state for the career section. On entry it spawns the career menu prefab held
 * by the CareerGUIProcessor's owner and sets up the sub-navigation window for that processor. It
 * then passes StateIDs.PersonalView to StateControl.DefaultState for that processor. On exit it
 * destroys the spawned object. Only one instance is ever used, so the owner and spawned object
 * fields carry over between visits.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates
{
    public class ShowCareer : State<GameGUIProcessor>
    {
        #region SINGLETON PATTERN

        private static ShowCareer _instance;
        private GameGUIProcessor _Owner;
        /// <summary>
        /// Set by EnterState and destroyed by ExitState, so enter and exit must alternate; a second
        /// entry would overwrite the reference.
        /// </summary>
        private GameObject localGORef;

        private ShowCareer()
        {
            if (_instance != null)
            {
                return;
            }

            _instance = this;
        }

        public static ShowCareer Instance
        {
            get
            {
                if (_instance == null)
                {
                    // The new object is discarded here; its constructor has already stored it in
                    // _instance, which is returned below.
                    new ShowCareer();
                }

                return _instance;
            }
        }

        #endregion

        public override StateIDs ID
        {
            get => StateIDs.Career;
            // The setter stores the value in the base State's ID; the getter stays fixed.
            set => base.ID = value;
        }

        public override void EnterState(GameGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(SMUtils.Select<CareerGUIProcessor>().Owner.CareerMenuPrefab);

            // -----------------------------------------------------
            // -- Setup Station GUI (we need the state machines active)
            _Owner.GUIRef.SubMenuControl.SetupSubNavigationWindow<CareerGUIProcessor>(SMUtils.Select<CareerGUIProcessor>()); // initialize will be called afterwards!

            // ------------------------------------------------------
            StateControl.DefaultState<CareerGUIProcessor>(_Owner.GUIRef.SubMenuControl, SMUtils.Select<CareerGUIProcessor>(), StateIDs.PersonalView);
        }

        public override void ExitState(GameGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
