/*
 * Shows the medical view of the line-up screen. Entering spawns its prefab under the owner's
 * anchor and calls MedicalGUI.InitializeGUI straight away, and exiting removes that object.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.TeamViewStates.LineUpStates {
    public class ShowLineUpMedical : State<LineUpGUIProcessor> {
        #region Fields
        private static ShowLineUpMedical _instance;
		private LineUpGUIProcessor _Owner;
		private GameObject localGORef;

		#endregion
		#region Properties
		public override StateIDs ID { get { return StateIDs.LineUpMedical; } set { 
			base.ID = value; }
		}
        #endregion
        #region Constructors

        private ShowLineUpMedical() {
			if (_instance != null) {
				return;
			}
			_instance = this;
		}
		public static ShowLineUpMedical Instance {
			get {
				if (_instance == null) {
					new ShowLineUpMedical();
				}
				return _instance;
			}
		}

		#endregion

		#region PublicCalls


		#endregion
		#region StateMachine
		public override void EnterState (LineUpGUIProcessor _owner) {
			_Owner = _owner;
			localGORef = GUIUtilities.SpawnGUI ( _Owner.GUIRef.LineUpMedicalPrefab, true, _Owner.GUIRef.Anchor, null);
            MedicalGUI medicalGUI = localGORef.GetComponent<MedicalGUI>();
            medicalGUI.InitializeGUI();
		}
		public override void ExitState (LineUpGUIProcessor _owner) {
            // Removed through Pool.Destroy, not the GUIUtilities.DestroyGUI used by the other
            // line-up states.
            Pool.Destroy(localGORef);
        }
		#endregion

	
    }
}
