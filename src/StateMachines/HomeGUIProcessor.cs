/*
 * Owns the home view state machine and advances it every frame from Update; GUIRef is set and
 * cleared by HomeGUI during its lifetime.
 */
namespace StateMachines
{
    using UnityEngine;

    public class HomeGUIProcessor : MonoBehaviour, IStateMachineOwner<HomeGUIProcessor>
    {
        public GameObject HomeViewPrefab;
        public HomeGUI GUIRef;

        public StateMachine<HomeGUIProcessor> stateMachine { get; set; }
        public HomeGUIProcessor Value => this;

        private void Update()
        {
            stateMachine.Update();
        }

        public System.Type Type() => typeof(HomeGUIProcessor);



    }
}
