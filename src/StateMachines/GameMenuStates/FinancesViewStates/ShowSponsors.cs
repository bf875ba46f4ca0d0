using UnityEngine;

namespace StateMachines.GameMenuStates.FinancesViewStates
{
    /// <summary>
    /// Shows the sponsors page of the finances menu and also meets IPreseasonState through a
    /// readable and writable flag. Instance creates the single object on first use. EnterState
    /// spawns GUIRef.CWSponsors under CWAnchor and keeps it, and ExitState destroys it. Neither
    /// method reads the preseason flag.
    /// </summary>
    public class ShowSponsors : State<FinancesGUIProcessor>, IPreseasonState
    {
        private static ShowSponsors _instance;

        FinancesGUIProcessor _Owner;

        GameObject localGORef;

        /// <summary>
        /// Plain backing for IsStateSetupForPreseasonView. It starts as false and keeps its value
        /// across entries, since there is one shared instance.
        /// </summary>
        bool _isStateSetupForPreseasonView;

        private ShowSponsors()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        public static ShowSponsors Instance
        {
            get
            {
                if (_instance == null)
                    new ShowSponsors();

                return _instance;
            }
        }

        public override StateIDs ID
        {
            get
            {
                return StateIDs.Sponsors;
            }
            set
            {
                base.ID = value;
            }
        }

        public override void EnterState(FinancesGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.CWSponsors, true, _Owner.GUIRef.CWAnchor);
        }

        public override void ExitState(FinancesGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }

        /// <summary>
        /// Gets or sets the field with no other effect; nothing in this class resets it on
        /// EnterState or ExitState.
        /// </summary>
        public bool IsStateSetupForPreseasonView
        {
            get
            {
                return _isStateSetupForPreseasonView;
            }

            set
            {
                _isStateSetupForPreseasonView = value;
            }
        }
    }
}
