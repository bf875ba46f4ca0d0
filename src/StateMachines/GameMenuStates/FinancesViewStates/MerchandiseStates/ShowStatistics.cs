/*
 * Shows merchandise statistics inside the merchandising area. One lazily created instance serves
 * every entry. EnterState spawns GUIRef.CWMerchStatisticsView under GUIRef.CWAnchor and keeps it
 * in localGORef, and ExitState destroys that object.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.FinancesViewStates.MerchandiseStates
{
    public class ShowStatistics : State<MerchandisingGUIProcessor>
    {
        private static ShowStatistics _instance;

        MerchandisingGUIProcessor _Owner;

        GameObject localGORef;

        private ShowStatistics()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        public static ShowStatistics Instance
        {
            get
            {
                if (_instance == null)
                    new ShowStatistics();

                return _instance;
            }
        }

        public override StateIDs ID
        {
            get
            {
                return StateIDs.MerchandiseStatistics;
            }
            set
            {
                base.ID = value;
            }
        }

        /// <summary>
        /// Each entry spawns a new view. The field keeps only the latest one, so EnterState and
        /// ExitState must alternate for every spawned view to be destroyed.
        /// </summary>
        public override void EnterState(MerchandisingGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.CWMerchStatisticsView, true, _Owner.GUIRef.CWAnchor);
        }

        public override void ExitState(MerchandisingGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }

}
