/*
 * Shows the national team competitions page. One lazily created instance serves every entry.
 * EnterState spawns GUIRef.CompetitionsPrefab under GUIRef.Anchor and keeps it in _localGORef, and
 * ExitState destroys that object. The overview, squad and statistics states use the same anchor.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.NationalTeamStates
{
    public class ShowNationalTeamCompetitions : State<NationalTeamGUIProcessor>
    {
        private static ShowNationalTeamCompetitions _instance;

        NationalTeamGUIProcessor _Owner;

        GameObject _localGORef;

        private ShowNationalTeamCompetitions()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        public static ShowNationalTeamCompetitions Instance
        {
            get
            {
                if (_instance == null)
                    new ShowNationalTeamCompetitions();

                return _instance;
            }
        }

        public override StateIDs ID
        {
            get
            {
                return StateIDs.NationalTeamCompetitions;
            }
            set
            {
                base.ID = value;
            }
        }

        public override void EnterState(NationalTeamGUIProcessor _owner)
        {
            _Owner = _owner;

            // All four national team states parent their views to this same Anchor, so the one
            // that is currently entered fills that spot.
            _localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.CompetitionsPrefab, true, _Owner.GUIRef.Anchor);
        }

        public override void ExitState(NationalTeamGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(_localGORef);
        }
    }
}
