using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;

namespace StateMachines.GameMenuStates.MatchDayStates
{
    /// <summary>
    /// Last state of the match-day chain. It books nothing itself; it resets per-match data,
    /// refreshes the league table and runs the week routine before handing over to the home ticker.
    /// </summary>
    public class MatchDayFinished : State<MatchDayGUIProcessor>
    {
        static MatchDayFinished _instance;
        MatchDayGUIProcessor _Owner;
        private GameObject Object;
        private GameGUI gGui;

        /// <summary>
        /// The first constructed instance becomes the singleton; later constructions leave it
        /// unchanged.
        /// </summary>
        MatchDayFinished()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        public static MatchDayFinished Instance
        {
            get
            {
                if (_instance == null)
                    new MatchDayFinished();

                return _instance;
            }
        }
        
        /// <summary>
        /// This State should ALWAYS be entered (even in preview mode) as the results are used at several places elsewhere in the game (i.e. userPosition is always set in the LeagueTable regardless whether this 
        /// State is visited or not)
        /// </summary>
        /// <param name="_owner"></param>
        public override void EnterState(MatchDayGUIProcessor _owner)
        {
            // Run this before anything else so both navigation buttons are back in their normal
            // state for the new week.
            SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.ResetCanvasGroups(); // Trigger both buttons in BL in case the Navigation transitioned into HO during the previous MatchDay
            _Owner = _owner;
            
            Debug.Log("<color=yellow>Matchday finished</color>");
            gGui = SMUtils.Select<GameGUIProcessor>().Owner.GUIRef;

            // If the main canvas group is still disabled on entry, input on the main canvas stays
            // blocked, so both it and the anchor's group are switched back on.
            if (GUIManager.Instance.RefLib.MainCanvas.GetComponent<CanvasGroup>().enabled == false)
            {
                Debug.Log("Todo: When does the MainCanvas CanvasGroup get disabled -> somewhere between MatchDayLineUpView and MatchLiveFeed Prefab instatiation. Only if Interactive MatchDay is enabled. Might be GridScript DeactivateCanvasGroups(). ");
                GUIManager.Instance.RefLib.MainCanvas.GetComponent<CanvasGroup>().enabled = true;
                GUIManager.Instance.RefLib.MainCanvasAnchor.GetComponent<CanvasGroup>().enabled = true;
	        }


            // Must be set in here as well (when Interactive MatchDay is OFF and there is no Match Table with InitGUI method, the flag would not have been set to true otherwise)
            _Owner.GUIRef.MatchMgr.IsMatchDataForNextPairingUIAvailable = true;



            
                // The coroutine runs on the game GUI object, not on the match-day owner, so the
                // week routine keeps running after this state machine moves on.
                var coroutine = gGui.StartCoroutine<int>(AutomaticNextClick());
                CoreUtils.CoroutineExceptionHandling("Does fadein work", coroutine, _Owner);
            

            // The table is refreshed here and again in GoToHomeTickerState, so it is up to date
            // whether or not the routine below finishes.
            SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.UpdateLeagueTable();

            // The user cannot press Next while the automatic routine is running; the routine
            // itself navigates away.
            _Owner.GUIRef.NextButton.interactable = false;

            // The coach's career counters take the user's match of this match day.
            GameManager.Instance.GetCoachOfCurrentUser().CountMatch(_Owner.GUIRef.MatchMgr.UserMatchData);

            // Make sure the MatchDayData singleton is reset before the next MatchDay
            _Owner.GUIRef.MatchMgr.MatchDayData.Reset();
            // Reset happens after the finance and report states have read MatchDayData, so it must
            // stay at the end of this state.
            GameManager.Instance.GetCurrentUser().userSettings.ResetActiveLineUpUsageBonus();

            SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.TriggerWeekCycleOfficeButtonOnce = false;

        }

        void FadeInGameFrame()
        {
            var coroutine = _Owner.StartCoroutine<int>(FadeIn());
            CoreUtils.CoroutineExceptionHandling("Does fadein work", coroutine, _Owner);
        }

        IEnumerator FadeIn()
	    {
            Debug.Log("FadeIn");
            yield return GUIManager.Instance.MainCanvasAnim.FadeInGameFrameCanvas();

	    }

        public override void ExitState(MatchDayGUIProcessor _owner)
        {
            Debug.Log("Exited MatchDayFinished State");
        }

        public override void UpdateState(MatchDayGUIProcessor _owner)
        {
            Debug.Log("This state should be visited once...");
        }
        /// <summary>
        /// Queues a switch to the ticker and then fires the home navigation button, so the queued
        /// action runs as part of that click. The queue is cleared first so stale actions from
        /// earlier screens cannot run.
        /// </summary>
        void GoToHomeTickerState()
        {
            gGui.ResetButtonQueues();

            if (GameManager.Instance.GetCurrentUser().userSettings.WeekRoutineOptions[Enums.Users.Settings.WeekRoutine.StartWeekInManagerOffice] == true)
                gGui.TryToOpenOffice(false);


            // The next match must be set before its texts are written, or the texts show the match
            // just played.
            GameManager.Instance.NextMatchHelper.SetNextMatch(GameManager.Instance.GetClubOfCurrentUser());
            gGui.SetNextMatchupTexts();

            gGui.UpdateLeagueTable();

           


            // And switch to the Ticker in the Homestates
            System.Action BtnAction = (() =>
            {
                SMUtils.ReverseSwitchToState(SMUtils.Select<HomeGUIProcessor>(), StateMachines.GameMenuStates.HomeStates.ShowTicker.Instance, StateIDs.Ticker);
            });
            gGui.EnqBtnAction(SMID.HomeView, BtnAction);


            gGui.NavigationControl.Navigation[SMID.HomeView].onClick.Invoke();
        }
        

        /// <summary>
        /// With the dev override on, the user is sent home at once and the Next click is simulated.
        /// Otherwise Phase1 of the turn finishes first and only then does the user go home. The
        /// game frame fades in last in both cases.
        /// </summary>
        IEnumerator AutomaticNextClick()
	    {
            if (DevOptions.OverrideAutomatedWeekRoutine == true)
            {
                GoToHomeTickerState();
                yield return DevOptions.ClickNextButton();
                
            }
            else
            {
                
           
                // This is the entry point to "Automatic_Phase1_PhaseA", which is part of the WeekCycleRoutine called in Phase1
                GameManager.Instance.TurnEventMgr.OverrideStop = true;
                // OverrideStop is set before Phase1 is awaited; navigating before Phase1 completes
                // would show stale week data.
                yield return SMUtils.Select<TurnProcessor>().Owner.TheTurn.Phase1();

                GoToHomeTickerState();
                gGui.BtnWeekCycleGoToOffice.gameObject.SetActive(false);
            }

           

            yield return FadeIn();

            

        }


    }
}
