/*
 * Acts as a short transition state from the start menu to Settings. On entry it hides all menus,
 * turns off the camera blur, then fades out the start menu canvas group and switches the state
 * machine to the Settings singleton. It keeps one shared instance in the same way as Settings, and
 * its ExitState does nothing.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace StateMachines.MainGUIStates {
    public class ShowStartMenuSettings : State<StartMenuProcessor> {
        //Singleton Pattern (reference instance, local owner)
        private static ShowStartMenuSettings _instance;
        private ShowStartMenuSettings() {
            if (_instance != null)
                return;

            _instance = this;
        }

        //Initialize a new GameObject to work with
        private StartMenuProcessor _Owner;
        private GameObject localGORef;
        
        //references our single instance
        public static ShowStartMenuSettings Instance {
            get {
                if (_instance == null) {
                    new ShowStartMenuSettings();
                }
                return _instance;
            }
        }

        //Specific methods belonging to this State, inheriting from State
        public override void EnterState(StartMenuProcessor _owner) {
            _Owner = _owner;
            InitializeGUI();
            GUIManager.Instance.RefLib.MainCamera.GetComponent<CameraControl>().DisableBlur();
        }
        public override void ExitState(StartMenuProcessor _owner) {
        }

        private void InitializeGUI() {
            _Owner.GUIRef.ActivateMenu("NoMenu");

            // The switch to Settings happens when the fade-out coroutine completes, not during
            // this call.
            _Owner.StartCoroutine(CanvasAnimation.FadeOutAndSwitchTo(_Owner.GUIRef.StartMenuCanvasGroup, _Owner.stateMachine, Settings.Instance));
        }
    }
}
