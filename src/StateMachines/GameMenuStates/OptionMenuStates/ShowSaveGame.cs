/*
 * Shows the save-game screen by spawning its prefab on enter and destroying it on exit. Setup of
 * the spawned SaveGameView runs in a coroutine started on the owner, so it can continue over
 * several frames after EnterState returns.
 */
using UnityEngine;
using System.Collections;

namespace StateMachines.GameMenuStates.OptionMenuStates
{
	public class ShowSaveGame:State<OptionsGUIProcessor>
	{
		#region Fields
		private static ShowSaveGame _instance;
		private OptionsGUIProcessor _Owner;
		private GameObject localGORef;

		#endregion

		#region Properties

		public override StateIDs ID { get { return StateIDs.SaveGames; } set { 
			base.ID = value; }
		}

		#endregion

		#region Constructors

		private ShowSaveGame()
		{
			if (_instance != null)
			{
				return;
			}
			_instance = this;
		}
		public static ShowSaveGame Instance
		{
			get {
				if (_instance == null)
				{
					new ShowSaveGame();
				}
				return _instance;
			}
		}

		#endregion

		#region StateMachine
		public override void EnterState (OptionsGUIProcessor _owner) {
			_Owner = _owner;
			localGORef = GUIUtilities.SpawnGUI ( _Owner.GUIRef.SaveGamePrefab, true, _Owner.GUIRef.gameObject.transform, null);
			// Started after localGORef is assigned, because the coroutine reads the view component
			// from it.
			_Owner.StartCoroutine(InitializeGUI());
		}

		public override void ExitState (OptionsGUIProcessor _owner) {
			GUIUtilities.DestroyGUI (localGORef);
		}
		#endregion


        #region PrivateCalls
		/// <summary>
		/// Finishes only once whatever the view's own InitializeGUI yields has been waited on.
		/// </summary>
		private IEnumerator InitializeGUI()
		{
			SaveGameView sg=localGORef.GetComponent<SaveGameView>();
			yield return sg.InitializeGUI();
		}
        #endregion

    }
}
