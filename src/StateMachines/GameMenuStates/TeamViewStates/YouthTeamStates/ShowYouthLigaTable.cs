/*
 * Youth-team sub-state for the youth league table. EnterState spawns CWLeagueView under the
 * owner's TeamAnchor and stores the result, and ExitState destroys it. A single lazily created
 * instance serves all entries, so localGORef holds the view from the latest entry.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.TeamViewStates.YouthTeamStates
{
    public class ShowYouthLigaTable : State<YouthTeamGUIProcessor>
    {
        private static ShowYouthLigaTable _instance;

        private YouthTeamGUIProcessor _Owner;

        private GameObject localGORef;

        public override StateIDs ID {
            get => StateIDs.YouthLeague;
            set => base.ID = value;
        }


        private ShowYouthLigaTable()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }

        public static ShowYouthLigaTable Instance {
            get {
                if (_instance == null)
                {
                    new ShowYouthLigaTable();
                }

                return _instance;
            }
        }

        public override void EnterState(YouthTeamGUIProcessor _owner)
        {
            _Owner = _owner;
            // The parent argument here is TeamAnchor, not the Anchor used by the team-view states.
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.CWLeagueView, true, _Owner.GUIRef.TeamAnchor);
        }

        public override void ExitState(YouthTeamGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
