/*
 * Declares the preseason training camp state for the training camp processor as a lazily created
 * singleton whose ID reads as PreseasonTrainingCamp. EnterState and ExitState have empty bodies,
 * so moving into or out of this state spawns nothing, destroys nothing and stores no owner.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.ClubStates
{
    public class ShowTrainingCamp : State<TrainingCampGUIProcessor>
    {
        private static ShowTrainingCamp _instance;

        TrainingCampGUIProcessor _Owner;

        GameObject localGORef;

        private ShowTrainingCamp()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        public static ShowTrainingCamp Instance
        {
            get
            {
                if (_instance == null)
                    new ShowTrainingCamp();

                return _instance;
            }
        }

        public override StateIDs ID
        {
            get
            {
                return StateIDs.PreseasonTrainingCamp;
            }
            set
            {
                base.ID = value;
            }
        }

        public override void EnterState(TrainingCampGUIProcessor _owner)
        {
        }

        public override void ExitState(TrainingCampGUIProcessor _owner)
        {
        }
    }

}
