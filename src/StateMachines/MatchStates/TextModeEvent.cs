/*
 * Walks a text-mode node graph inside the match engine, one node per UpdateState. A text node logs
 * its text and moves to a node from its first pool. Any other node picks its successor itself.
 * When the current node becomes null, the engine changes to TackleCalculation. The text-mode
 * manager and current node are filled lazily on entry and kept on the single instance, so a
 * finished walk restarts from the root on the next entry.
 */
using System.Reflection;

namespace StateMachines.MatchStates
{
    using System.Diagnostics;
    using UnityEngine;
    using Debug = UnityEngine.Debug;

    public class TextModeEvent : State<MatchEngineProcessor>
    {
        private static TextModeEvent m_Instance;

        /// <summary>
        /// Declared with a private setter, but this class never assigns it; the owner comes in as
        /// each method's parameter.
        /// </summary>
        public MatchEngineProcessor Owner { get; private set; }

        /// <summary>
        /// Null means the walk is finished or not yet started. EnterState resets it to the root
        /// only when it is null.
        /// </summary>
        private TextModeNode CurrentNode;

        // Access this object to invoke TextMode specific stuff if needed.
        private TextMode _textModeReference;

        /// <summary>
        /// Helper to retrieve the name of the method that called this helper.
        /// </summary>
        /// <returns></returns>
        public static string CurrentMethod()
        {
            // Frame 0 is this helper and frame 1 its caller, so called from EnterState it returns
            // "EnterState".
            return new StackTrace().GetFrame(1).GetMethod().Name;
        }

        private TextModeEvent()
        {
            if (m_Instance != null)
            {
                return;
            }

            m_Instance = this;
        }

        public static TextModeEvent Instance
        {
            get
            {
                // On the first call the constructor stores the new object in m_Instance, so both
                // branches return the same instance.
                return m_Instance ?? new TextModeEvent();
            }
        }

        public override void EnterState(MatchEngineProcessor _owner)
        {
            /* Get a reference to the text mode manager of the MatchManager */
            if (_textModeReference == null)
            {
               // Fetched only once and then kept for the life of the single instance.
               _textModeReference = GameManager.Instance.MatchMgr.TextModeManager;
            }

            Debug.Log($"{MethodBase.GetCurrentMethod().DeclaringType}.{CurrentMethod()}");
            if (CurrentNode == null)
            {
                CurrentNode = _textModeReference.RootNode;
            }
        }

        public override void ExitState(MatchEngineProcessor _owner)
        {
            Debug.Log($"{MethodBase.GetCurrentMethod().DeclaringType}.{CurrentMethod()}");
        }

        public override void UpdateState(MatchEngineProcessor _owner)
        {
            base.UpdateState(_owner);

            if (CurrentNode != null)
            {
                if (CurrentNode.IsTextNode)
                {
                    Debug.Log($"TextMode: {CurrentNode.Text}");
                    // Takes the first pool of the text node and passes null as the second
                    // argument, as it stands.
                    CurrentNode = _textModeReference.GetPoolNode(CurrentNode.Pools[0], null);
                }
                else
                {
                    CurrentNode = CurrentNode.SelectNextNode();
                }
            }
            else
            {
                // Reached on the update after the walk ends; CurrentNode stays null, so the next
                // EnterState starts again from RootNode.
                _owner.stateMachine.ChangeState(TackleCalculation.Instance);
            }
        }
    }
}
