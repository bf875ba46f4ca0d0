/*
 * Shows the national team statistics page through one lazily created state. Unlike its sibling
 * states, the ID here is held in a field that the setter changes. EnterState spawns
 * GUIRef.StatisticsPrefab under GUIRef.Anchor and keeps it, and ExitState destroys it.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.NationalTeamStates
{
    public class ShowNationalTeamStatistics : State<NationalTeamGUIProcessor>
    {
        private static ShowNationalTeamStatistics _instance;

        NationalTeamGUIProcessor _Owner;

        GameObject _localGORef;

        /// <summary>
        /// Starts as NationalTeamStatistics, and the getter and setter both use this field. For
        /// example, after ID is set to NationalTeamSquad, reading ID returns NationalTeamSquad for
        /// the shared instance.
        /// </summary>
        StateIDs _id = StateIDs.NationalTeamStatistics;

        private ShowNationalTeamStatistics()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        public static ShowNationalTeamStatistics Instance
        {
            get
            {
                if (_instance == null)
                    new ShowNationalTeamStatistics();

                return _instance;
            }
        }

        public override StateIDs ID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public override void EnterState(NationalTeamGUIProcessor _owner)
        {
            _Owner = _owner;

            _localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.StatisticsPrefab, true, _Owner.GUIRef.Anchor);
        }

        public override void ExitState(NationalTeamGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(_localGORef);
        }
    }
}
