/*
 * Shows the editable squad line-up. Entering spawns LineUpView, links it to the owner's shared
 * loadLineUpManager, sets the clubs if the manager is uninitialized, and loads the line-up.
 * Exiting saves through LineUpGUI unless SkipSaving is set, then destroys the view.
 */
using UnityEngine;
using CoreSystem;
namespace StateMachines.GameMenuStates.TeamViewStates.LineUpStates {
    public class ShowLineUpSquad : State<LineUpGUIProcessor> {
        #region Fields
        private static ShowLineUpSquad _instance;
		private LineUpGUIProcessor _Owner;
		public GameObject LineUpView;

		/// <summary>
		/// A caller sets this to true before the state exits to leave without saving; EnterState
		/// resets it to false.
		/// </summary>
		public bool SkipSaving = false;

		#endregion
		#region Properties
		public override StateIDs ID { get { return StateIDs.LineUpSquad; } set { 
			base.ID = value; }
		}
        #endregion
        #region Constructors

        private ShowLineUpSquad() {
			if (_instance != null) {
				return;
			}
			_instance = this;
		}
		public static ShowLineUpSquad Instance {
			get {
				if (_instance == null) {
					new ShowLineUpSquad();
				}
				return _instance;
			}
		}

		#endregion
		#region PublicCalls

		/// <summary>
		/// Rebuilds the view without saving the one being replaced.
		/// </summary>
		public void ResetUI() {
			GUIUtilities.DestroyGUI (LineUpView);
			InitializeGUI ();
		}

		public void SaveLineUpFromState()
		{            
            LineUpView.GetComponent<LineUpGUI>().SaveLineUp();
		} 

		public void InitializeGUI()
		{
			LineUpView = GUIUtilities.SpawnGUI(_Owner.GUIRef.LineUpSquadPrefab, true, _Owner.GUIRef.Anchor, null);
            LineUpGUI lineUpGUI = LineUpView.GetComponent<LineUpGUI>();
			lineUpGUI.LoadLineUpManager = _Owner.loadLineUpManager;

			if(!_Owner.loadLineUpManager.IsLineUpManagerInitialized())
				_Owner.loadLineUpManager.SetClubs(GameManager.Instance.GetClubOfCurrentUser(),GameManager.Instance.NextMatchHelper.GetOpponent());

			// Loaded after SetClubs, so a fresh manager already holds both clubs.
			lineUpGUI.LoadLineUp(_Owner.loadLineUpManager);
		}

		#endregion
		#region StateMachine
		public override void EnterState (LineUpGUIProcessor _owner) {
			_Owner = _owner;
            InitializeGUI();
			SkipSaving=false;
			
		}
		public override void ExitState (LineUpGUIProcessor _owner) {
			_Owner = _owner;
			// Saving must come before DestroyGUI because it reads LineUpGUI from LineUpView.
			if(!SkipSaving)
				SaveLineUpFromState();
            GUIUtilities.DestroyGUI(LineUpView);
        }
        #endregion
    }
}
