/*
 * Shows the editor panel as a state of the start-menu state machine. Entering spawns the editor
 * prefab under the pop-up anchor and publishes its EditorGUI component on the owner's GUIRef, and
 * exiting destroys that spawned object.
 */
using UnityEngine;

namespace StateMachines.MainGUIStates
{
    public class Editor : State<StartMenuProcessor>
    {
        private static Editor _instance;
        private StartMenuProcessor _Owner;


        GameObject localGORef = null;

        private Editor()
        {
            if (_instance != null)
                return;
            _instance = this;
        }

        public static Editor Instance
        {
            get
            {
                // The result of new is discarded here, because the private constructor itself
                // stores the object in _instance.
                if (_instance == null)
                    new Editor();

                return _instance;

            }
        }

        public override void EnterState(StartMenuProcessor _owner)
        {
            _Owner = _owner;
            InitializeGUI();
        }

        public override void ExitState(StartMenuProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }

        private void InitializeGUI()
        {
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.Editor, true, GUIManager.Instance.RefLib.PopUpAnchor.transform);

            _Owner.GUIRef.EditorGUI = localGORef.GetComponent<EditorGUI>();
        }
    }
}
