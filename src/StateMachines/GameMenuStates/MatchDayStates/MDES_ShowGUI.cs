/*
 * Opens the end-of-match screens for the user's match day, or skips them. On entry it either jumps
 * straight to MatchDayKickerTrainingView, or spawns the end-screen HUD and starts the nested
 * MatchDayEndScreensGUIProcessor machine. That machine opens on the league table for league
 * matches and on the cup results otherwise. The Next button is then wired to move on to the
 * training view. Exit clears the nested processor's GUIRef and removes the HUD, either at once or
 * after a fade.
 */
using StateMachines.GameMenuStates.MatchDayStates.EndScreenStates;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using StateMachines.GameMenuStates.HomeStates;
using StateMachines.GameMenuStates;

namespace StateMachines.GameMenuStates.MatchDayStates
{
    public class MDES_ShowGUI : State<MatchDayGUIProcessor>
    {
        static MDES_ShowGUI _instance;
        MatchDayGUIProcessor _Owner;
        GameObject matchDayEndScreenHUD; // Only need to reference this here to destroy

        User currentUser;

        /// <summary>
        /// The setter stores the value in the base State's ID; the getter stays fixed.
        /// </summary>
        public override StateIDs ID { get { return StateIDs.MatchDayEndScreens; } set { base.ID = value; } }

        /// <summary>
        /// Only the first constructed object is stored, and the Instance getter builds it on first
        /// use, so the state keeps its fields across visits.
        /// </summary>
        MDES_ShowGUI()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        public static MDES_ShowGUI Instance
        {
            get
            {
                if (_instance == null)
                    new MDES_ShowGUI();

                return _instance;
            }
        }
        
        public override void EnterState(MatchDayGUIProcessor _owner)
        {
            SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.ShouldHUDCanvasGroupsBeAdjusted = true;
            _Owner = _owner;
            GameManager gameMgr = GameManager.Instance;
            // currentUser must be set before SkipState runs, since SkipState reads its settings.
            currentUser = gameMgr.GetCurrentUser();

            // Friendly and relegation matches never show end screens, and neither does a user who
            // has turned off the MatchEvaluation window; all three go straight on to training.
            if (this.SkipState() == true || gameMgr.Calendar.GetCurrentDate().Event == EventDefinitions.Season.MatchFriendly || gameMgr.Calendar.GetCurrentDate().Event == EventDefinitions.Season.MatchRelegation)
            {
                StateControl.Switch<MatchDayGUIProcessor>(this._Owner.stateMachine, MatchDayKickerTrainingView.Instance);
            }
            else
            {
                // The HUD prefab comes from the nested processor's Owner, and the spawned object
                // is kept so ExitState can remove it.
                matchDayEndScreenHUD = GUIUtilities.SpawnGUI(SMUtils.Select<MatchDayEndScreensGUIProcessor>().Owner.Prefab, true, _Owner.GUIRef.Anchor);

				if (gameMgr.Calendar.GetCurrentDate().Event == EventDefinitions.Season.MatchLeague)
				{
		             matchDayEndScreenHUD.GetComponent<MatchDayEndScreensGUI>().InitializeButtons();
                     StateControl.Switch<MatchDayEndScreensGUIProcessor>(SMUtils.Select<MatchDayEndScreensGUIProcessor>(), StateMachines.GameMenuStates.MatchDayStates.EndScreenStates.MDES_ShowLeagueTable.Instance);
			    }   
		        else
		        {
                     matchDayEndScreenHUD.GetComponent<MatchDayEndScreensGUI>().HideButtonGroup();
                     StateControl.Switch<MatchDayEndScreensGUIProcessor>(SMUtils.Select<MatchDayEndScreensGUIProcessor>(), StateMachines.GameMenuStates.MatchDayStates.EndScreenStates.MDES_ShowCupResults.Instance);
                }

                this.SetupNextButton(); 
            }
        }

        void SetupNextButton()
        {
            _Owner.GUIRef.NextButton.gameObject.SetActive(true);
            _Owner.GUIRef.NextButton.onClick.RemoveAllListeners();
            _Owner.GUIRef.NextButton.onClick.AddListener(() =>
            {
                StateControl.Switch<MatchDayGUIProcessor>(this._Owner.stateMachine, MatchDayKickerTrainingView.Instance);
            });

            _Owner.GUIRef.NextButton.interactable = true;
        }

        public override void ExitState(MatchDayGUIProcessor _owner)
        {
            // The end-screen processor's GUIRef is cleared before SMControl.CheckGUIRef runs, so
            // that check sees it empty.
            SMUtils.Select<MatchDayEndScreensGUIProcessor>().Owner.GUIRef = null;
            SMControl.Instance.CheckGUIRef();

            // With the dev override the HUD is destroyed at once. Otherwise the game frame canvas
            // fades out and FadeOut removes the HUD afterwards.
            if (DevOptions.OverrideAutomatedWeekRoutine == true)
            {
                Object.Destroy(matchDayEndScreenHUD);
            }
            else
            {
                SMUtils.Select<MatchDayGUIProcessor>().Owner.StartCoroutine<int>(GUIManager.Instance.MainCanvasAnim.FadeOutGameFrameCanvas());
                _owner.StartCoroutine<int>(FadeOut());
            }
        }

        IEnumerator FadeOut()
	    {
            // The HUD is faded and destroyed only when it exists and carries a CanvasGroup.
            // FadeCanvasGroup is awaited with 1, 0 and 0.3 before Destroy runs.
            if (matchDayEndScreenHUD != null && matchDayEndScreenHUD.GetComponent<CanvasGroup>() != null)
            {
		          yield return GUIUtilities.FadeCanvasGroup(1f, 0f, matchDayEndScreenHUD.GetComponent<CanvasGroup>(), 0.3f);
                 Object.Destroy(matchDayEndScreenHUD);
            }
        }

        bool SkipState()
        {
            return !currentUser.userSettings.MatchDayWindowOptions[Enums.Users.Settings.MatchDayWindows.MatchEvaluation];
        }
    }
}
