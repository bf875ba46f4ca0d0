/*
 * Statistics state for the CL cup: entering spawns CWCLCupView under the cup competition anchor,
 * and leaving destroys it again.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.StatisticsStates.CupCompetitionStates
{
    public class ShowCLCup : State<CupCompGUIProcessor>
    {
        // Singleton
        private static ShowCLCup _instance;
        CupCompGUIProcessor _Owner; // Reference to the StateMachine
        private GameObject localGORef;
        /// <summary>
        /// The getter always returns StatsCLCup; a value given to the setter goes to the base class
        /// and is not read back here.
        /// </summary>
        public override StateIDs ID
        {
            get
            {
                return StateIDs.StatsCLCup;
            }
            set
            {
                base.ID = value;
            }
        }
        /// <summary>
        /// Registers only the first instance; Instance creates it lazily.
        /// </summary>
        private ShowCLCup()
        {
            if (_instance != null) return;
            _instance = this;
        }
        public static ShowCLCup Instance
        {
            get
            {
                if (_instance == null)
                    new ShowCLCup();

                return _instance;
            }
        }

        public override void EnterState(CupCompGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.CWCLCupView, true, _Owner.GUIRef.CompAnchor);

        }
        public override void ExitState(CupCompGUIProcessor _owner)
        {
            // Destroys the view spawned by the latest EnterState.
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
