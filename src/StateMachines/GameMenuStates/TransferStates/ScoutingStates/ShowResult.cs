/*
 * Scouting sub-state for scouting results. EnterState spawns CWResultView under the owner's
 * ScoutingAnchor and remembers it, and ExitState destroys it.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.TransferStates.ScoutingStates
{
    public class ShowResult : State<ScoutingGUIProcessor>
    {
        private static ShowResult _instance;

        private ScoutingGUIProcessor _Owner;

        private GameObject localGORef;

        public override StateIDs ID {
            // Always StateIDs.ScoutResult; the setter writes base.ID, which this getter never
            // reads.
            get => StateIDs.ScoutResult;
            set => base.ID = value;
        }


        private ShowResult()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }

        /// <summary>
        /// The first access constructs the instance, whose constructor assigns _instance; later
        /// accesses return it unchanged.
        /// </summary>
        public static ShowResult Instance {
            get {
                if (_instance == null)
                {
                    new ShowResult();
                }

                return _instance;
            }
        }

        public override void EnterState(ScoutingGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.CWResultView, true, _Owner.GUIRef.ScoutingAnchor);
        }

        public override void ExitState(ScoutingGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
