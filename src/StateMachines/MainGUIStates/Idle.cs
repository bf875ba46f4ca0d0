/*
 * Acts as the start menu's resting state, held as one shared instance. Entering it stores the
 * owner and spawns the start menu prefab when the owner has no GUI reference. It then activates
 * "AwakeMenu", marks the layout for update and fades in the start menu canvas group. Last, it
 * turns off the main camera's blur and moves the selector to the position saved in
 * StartMenuControl's data. Exiting does nothing.
 */
using UnityEngine;

namespace StateMachines.MainGUIStates
{
    public class Idle : State<StartMenuProcessor>
    {
        private static Idle _instance;
        private StartMenuProcessor _Owner;
        private GameObject localGORef;
        
        private Idle() // This segment prevents instantiation so that only one version of this State exists.
        {
            // A second construction keeps the first instance in _instance.
            if (_instance != null) return;
            _instance = this;
        }

        public static Idle Instance // Grabs the single instance of this state.
        {
            get
            {
                if (_instance == null)
                {
                    new Idle();
                }
                
                return _instance;
            }
        }

        public override void EnterState(StartMenuProcessor _owner)
        {
            // _Owner is needed by InitializeGUI and the coroutine calls below, so it is set first.
            _Owner = _owner;
            InitializeGUI();
            _Owner.StartCoroutine(CanvasAnimation.FadeInCanvasGroups(_Owner.GUIRef.StartMenuCanvasGroup));
            GUIManager.Instance.RefLib.MainCamera.GetComponent<CameraControl>().DisableBlur();
            // Moves the selector back to the position stored in StartMenuControl data each time
            // this state is entered.
            _Owner.GUIRef.GetComponent<StartMenuSelector>().selector.transform.position = StartMenuControl.Instance.Data.currentSelectorPosition;
        }

        /// <summary>
        /// Unlike Credits, nothing is destroyed on exit; the start menu GUI stays spawned.
        /// </summary>
        public override void ExitState(StartMenuProcessor _owner)
        {

        }

        private void InitializeGUI()
        {
            if (_Owner.GUIRef == null)
            {
                GUIUtilities.SpawnGUI(_Owner.StartMenuPrefab);
            }
            
            // Activating "AwakeMenu" happens on every entry, including returns from Credits.
            _Owner.GUIRef.ActivateMenu("AwakeMenu");
            _Owner.GUIRef.MarkLayoutForUpdate();
        }
    }
}
