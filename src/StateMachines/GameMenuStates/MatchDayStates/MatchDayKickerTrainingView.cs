/*
 * Shows the match training results as the step between the end screens and MatchDayFinished. It
 * switches on to MatchDayFinished at once when preview mode is on, when the user's Training window
 * is off, or when the user's match was aborted with an abort value below 1. Otherwise it spawns
 * the training result pop-up and makes Next lead to MatchDayFinished.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.MatchDayStates
{
    public class MatchDayKickerTrainingView : State<MatchDayGUIProcessor>
    {
        static MatchDayKickerTrainingView _instance;
        MatchDayGUIProcessor _Owner;
        private GameObject Object;

        MatchDayKickerTrainingView()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        public static MatchDayKickerTrainingView Instance
        {
            get
            {
                if (_instance == null)
                    new MatchDayKickerTrainingView();

                return _instance;
            }
        }

        public override void EnterState(MatchDayGUIProcessor _owner)
        {
            _Owner = _owner;

            if (SettingsService.IsPreviewModeOn ||
                GameManager.Instance.GetCurrentUser().userSettings.MatchDayWindowOptions[Enums.Users.Settings.MatchDayWindows.Training] == false ||
                (GameManager.Instance.MatchMgr.UserMatchData.MatchAbort.Key == true && GameManager.Instance.MatchMgr.UserMatchData.MatchAbort.Value < 1)
           )
	        {
                StateControl.Switch<MatchDayGUIProcessor>(this._Owner.stateMachine, MatchDayFinished.Instance); // Go directly to next
            }
                
            else
            {
                // Disable home custom HUD image
                _owner.GUIRef.Anchor.parent.GetChild(0).gameObject.SetActive(false);

                // Old listeners are removed first, so Next triggers only this switch and not the
                // one MDES_ShowGUI added to the same button.
                _Owner.GUIRef.NextButton.onClick.RemoveAllListeners();
                _Owner.GUIRef.NextButton.onClick.AddListener(() =>
                {
                    StateControl.Switch<MatchDayGUIProcessor>(this._Owner.stateMachine, MatchDayFinished.Instance);
                });
                _Owner.GUIRef.NextButton.interactable = true;

                Object = GUIUtilities.SpawnGUI(GUIManager.Instance.PopUpMgr.MatchTrainingResult, true, _Owner.GUIRef.Anchor);
                TrainingCampResultPopUp trainingResScript = Object.GetComponent<TrainingCampResultPopUp>();
                
                // The pop-up's own back button is hidden, leaving the Next button as the only way
                // out.
                trainingResScript.BtnBack.gameObject.SetActive(false);
                trainingResScript.DisplayMatchTrainingTable();           
            }
        }

        public override void ExitState(MatchDayGUIProcessor _owner)
        { 
            // Pool.Destroy takes whatever pop-up EnterState last spawned into Object.
            Pool.Destroy(Object);
        }
    }
}
