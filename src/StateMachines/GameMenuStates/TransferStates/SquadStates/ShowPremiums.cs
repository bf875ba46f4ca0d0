/*
 * Squad sub-state for premiums. EnterState stores the owner and spawns CWPremiumsView under its
 * SquadAnchor, and ExitState passes that object to DestroyGUI.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.TransferStates.SquadStates
{
    public class ShowPremiums : State<SquadGUIProcessor>
    {
        private static ShowPremiums _instance;

        private SquadGUIProcessor _Owner;
        private GameObject localGORef;

        public override StateIDs ID {
            get => StateIDs.SquadPremiums;
            set => base.ID = value;
        }


        /// <summary>
        /// Private and guarded: it assigns _instance only when none exists, so Instance always ends
        /// up returning the first object made.
        /// </summary>
        private ShowPremiums()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }

        public static ShowPremiums Instance {
            get {
                if (_instance == null)
                {
                    new ShowPremiums();
                }

                return _instance;
            }
        }

        public override void EnterState(SquadGUIProcessor _owner)
        {
            _Owner = _owner;

            // SquadAnchor is the parent argument shared by all the squad sub-states.
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.CWPremiumsView, true, _Owner.GUIRef.SquadAnchor);
        }

        public override void ExitState(SquadGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
