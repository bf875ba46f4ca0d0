/*
 * Owns the options menu state machine, the options prefab and the live OptionsGUI, and links the
 * game menu settings processor in as a child machine.
 */
namespace StateMachines
{
    using System.Collections.Generic;
    using UnityEngine;

    public class OptionsGUIProcessor : MonoBehaviour, IStateMachineOwner<OptionsGUIProcessor>
    {
        public GameObject OptionsMenuPrefab;

        public OptionsGUI GUIRef;

        public GameMenuSettingsGUIProcessor gMSettingsProcessor;

        public StateMachine<OptionsGUIProcessor> stateMachine { get; set; }
        public OptionsGUIProcessor Value => this;


        public System.Type Type() => typeof(OptionsGUIProcessor);

        /// <summary>
        /// All Submachines are connected here.
        /// </summary>
        public void AddMachines(Dictionary<SMID, IStateMachine> machines)
        {
            // Adds the settings processor to the dictionary passed in, under
            // SMID.GameMenuSettingsView, making settings a submachine of options.
            SMUtils.CreateAndAddStateMachine(machines, this.gMSettingsProcessor, SMID.GameMenuSettingsView);
        }

    }
}
