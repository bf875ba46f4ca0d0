/*
 * Shows the credits screen. Entering spawns the owner's credits prefab under its GUI object and
 * keeps it in localGORef, and exiting destroys that same object. A single lazily created instance
 * serves every visit.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.OptionMenuStates {
    public class ShowCredits : State<OptionsGUIProcessor> {
        #region Fields
        private static ShowCredits _instance;
		private OptionsGUIProcessor _Owner;
		private GameObject localGORef;

		#endregion
		#region Properties
		/// <summary>
		/// ID always returns Credits; the setter forwards to the base property, which this getter
		/// never reads.
		/// </summary>
		public override StateIDs ID { get { return StateIDs.Credits; } set { 
			base.ID = value; }
		}
        #endregion
        #region Constructors

        private ShowCredits() {
			if (_instance != null) {
				return;
			}
			_instance = this;
		}
		public static ShowCredits Instance {
			get {
				if (_instance == null) {
					new ShowCredits();
				}
				return _instance;
			}
		}

        #endregion
        #region PublicCalls

        #endregion
        #region StateMachine
        public override void EnterState (OptionsGUIProcessor _owner) {
			_Owner = _owner;
			localGORef = GUIUtilities.SpawnGUI ( _Owner.GUIRef.CreditsPrefab, true, _Owner.GUIRef.gameObject.transform, null);
		}
		public override void ExitState (OptionsGUIProcessor _owner) {
			GUIUtilities.DestroyGUI (localGORef);
		}
		#endregion

	
    }
}
