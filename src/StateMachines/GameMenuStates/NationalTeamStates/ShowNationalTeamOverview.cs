/*
 * Shows the national team overview for the national team processor. The state is a lazily created
 * singleton whose ID reads as NationalTeamOverview. EnterState spawns GUIRef.OverviewPrefab under
 * GUIRef.Anchor and stores it in _localGORef, and ExitState destroys it.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.NationalTeamStates
{
    public class ShowNationalTeamOverview : State<NationalTeamGUIProcessor>
    {
        private static ShowNationalTeamOverview _instance;

        NationalTeamGUIProcessor _Owner;

        GameObject _localGORef;

        private ShowNationalTeamOverview()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        public static ShowNationalTeamOverview Instance
        {
            get
            {
                if (_instance == null)
                    new ShowNationalTeamOverview();

                return _instance;
            }
        }

        public override StateIDs ID
        {
            get
            {
                return StateIDs.NationalTeamOverview;
            }
            set
            {
                base.ID = value;
            }
        }

        public override void EnterState(NationalTeamGUIProcessor _owner)
        {
            _Owner = _owner;

            _localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.OverviewPrefab, true, _Owner.GUIRef.Anchor);
        }

        /// <summary>
        /// Ignores its argument and destroys the object stored by the last EnterState, since one
        /// instance holds one reference.
        /// </summary>
        public override void ExitState(NationalTeamGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(_localGORef);
        }
    }
}
