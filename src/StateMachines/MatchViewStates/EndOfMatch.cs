/*
 * Final state of the live-feed match view, held as a lazily created singleton. Entering it hands
 * the live-feed machine straight on to Idle. Its ExitState switches the match-day machine to the
 * report view and then destroys the live-feed GUI object.
 */
using StateMachines.GameMenuStates.MatchDayStates;
using UnityEngine;

namespace StateMachines.MatchViewStates
{
    public class EndOfMatch : State<MatchLiveFeedGUIProcessor>
    {
        private static EndOfMatch _instance;
        private MatchLiveFeedGUIProcessor _Owner;

        /// <summary>
        /// A second construction leaves the existing instance in place, and the new object goes
        /// unused.
        /// </summary>
        private EndOfMatch()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        public static EndOfMatch Instance
        {
            get
            {
                if (_instance == null)
                    new EndOfMatch();

                return _instance;
            }
        }

        public override void EnterState(MatchLiveFeedGUIProcessor _owner)
        {
            _Owner = _owner;
            _owner.stateMachine.ChangeState(Idle.Instance);
        }

        public override void ExitState(MatchLiveFeedGUIProcessor _owner)
        {
            _Owner = _owner;

            StateControl.Switch<MatchDayGUIProcessor>(
                SMUtils.Select<MatchDayGUIProcessor>(),
                MatchDayReportView.Instance
            );

            GameObject.Destroy(_Owner.GUIRef.gameObject);
        }
    }
}
