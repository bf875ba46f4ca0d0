/*
 * Owns the national team view state machine, steps it each frame in Update, and keeps the prefab
 * and the NationalTeamGUI that registers itself while alive.
 */
namespace StateMachines
{
    using UnityEngine;

    public class NationalTeamGUIProcessor : MonoBehaviour, IStateMachineOwner<NationalTeamGUIProcessor>
    {
        public GameObject NationalTeamViewPrefab;
        public NationalTeamGUI GUIRef;

        public StateMachine<NationalTeamGUIProcessor> stateMachine { get; set; }
        public NationalTeamGUIProcessor Value => this;

        private void Update()
        {
            stateMachine.Update();
        }

        public System.Type Type() => typeof(HomeGUIProcessor);
    }
}
