/*
 * Owns the game menu settings state machine, holding the settings prefab and the
 * GameMenuSettingsGUI that registers itself in GUIRef while it exists.
 */
namespace StateMachines
{
    using UnityEngine;

    public class GameMenuSettingsGUIProcessor : MonoBehaviour, IStateMachineOwner<GameMenuSettingsGUIProcessor>
    {
        public GameObject GameMenuSettingsPrefab;
        public GameMenuSettingsGUI GUIRef;

        public StateMachine<GameMenuSettingsGUIProcessor> stateMachine { get; set; }
        public GameMenuSettingsGUIProcessor Value => this;


        public System.Type Type() => typeof(GameMenuSettingsGUIProcessor);

    }
}
