/*
 * Opens the settings area. On enter it spawns the settings container prefab, points the nested
 * sub-menu control at the GameMenuSettingsGUIProcessor, and makes GameSettings the default
 * sub-state, the id ShowGameSettings answers to. Exiting only destroys the container.
 */
using UnityEngine;
using CoreSystem;

namespace StateMachines.GameMenuStates.OptionMenuStates
{
	public class ShowSettings:State<OptionsGUIProcessor>
	{
		#region Fields
		private static ShowSettings _instance;
		private OptionsGUIProcessor _Owner;
		private GameObject localGORef;

		#endregion

		#region Properties

		public override StateIDs ID { get { return StateIDs.Settings; } set { 
			base.ID = value; }
		}

		#endregion

		#region Constructors

		private ShowSettings()
		{
			if (_instance != null)
			{
				return;
			}
			_instance = this;
		}
		public static ShowSettings Instance
		{
			get {
				if (_instance == null)
				{
					new ShowSettings();
				}
				return _instance;
			}
		}

		#endregion

		#region StateMachine
		public override void EnterState (OptionsGUIProcessor _owner) {
			_Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.gMSettingsProcessor.GameMenuSettingsPrefab, true, _Owner.GUIRef.gameObject.transform, null);

            // The settings processor comes from SMUtils rather than _Owner, and the same lookup
            // feeds both the sub-navigation setup and the default-state call.
            SubSubMenuButtonControl menuControl = SMUtils.Select<GameMenuSettingsGUIProcessor>().Owner.GUIRef.NestedSubMenuControl;
            
            menuControl.SetupSubNavigationWindow(SMUtils.Select<GameMenuSettingsGUIProcessor>());
            // Sub-navigation is set up before the default state is chosen.
            StateControl.DefaultState(menuControl, SMUtils.Select<GameMenuSettingsGUIProcessor>(), StateIDs.GameSettings);
        }

		public override void ExitState (OptionsGUIProcessor _owner) {
			GUIUtilities.DestroyGUI (localGORef);
		}
		#endregion		
	}
}
