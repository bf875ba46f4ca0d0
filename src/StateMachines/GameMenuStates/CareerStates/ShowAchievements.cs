/*
 * Opens the achievements area of the career menu and starts its nested navigation. EnterState
 * spawns the career owner's TrainerAchievements prefab at CareerAnchor. It then fetches the
 * AchievementsGUIProcessor through SMUtils.Select, sets up that processor owner's
 * NestedSubMenuControl for it, and hands StateIDs.TrainerAchievements to
 * StateControl.DefaultState. ExitState destroys only the career object that was spawned.
 */
using UnityEngine;
namespace StateMachines.GameMenuStates.CareerStates
{
    public class ShowAchievements : State<CareerGUIProcessor>
    {
        private static ShowAchievements _instance;

        CareerGUIProcessor _Owner;

        GameObject localGORef;

        private ShowAchievements()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        public static ShowAchievements Instance
        {
            get
            {
                if (_instance == null)
                    new ShowAchievements();

                return _instance;
            }
        }

        public override StateIDs ID
        {
            get
            {
                return StateIDs.Achievements;
            }
            set
            {
                base.ID = value;
            }
        }

        public override void EnterState(CareerGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.TrainerAchievements, true, _Owner.GUIRef.CareerAnchor);

            var achPMOwner = SMUtils.Select<AchievementsGUIProcessor>().Owner;

            achPMOwner.GUIRef.NestedSubMenuControl.SetupSubNavigationWindow(SMUtils.Select<AchievementsGUIProcessor>());
            // This runs after SetupSubNavigationWindow, so the default state is chosen on a
            // control already set up for the same processor.
            StateControl.DefaultState(achPMOwner.GUIRef.NestedSubMenuControl, SMUtils.Select<AchievementsGUIProcessor>(), StateIDs.TrainerAchievements);
        }

        public override void ExitState(CareerGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }

}
