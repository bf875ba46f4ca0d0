/*
 * A state whose enter and exit hooks are empty, so moving the engine into it runs none of the
 * calculations of the other match states. Like them, it is reached through a singleton that the
 * private constructor fills on first use.
 */
using UnityEngine.Events;
using StateMachines.MatchViewStates;
using UnityEngine;

namespace StateMachines.MatchStates
{
    public class Idle : State<MatchEngineProcessor>
    {
        private static Idle _instance;

        private MatchEngineProcessor _Owner;

        /// <summary>
        /// This class is a singleton.
        /// </summary>
        /// <returns>The Instance of this class.</returns>
        public static Idle Instance
        {
            get
            {
                if (_instance == null)
                {
                    new Idle();
                }
                return _instance;
            }
        }

        private Idle()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }

        public override void EnterState(MatchEngineProcessor _owner)
        {
        }

        public override void ExitState(MatchEngineProcessor _owner)
        {
        }
    }
}
