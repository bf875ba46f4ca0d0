/*
 * Shows the national cup statistics. Entering spawns CWNatCupView and hands its ButtonToMenuRef to
 * the owner's AltSubMenuButtonControl. It then initialises that control with this state's ID, the
 * national cup's current match-day count and the last viewed phase.
 */
using UnityEngine;
using Utils;

namespace StateMachines.GameMenuStates.StatisticsStates.CupCompetitionStates
{
    public class ShowNatCup : State<CupCompGUIProcessor>
    {
        // Singleton
        private static ShowNatCup _instance;
        CupCompGUIProcessor _Owner; // Reference to the StateMachine
        private GameObject localGORef;
        /// <summary>
        /// The getter always returns StatsNatCup, and that is the ID given to the sub-menu control.
        /// </summary>
        public override StateIDs ID
        {
            get
            {
                return StateIDs.StatsNatCup;
            }
            set
            {
                base.ID = value;
            }
        }
        /// <summary>
        /// Passed to the sub-menu control on each entry; since the state is a singleton, a value
        /// set by other code persists across visits.
        /// </summary>
        public int LastViewedPhase { get; set; }

        private ShowNatCup()
        {
            if (_instance != null) return;
            _instance = this;
        }
        public static ShowNatCup Instance
        {
            get
            {
                if (_instance == null)
                    new ShowNatCup();

                return _instance;
            }
        }

        public override void EnterState(CupCompGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.CWNatCupView, true, _Owner.GUIRef.CompAnchor);
            // RefLists is taken from the freshly spawned view before InitializeGUI runs on the
            // same control.
            _Owner.GUIRef.GetComponent<AltSubMenuButtonControl>().RefLists = localGORef.GetComponent<ButtonToMenuRef>();
            _Owner.GUIRef.GetComponent<AltSubMenuButtonControl>().InitializeGUI(ID, GameManager.Instance.CompetitionMgr.TheNatCup.GetCurrentMatchDayCount(), LastViewedPhase);
        }
        public override void ExitState(CupCompGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
