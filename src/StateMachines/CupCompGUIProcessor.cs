/*
 * Owner object for the cup competition GUI state machine, exposing itself as Value and its type,
 * and holding the live CupCompGUI in GUIRef plus per-cup index fields that default to 2.
 */
namespace StateMachines
{
    using UnityEngine;

    public class CupCompGUIProcessor : MonoBehaviour, IStateMachineOwner<CupCompGUIProcessor>
    {
        public CupCompGUI GUIRef;

        /// <summary>
        /// current index: show european cup (2) oder national cup(1)?
        /// </summary>
        public int AmCupIndex = 2;
        public int NatCupIndex = 2;

        public StateMachine<CupCompGUIProcessor> stateMachine { get; set; }
        public CupCompGUIProcessor Value => this;


        public System.Type Type() => typeof(CupCompGUIProcessor);

    }
}
