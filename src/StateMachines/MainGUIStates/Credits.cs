/*
 * Shows the credits screen as one shared state of the start menu's state machine. Entering it
 * spawns the credits GUI from the owner's GUI reference, sets its canvas group alpha to 0 and
 * starts a fade-in coroutine on the owner. The GUI's close action hands that canvas group, the
 * owner's state machine and Idle.Instance to a fade-out coroutine. Exiting destroys the spawned
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace StateMachines.MainGUIStates
{
    public class Credits : State<StartMenuProcessor>
    {
        private static Credits _instance;
        private StartMenuProcessor _Owner;
        private GameObject localGORef;

        private Credits() // This segment prevents instantiation so that only one version of this State exists.
        {
            // Only the first constructed object is stored; any later one leaves _instance as it
            // is.
            if (_instance != null) return;
            _instance = this;
        }

        public static Credits Instance // Grabs the single instance of this state.
        {
            get
            {
                if (_instance == null)
                {
                    // The constructor stores itself in _instance, so the result needs no
                    // assignment here.
                    new Credits();
                }
                
                return _instance;
            }
        }
        
        public override void EnterState(StartMenuProcessor _owner)
        {
            // _Owner must be set before InitializeGUI, which reads the owner's GUI reference and
            // starts coroutines on the owner.
            _Owner = _owner;
            InitializeGUI();
        }

        public override void ExitState(StartMenuProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }

        private void InitializeGUI()
        {
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.Credits);
            CanvasGroup currentCanvasGroup = localGORef.GetComponent<CanvasGroup>();
            // Alpha starts at 0 so the fade-in begins from invisible.
            currentCanvasGroup.alpha = 0;
            _Owner.StartCoroutine(CanvasAnimation.FadeInCanvasGroups(currentCanvasGroup));
            
            // The lambda captures this entry's canvas group, so closing fades out the same object
            // that was faded in.
            localGORef.GetComponent<CreditsGUI>().CloseAction = () =>
            {
                _Owner.StartCoroutine(CanvasAnimation.FadeOutAndSwitchTo(currentCanvasGroup, _Owner.stateMachine, Idle.Instance));
            };
        }
    }

}
