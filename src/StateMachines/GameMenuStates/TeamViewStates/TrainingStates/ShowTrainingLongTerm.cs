/*
 * Training sub-state for long-term training, and the tab ShowTraining opens by default via
 * StateIDs.TrainingLongterm. EnterState stores the owner and has InitializeGUI spawn
 * TrainingLongTermPrefab under the owner's Anchor; ExitState destroys it.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.TeamViewStates.TrainingStates
{
    public class ShowTrainingLongTerm : State<TrainingGUIProcessor>
    {
        private TrainingGUIProcessor _Owner;
        private GameObject localGORef;

        private static ShowTrainingLongTerm _instance;

        public override StateIDs ID {
            // This is the same StateIDs value that ShowTraining passes to
            // StateControl.DefaultState.
            get => StateIDs.TrainingLongterm;
            set => base.ID = value;
        }

        
        private ShowTrainingLongTerm()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }

        public static ShowTrainingLongTerm Instance {
            get {
                if (_instance == null)
                {
                    new ShowTrainingLongTerm();
                }

                return _instance;
            }
        }

        public override void EnterState(TrainingGUIProcessor _owner)
        {
            _Owner = _owner;
            InitializeGUI();
        }

        public override void ExitState(TrainingGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }

        /// <summary>
        /// Reads _Owner.GUIRef, so EnterState must assign _Owner first. Without a prior entry,
        /// _Owner is still null here.
        /// </summary>
        private void InitializeGUI()
        {
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.TrainingLongTermPrefab, true, _Owner.GUIRef.Anchor);
        }
    }
}
