/*
 * Preseason state that shows the overview screen, held as a lazily created singleton. Entering
 * spawns the overview prefab under the preseason anchor and stores its PreseasonOverViewGUI
 * component on the owner's GUIRef, where other code can reach it. Leaving destroys the spawned
 * object through GUIUtilities.
 */
using UnityEngine;

namespace StateMachines.PreseasonStates
{
    public class ShowPreseasonOverview : State<PreseasonPreparationProcessor>
    {
        private static ShowPreseasonOverview _instance;
        private PreseasonPreparationProcessor _Owner;
        private GameObject Overview;

        /// <summary>
        /// The ID is fixed to PreseasonOverview; assignments are ignored.
        /// </summary>
        public override StateIDs ID { get => StateIDs.PreseasonOverview; set { } }

        private ShowPreseasonOverview()
        {
            if (_instance != null)
                return;

            _instance = this;
        }
        public static ShowPreseasonOverview Instance
        {
            get
            {
                if (_instance == null)
                    new ShowPreseasonOverview();

                return _instance;
            }
        }
        public override void EnterState(PreseasonPreparationProcessor _owner)
        {
            _Owner = _owner;

            string log = "PreseasonPreparation: " + _Owner.GUIRef.PreseasonOverViewPrefab.name + System.Environment.NewLine;
            log += "AnchorName is: " + _Owner.GUIRef.preseasonAnchor.name;
            log += System.Environment.NewLine;

            Overview = GUIUtilities.SpawnGUI(_Owner.GUIRef.PreseasonOverViewPrefab, true, _Owner.GUIRef.preseasonAnchor);
            // overViewReference points at this spawn's component only once the state has been
            // entered.
            _Owner.GUIRef.overViewReference = Overview.GetComponent<PreseasonOverViewGUI>();

            log += "_Owner is: " + _Owner.name;
        }
        public override void ExitState(PreseasonPreparationProcessor _owner)
        {
            GUIUtilities.DestroyGUI(Overview);
        }
    }
}
