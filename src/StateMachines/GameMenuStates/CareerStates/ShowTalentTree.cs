/*
 * Shows the talent tree of the career menu. EnterState spawns GUIRef.TalentTreeView beneath
 * CareerAnchor and then asks the ManagerTalentView on the new object to initialize its GUI.
 * ExitState destroys that object. One lazily created instance serves every entry.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.CareerStates
{
    public class ShowTalentTree : State<CareerGUIProcessor>
    {
        private static ShowTalentTree _instance;

        CareerGUIProcessor _Owner;

        GameObject localGORef;

        private ShowTalentTree()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        public static ShowTalentTree Instance
        {
            get
            {
                if (_instance == null)
                    new ShowTalentTree();

                return _instance;
            }
        }

        public override StateIDs ID
        {
            get
            {
                return StateIDs.TalentTree;
            }
            set
            {
                base.ID = value;
            }
        }

        public override void EnterState(CareerGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.TalentTreeView, true, _Owner.GUIRef.CareerAnchor);
            // The spawned prefab must carry a ManagerTalentView component. If it does not,
            // GetComponent returns null and this call throws. Initialization runs on every entry
            // because each entry spawns a new object.
            localGORef.GetComponent<ManagerTalentView>().InitializeGUI();
        }

        public override void ExitState(CareerGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }

}
