/*
 * Team-view state for training. Entering spawns CWTrainingView under the owner's Anchor, registers
 * the TrainingGUIProcessor on its nested sub-menu control and selects StateIDs.TrainingLongterm,
 * the ID of ShowTrainingLongTerm, as the first sub-tab. Exiting destroys only the object spawned
 * here.
 */
using StateMachines.GameMenuStates.TeamViewStates.TrainingStates;
using UnityEngine;

namespace StateMachines.GameMenuStates.TeamViewStates
{
    public class ShowTraining : State<TeamGUIProcessor>
    {
        private static ShowTraining _instance;

        private TeamGUIProcessor _Owner;

        private GameObject localGORef;

        public override StateIDs ID {
            get => StateIDs.Training;
            set => base.ID = value;
        }


        private ShowTraining()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }

        /// <summary>
        /// Lazily creates the one shared instance. The getter ignores the result of the new
        /// expression and reads the field that the constructor set.
        /// </summary>
        public static ShowTraining Instance {
            get {
                if (_instance == null)
                {
                    new ShowTraining();
                }

                return _instance;
            }
        }

        public override void EnterState(TeamGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.CWTrainingView, true, _Owner.GUIRef.Anchor);

            // Setting state machine
            SMUtils.Select<TrainingGUIProcessor>().Owner.GUIRef.NestedSubMenuControl.SetupSubNavigationWindow<TrainingGUIProcessor>(SMUtils.Select<TrainingGUIProcessor>());
            StateControl.DefaultState(SMUtils.Select<TrainingGUIProcessor>().Owner.GUIRef.NestedSubMenuControl, SMUtils.Select<TrainingGUIProcessor>(), StateIDs.TrainingLongterm);
        }

        public override void ExitState(TeamGUIProcessor _owner)
        {
            // localGORef is not cleared, so it refers to the destroyed object until the next
            // EnterState replaces it.
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
