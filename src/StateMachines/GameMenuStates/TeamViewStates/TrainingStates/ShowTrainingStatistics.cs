/*
 * Training sub-state for training statistics. EnterState keeps the owner and calls InitializeGUI
 * to spawn TrainingStatisticsPrefab under the owner's Anchor, and ExitState destroys what was
 * spawned.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.TeamViewStates.TrainingStates
{
    public class ShowTrainingStatistics : State<TrainingGUIProcessor>
    {
        private TrainingGUIProcessor _Owner;
        private GameObject localGORef;

        private static ShowTrainingStatistics _instance;

        public override StateIDs ID {
            get => StateIDs.TrainingStatistics;
            set => base.ID = value;
        }

        
        /// <summary>
        /// The constructor is private, so instances come only from Instance. A second construction
        /// while _instance is set leaves the field pointing at the first object.
        /// </summary>
        private ShowTrainingStatistics()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }

        public static ShowTrainingStatistics Instance {
            get {
                if (_instance == null)
                {
                    new ShowTrainingStatistics();
                }

                return _instance;
            }
        }

        public override void EnterState(TrainingGUIProcessor _owner)
        {
            _Owner = _owner;
            InitializeGUI();
        }

        /// <summary>
        /// The _owner argument is ignored; cleanup relies on localGORef from the last EnterState.
        /// </summary>
        public override void ExitState(TrainingGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }

        private void InitializeGUI()
        {
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.TrainingStatisticsPrefab, true, _Owner.GUIRef.Anchor);
        }
    }
}
