/*
 * Shows the ticket view under the stadium context anchor, optionally in a preseason layout.
 * Callers set IsStateSetupForPreseasonView before the state is entered. EnterState passes that
 * flag to TicketViewGUI.InitializeGUI, and ExitState clears it, so the preseason layout lasts for
 * one visit only.
 */
using UnityEngine;
using CoreSystem;


namespace StateMachines.GameMenuStates.StadiumStates
{
    public class ShowTickets : State<StadiumGUIProcessor>, IPreseasonState {
        #region Fields
        private static ShowTickets _instance;
		private StadiumGUIProcessor _Owner;
		private GameObject localGORef;
		private bool preSeasonTicketView = false;
		#endregion
		#region Properties
		public override StateIDs ID { get { return StateIDs.Tickets; } set { 
			base.ID = value; }
		}
        #endregion
        #region Constructors

        private ShowTickets() {
			if (_instance != null) {
				return;
			}
			_instance = this;
		}
		public static ShowTickets Instance {
			get {
				if (_instance == null) {
					new ShowTickets();
				}
				return _instance;
			}
        }
        /// <summary>
        /// Reads and writes the singleton's field through _instance, so the flag is shared however
        /// the state is reached.
        /// </summary>
        public bool IsStateSetupForPreseasonView {
            get { return _instance.preSeasonTicketView; }
            set { _instance.preSeasonTicketView=value; }
        }
        #endregion
        #region StateMachine
        public override void EnterState (StadiumGUIProcessor _owner) {
			// The prefab comes from the StadiumGUIProcessor found through SMUtils and the anchor
			// from the _owner argument; _Owner is never assigned in this state.
			localGORef = GUIUtilities.SpawnGUI ( SMUtils.Select<StadiumGUIProcessor>().Owner.GUIRef.TicketsPrefab, true, _owner.GUIRef.AnchorStadiumContextWindow, null);
			localGORef.GetComponent<TicketViewGUI>().InitializeGUI(preSeasonTicketView);
		}
		

		public override void ExitState (StadiumGUIProcessor _owner) {
			preSeasonTicketView=false; // do this first because DestroyGUI calls MonoBehaviour destroy which delays the call.
			GUIUtilities.DestroyGUI (localGORef);
		}
        #endregion
    }
}
