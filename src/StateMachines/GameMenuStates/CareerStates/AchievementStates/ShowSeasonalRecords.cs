/*
 * Shows the seasonal records page under the achievements processor. EnterState spawns
 * GUIRef.SeasonalRecords beneath GUIRef.Anchor and remembers it in localGORef, and ExitState
 * destroys it. The state is a single instance made on first use of Instance and reused for every
 * owner.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.CareerStates.AchievementStates
{
    public class ShowSeasonalRecords : State<AchievementsGUIProcessor>
    {
        private static ShowSeasonalRecords _instance;

        AchievementsGUIProcessor _Owner;

        GameObject localGORef;

        private ShowSeasonalRecords()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        public static ShowSeasonalRecords Instance
        {
            get
            {
                if (_instance == null)
                    new ShowSeasonalRecords();

                return _instance;
            }
        }

        /// <summary>
        /// The getter always returns SeasonalRecords; the setter writes to the base property, which
        /// this getter never reads.
        /// </summary>
        public override StateIDs ID
        {
            get
            {
                return StateIDs.SeasonalRecords;
            }
            set
            {
                base.ID = value;
            }
        }

        public override void EnterState(AchievementsGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.SeasonalRecords, true, _Owner.GUIRef.Anchor);
        }

        public override void ExitState(AchievementsGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
