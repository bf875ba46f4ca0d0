/*
 * Runs the main-menu state for options. Entering spawns the options menu prefab from the
 * OptionsGUIProcessor's owner and sets up its sub-navigation window. It then passes
 * StateIDs.Settings to StateControl.DefaultState. Exiting destroys the spawned menu. The single
 * shared instance is created on first access to Instance.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates
{
    public class ShowOptions : State<GameGUIProcessor>
    {
        #region SINGLETON PATTERN

        private static ShowOptions _instance;
        private GameGUIProcessor _Owner;
        /// <summary>
        /// Spawned menu root; EnterState and ExitState must alternate, because each entry
        /// overwrites this reference.
        /// </summary>
        private GameObject localGORef;

        /// <summary>
        /// Private so instances come only through Instance; a repeated construction does not
        /// replace _instance.
        /// </summary>
        private ShowOptions()
        {
            if (_instance != null)
            {
                return;
            }

            _instance = this;
        }

        public static ShowOptions Instance
        {
            get
            {
                if (_instance == null)
                {
                    new ShowOptions();
                }

                return _instance;
            }
        }

        #endregion

        /// <summary>
        /// The setter stores the value in the base State's ID; the getter stays fixed.
        /// </summary>
        public override StateIDs ID { get => StateIDs.Options; set => base.ID = value; }

        public override void EnterState(GameGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(SMUtils.Select<OptionsGUIProcessor>().Owner.OptionsMenuPrefab);

            // -----------------------------------------------------
            // -- Setup Station GUI (we need the state machines active)
            _Owner.GUIRef.SubMenuControl.SetupSubNavigationWindow<OptionsGUIProcessor>(SMUtils.Select<OptionsGUIProcessor>()); // initialize will be called afterwards!
                                                                                                  // ------------------------------------------------------
            StateControl.DefaultState<OptionsGUIProcessor>(_Owner.GUIRef.SubMenuControl, SMUtils.Select<OptionsGUIProcessor>(), StateIDs.Settings);
        }

        public override void ExitState(GameGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
