/*
 * Shows the cup-round results screen inside the match-day end-screen state machine, as a lazily
 * created singleton state. Entering spawns the cup results prefab under the owner's anchor and
 * initialises it with the user club's current cup. Exiting destroys that spawned object, so
 * localGORef holds one screen between the two calls.
 */
using StateMachines.GameMenuStates.MatchDayStates.EndScreenStates;
using UnityEngine;
using UnityEngine.EventSystems;

namespace StateMachines.GameMenuStates.MatchDayStates.EndScreenStates
{
    public class MDES_ShowCupResults : State<MatchDayEndScreensGUIProcessor>
    {
        static MDES_ShowCupResults _instance;
        MatchDayEndScreensGUIProcessor _Owner;
        GameObject localGORef;

        public override StateIDs ID { get { return StateIDs.MDESLeagueTable; } set { base.ID = value; } }

        MDES_ShowCupResults()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        public static MDES_ShowCupResults Instance
        {
            get
            {
                if (_instance == null)
                    new MDES_ShowCupResults();

                return _instance;
            }
        }

        public override void EnterState(MatchDayEndScreensGUIProcessor _owner)
        {
            SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.ShouldHUDCanvasGroupsBeAdjusted = true;
            _Owner = _owner;
            
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.MDESCupResults, true, _Owner.GUIRef.Anchor);
            localGORef.GetComponent<MatchDayCupRoundResultsGUI>().InitGUI(GetCurrentCup());
        }

        private CompetitionBase GetCurrentCup()
        {
            // CurrentAMCup takes priority: when the club holds both cups, the AM cup is shown.
            // When it holds neither, CurrentNatCup's null is passed on to InitGUI.
            Club UserClub = GameManager.Instance.GetClubOfCurrentUser();

            // Set current cup as Init value
            if (UserClub.CurrentAMCup != null) return UserClub.CurrentAMCup;
            else return UserClub.CurrentNatCup;
        }

        public override void ExitState(MatchDayEndScreensGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
