/*
 * Tactics sub-state for the move editor. EnterState stores the owner and, through InitializeGUI,
 * spawns its MoveEditorPrefab under the owner's Anchor; ExitState destroys that object. Unlike
 * ShowSystemOfPlays, this state gets no settings applied by ShowTactics when it is current on
 * exit.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.TeamViewStates.TacticsStates
{
    public class ShowMoveEditor : State<TacticsGUIProcessor>
    {
        private TacticsGUIProcessor _Owner;
        private GameObject localGORef;

        private static ShowMoveEditor _instance;

        public override StateIDs ID {
            get => StateIDs.TacticsMoveEditor;
            set => base.ID = value;
        }

        
        private ShowMoveEditor()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }

        public static ShowMoveEditor Instance {
            get {
                if (_instance == null)
                {
                    new ShowMoveEditor();
                }

                return _instance;
            }
        }

        public override void EnterState(TacticsGUIProcessor _owner)
        {
            _Owner = _owner;
            InitializeGUI();
        }

        public override void ExitState(TacticsGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }

        /// <summary>
        /// Reads _Owner, so it must run only after EnterState has assigned it, as EnterState does
        /// on the line before the call.
        /// </summary>
        private void InitializeGUI()
        {
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.MoveEditorPrefab, true, _Owner.GUIRef.Anchor);
        }
    }
}
