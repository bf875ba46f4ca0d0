/*
 * Shows the U23 results and tables panel. The prefab is spawned under the owner's anchor on enter
 * and destroyed on exit, with localGORef linking the two calls. One lazily created instance serves
 * every visit.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.TeamViewStates.U23States
{
    public class ShowU23Results : State<U23GUIProcessor> {
        #region Fields
        private static ShowU23Results _instance;
		private U23GUIProcessor _Owner;
		private GameObject localGORef;
		#endregion
		#region Properties
		public override StateIDs ID { get { return StateIDs.U23Results; } set { 
			base.ID = value; }
		}
        #endregion
        #region Constructors

        private ShowU23Results() {
			if (_instance != null) {
				return;
			}
			_instance = this;
		}
		public static ShowU23Results Instance {
			get {
				if (_instance == null) {
					new ShowU23Results();
				}
				return _instance;
			}
		}
        #endregion
        #region StateMachine
        public override void EnterState (U23GUIProcessor _owner) {
			_Owner = _owner;
			localGORef = GUIUtilities.SpawnGUI ( _Owner.GUIRef.ResultsAndTablesPrefab, true, _Owner.GUIRef.Anchor, null);
		}
		public override void ExitState (U23GUIProcessor _owner) {
			GUIUtilities.DestroyGUI (localGORef);
		}
		#endregion
    }
}
