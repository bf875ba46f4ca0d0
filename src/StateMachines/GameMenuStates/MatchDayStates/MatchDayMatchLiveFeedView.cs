/*
 * Runs the live match feed step of the match day. With auto-calculation on, it hands over straight
 * to MatchDayReportView. Otherwise it initialises the match engine and match-day processors, hides
 * the match-day GUI object while the feed runs, and sets Next to move to the report. Leaving fades
 * the game frame canvas back in.
 */
using UnityEngine.UI;

namespace StateMachines.GameMenuStates.MatchDayStates
{
    public class MatchDayMatchLiveFeedView : State<MatchDayGUIProcessor>
    {
        static MatchDayMatchLiveFeedView _instance;
        MatchDayGUIProcessor _Owner;

        MatchDayMatchLiveFeedView()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        public static MatchDayMatchLiveFeedView Instance
        {
            get
            {
                if (_instance == null)
                    new MatchDayMatchLiveFeedView();

                return _instance;
            }
        }

        public override void EnterState(MatchDayGUIProcessor _owner)
        {
            _Owner = _owner;
            
            if (GameManager.Instance.MatchMgr.IsAutoCalculateOn == true)
            {
                StateControl.Switch<MatchDayGUIProcessor>(this._Owner.stateMachine, MatchDayReportView.Instance, false, true, false);
                // Returning here keeps the Next button wiring, the processor initialisation and
                // the GUI hiding from running after the switch.
                return;
	        }
            

            _Owner.GUIRef.NextButton.onClick.RemoveAllListeners();
            _Owner.GUIRef.NextButton.onClick.AddListener(() =>
            {
                _owner.stateMachine.ChangeState(MatchDayReportView.Instance);
                
            });

            SMUtils.Select<MatchEngineProcessor>().Owner.Initialize();
            SMUtils.Select<MatchDayGUIProcessor>().Owner.Initialize();
           
            // MatchDayReportView sets this object active again on entry.
            _Owner.GUIRef.gameObject.SetActive(false);
        }

        public override void ExitState(MatchDayGUIProcessor _owner)
        {
            SMUtils.Select<GameGUIProcessor>().Value.GUIRef.StartCoroutine(GUIManager.Instance.MainCanvasAnim.FadeInGameFrameCanvas());
            
        }
    }
}
