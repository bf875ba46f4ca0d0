/*
 * Shows the U23 squad panel. The squad prefab is spawned under the owner's anchor on enter and
 * destroyed on exit, with localGORef carrying the object between the two calls. One lazily created
 * instance serves every visit.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.TeamViewStates.U23States
{
    public class ShowU23SquadView : State<U23GUIProcessor> {
        #region Fields
        private static ShowU23SquadView _instance;
		private U23GUIProcessor _Owner;
		private GameObject localGORef;

		#endregion
		#region Properties
		public override StateIDs ID { get { return StateIDs.U23Squad; } set { 
			base.ID = value; }
		}
        #endregion
        #region Constructors

        private ShowU23SquadView() {
			if (_instance != null) {
				return;
			}
			_instance = this;
		}
		public static ShowU23SquadView Instance {
			get {
				if (_instance == null) {
					new ShowU23SquadView();
				}
				return _instance;
			}
		}

        #endregion

        #region StateMachine
        public override void EnterState (U23GUIProcessor _owner) {
			_Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI ( _Owner.GUIRef.SquadPrefab, true, _Owner.GUIRef.Anchor, null);
		}
		public override void ExitState (U23GUIProcessor _owner) {
			GUIUtilities.DestroyGUI (localGORef);
		}
		#endregion

    }
}
