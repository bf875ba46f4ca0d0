/*
 * Shows the trainer achievements page of the achievements sub-menu. Instance lazily builds the one
 * shared object. EnterState spawns GUIRef.TrainerAchievements under GUIRef.Anchor and stores it in
 * localGORef, and ExitState destroys that object.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.CareerStates.AchievementStates
{
    public class ShowTrainerAchievements : State<AchievementsGUIProcessor>
    {
        private static ShowTrainerAchievements _instance;

        AchievementsGUIProcessor _Owner;

        GameObject localGORef;

        private ShowTrainerAchievements()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        public static ShowTrainerAchievements Instance
        {
            get
            {
                if (_instance == null)
                    new ShowTrainerAchievements();

                return _instance;
            }
        }

        public override StateIDs ID
        {
            get
            {
                return StateIDs.TrainerAchievements;
            }
            set
            {
                base.ID = value;
            }
        }

        /// <summary>
        /// StateIDs.TrainerAchievements, the ID reported here, is the one ShowAchievements passes
        /// to StateControl.DefaultState for this processor, so this is the page reached when the
        /// achievements view opens.
        /// </summary>
        public override void EnterState(AchievementsGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.TrainerAchievements, true, _Owner.GUIRef.Anchor);
        }

        public override void ExitState(AchievementsGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }

}
