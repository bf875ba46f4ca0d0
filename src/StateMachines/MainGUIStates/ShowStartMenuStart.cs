/*
 * Returns the start menu to its initial view. Entering fades in the owner's StartMenuCanvasGroup
 * and turns blur off on the main camera's CameraControl; exiting does nothing and leaves the
 * canvas group as it is.
 */
using UnityEngine;

namespace StateMachines.MainGUIStates
{
    public class ShowStartMenuStart : State<StartMenuProcessor>
    {
        private static ShowStartMenuStart _instance;
        private StartMenuProcessor _Owner;

        GameObject localGORef = null;

        private ShowStartMenuStart()
        {
            if (_instance != null)
                return;
            _instance = this;
        }

        public static ShowStartMenuStart Instance
        {
            get
            {
                // As in the other states, the object created here is stored by the constructor,
                // not by this line.
                if (_instance == null)
                    new ShowStartMenuStart();

                return _instance;

            }
        }

        public override void EnterState(StartMenuProcessor _owner)
        {
            _Owner = _owner;
            InitializeGUI();
            
            //Fade in the main canvas group
            _Owner.StartCoroutine(CanvasAnimation.FadeInCanvasGroups(_Owner.GUIRef.StartMenuCanvasGroup));
            //turn off blurryness when returning from anywhere to the inital startmenu
            GUIManager.Instance.RefLib.MainCamera.GetComponent<CameraControl>().DisableBlur();
        }

        public override void ExitState(StartMenuProcessor _owner)
        {
        }

        private void InitializeGUI()
        {

        }
    }
}
