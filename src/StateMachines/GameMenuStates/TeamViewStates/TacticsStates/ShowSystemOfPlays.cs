/*
 * Tactics sub-state for the system-of-plays screen, which is the default tab ShowTactics opens.
 * Besides spawning and destroying SystemOfPlaysPrefab under the owner's Anchor, it exposes
 * ApplyPlayStyleSettingsFromState. ShowTactics calls that method on exit while this state is
 * current.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.TeamViewStates.TacticsStates
{
    public class ShowSystemOfPlays : State<TacticsGUIProcessor>
    {
        private TacticsGUIProcessor _Owner;
        private GameObject localGORef;
        
        private static ShowSystemOfPlays _instance;

        public override StateIDs ID {
            get => StateIDs.TacticsSystemOfPlays;
            set => base.ID = value;
        }

        
        private ShowSystemOfPlays()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }
        
        public static ShowSystemOfPlays Instance {
            get {
                if (_instance == null)
                {
                    new ShowSystemOfPlays();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Reads PlayingSystemsView from the object spawned in InitializeGUI, so EnterState must
        /// have run first. After this state's own ExitState, localGORef still refers to the
        /// destroyed object.
        /// </summary>
        public void ApplyPlayStyleSettingsFromState() => 
            localGORef.GetComponent<PlayingSystemsView>().ApplyPlayStyleSettings();
        
        public override void EnterState(TacticsGUIProcessor _owner)
        {
            _Owner = _owner;
            InitializeGUI();
        }

        public override void ExitState(TacticsGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }

        private void InitializeGUI()
        {
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.SystemOfPlaysPrefab, true, _Owner.GUIRef.Anchor);
        }
    }
}
