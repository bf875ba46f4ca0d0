/*
 * Shows the tactical instructions panel. EnterState stores the owner and spawns the prefab under
 * its anchor through InitializeGUI, and ExitState destroys the object kept in localGORef. The
 * single lazily created instance, with its fields, is reused on every visit.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.TeamViewStates.TacticsStates {
    public class ShowTacticalInstructions : State<TacticsGUIProcessor> {
        
        #region Fields
        private static ShowTacticalInstructions _instance;
		private TacticsGUIProcessor _Owner;
		private GameObject localGORef;

		#endregion
		#region Properties
		/// <summary>
		/// ID always returns TacticsTacticalInstructions; assignments go to the base property,
		/// which this getter does not read.
		/// </summary>
		public override StateIDs ID { get { return StateIDs.TacticsTacticalInstructions; } set { 
			base.ID = value; }
		}
        #endregion
        #region Constructors

        private ShowTacticalInstructions() {
			if (_instance != null) {
				return;
			}
			_instance = this;
		}
		public static ShowTacticalInstructions Instance {
			get {
				if (_instance == null) {
					new ShowTacticalInstructions();
				}
				return _instance;
			}
		}
        #endregion

        #region StateMachine
        public override void EnterState (TacticsGUIProcessor _owner) {
			_Owner = _owner;
			InitializeGUI ();
		}
		public override void ExitState (TacticsGUIProcessor _owner) {
			// Clear GUI
			GUIUtilities.DestroyGUI (localGORef);
		}
		#endregion
		#region PublicCalls
        #endregion
        #region PrivateCalls
        private void InitializeGUI(){
			localGORef = GUIUtilities.SpawnGUI ( _Owner.GUIRef.TacticalInstructionsPrefab, true, _Owner.GUIRef.Anchor, null);
        }
        #endregion
    }
}
