/*
 * Owns the stadium view state machine, keeping the stadium prefab, the StadiumGUI that sets GUIRef
 * during its lifetime, and a loading progress string.
 */
namespace StateMachines
{
    using UnityEngine;

    public class StadiumGUIProcessor : MonoBehaviour, IStateMachineOwner<StadiumGUIProcessor>
    {
        public GameObject StadiumMenuPrefab;

        public StadiumGUI GUIRef;
        public string LoadingProgress;

        public StateMachine<StadiumGUIProcessor> stateMachine { get; set; }
        public StadiumGUIProcessor Value => this;


        public System.Type Type() => typeof(StadiumGUIProcessor);

    }
}
