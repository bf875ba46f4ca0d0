/*
 * Training sub-state for individual training. EnterState records the owner and calls
 * InitializeGUI, which spawns TrainingIndividualPrefab under the owner's Anchor; ExitState
 * destroys that object. One instance, created on first Instance access, serves every entry.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.TeamViewStates.TrainingStates
{
    public class ShowTrainingIndividual : State<TrainingGUIProcessor>
    {
        private TrainingGUIProcessor _Owner;
        private GameObject localGORef;

        private static ShowTrainingIndividual _instance;

        public override StateIDs ID {
            get => StateIDs.TrainingIndividual;
            set => base.ID = value;
        }

        
        private ShowTrainingIndividual()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }

        public static ShowTrainingIndividual Instance {
            get {
                if (_instance == null)
                {
                    new ShowTrainingIndividual();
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
            // Uses the field set in EnterState, not the _owner argument, which this method
            // ignores.
            GUIUtilities.DestroyGUI(localGORef);
        }

        /// <summary>
        /// EnterState assigns _Owner on the line before calling this, and that order matters
        /// because this method reads _Owner.GUIRef.
        /// </summary>
        private void InitializeGUI()
        {
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.TrainingIndividualPrefab, true, _Owner.GUIRef.Anchor);
        }
    }
}
