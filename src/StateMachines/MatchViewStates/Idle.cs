/*
 * Do-nothing resting state for the live-feed GUI machine, entered after the end-of-match and
 * trainer-speech states. It is a lazily created singleton whose enter and exit hooks have no
 * effect.
 */
using UnityEngine;

namespace StateMachines.MatchViewStates
{
    public class Idle : State<MatchLiveFeedGUIProcessor>
    {
        private static Idle _instance;
        private MatchLiveFeedGUIProcessor _Owner;

        private Idle()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        public static Idle Instance
        {
            get
            {
                if (_instance == null)
                    new Idle();

                return _instance;
            }
        }

        public override void EnterState(MatchLiveFeedGUIProcessor _owner)
        {
        }
        public override void ExitState(MatchLiveFeedGUIProcessor _owner)
        { }
    }
}
