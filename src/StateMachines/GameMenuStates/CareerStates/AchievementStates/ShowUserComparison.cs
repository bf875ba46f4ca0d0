/*
 * Shows the user comparison page of the achievements sub-menu with one lazily created state
 * object. EnterState stores the owner, spawns GUIRef.UserComparison under GUIRef.Anchor and keeps
 * the result, and ExitState destroys it.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.CareerStates.AchievementStates
{
    public class ShowUserComparison : State<AchievementsGUIProcessor>
    {
        private static ShowUserComparison _instance;

        AchievementsGUIProcessor _Owner;

        GameObject localGORef;

        private ShowUserComparison()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        public static ShowUserComparison Instance
        {
            get
            {
                if (_instance == null)
                    new ShowUserComparison();

                return _instance;
            }
        }

        public override StateIDs ID
        {
            get
            {
                return StateIDs.UserComparison;
            }
            set
            {
                base.ID = value;
            }
        }

        public override void EnterState(AchievementsGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.UserComparison, true, _Owner.GUIRef.Anchor);
        }

        /// <summary>
        /// The passed owner is not read; the object destroyed is whatever localGORef holds from the
        /// most recent EnterState, so this must follow an EnterState call.
        /// </summary>
        public override void ExitState(AchievementsGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }

}
