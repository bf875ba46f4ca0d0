/*
 * Shows the opponent analysis on the line-up screen. InitializeGUI spawns the panel and hands it
 * the owner's shared loadLineUpManager. If that manager is not yet initialized, it is given the
 * user's club and the next opponent. ResetUI rebuilds the panel the same way, and ExitState
 * destroys it.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.TeamViewStates.LineUpStates
{
    public class ShowLineUpEnemy : State<LineUpGUIProcessor> {
        #region Fields
        private static ShowLineUpEnemy _instance;
		private LineUpGUIProcessor _Owner;
		private GameObject localGORef;
		#endregion
		#region Properties
		public override StateIDs ID { get { return StateIDs.LineUpEnemy; } set { 
			base.ID = value; }
		}
        #endregion
        #region Constructors

        private ShowLineUpEnemy() {
			if (_instance != null) {
				return;
			}
			_instance = this;
		}
		public static ShowLineUpEnemy Instance {
			get {
				if (_instance == null) {
					new ShowLineUpEnemy();
				}
				return _instance;
			}
		}

		#endregion
		#region PublicCalls

		/// <summary>
		/// Depends on _Owner from an earlier EnterState; the old panel is destroyed before the new
		/// one is spawned.
		/// </summary>
		public void ResetUI() {
			GUIUtilities.DestroyGUI (localGORef);
			InitializeGUI ();
		}
		#endregion
		#region StateMachine
		public override void EnterState (LineUpGUIProcessor _owner) {
			_Owner = _owner;
			InitializeGUI ();
		}
        #endregion
        #region PrivateCalls
        private void InitializeGUI(){
			localGORef = GUIUtilities.SpawnGUI ( _Owner.GUIRef.LineUpEnemyPrefab, true, _Owner.GUIRef.Anchor, null);
			localGORef.GetComponent<LineUpEnemyAnalysisGUI>().loadLineUpManager = _Owner.loadLineUpManager;
			
			// ShowLineUpSquad makes the same check, so whichever line-up state opens first sets
			// the clubs on the shared manager.
			if(!_Owner.loadLineUpManager.IsLineUpManagerInitialized())
				_Owner.loadLineUpManager.SetClubs(GameManager.Instance.GetClubOfCurrentUser(),GameManager.Instance.NextMatchHelper.GetOpponent());
		}
		public override void ExitState(LineUpGUIProcessor _owner)
		{
            GUIUtilities.DestroyGUI(localGORef);
        }
        #endregion
    }
}
