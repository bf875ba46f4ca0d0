/*
 * Shows the calendar for the home processor through one lazily created state object. EnterState
 * spawns GUIRef.Calendar and keeps it in localGORef, and ExitState destroys that object.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.HomeStates
{
    public class ShowCalendar : State<HomeGUIProcessor>
    {
        GameObject localGORef;

        HomeGUIProcessor _Owner;

        private static ShowCalendar _instance;

        private ShowCalendar()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        public static ShowCalendar Instance
        {
            get
            {
                if (_instance == null)
                    new ShowCalendar();

                return _instance;
            }
        }

        public override StateIDs ID
        {
            get
            {
                return StateIDs.Calendar;
            }
            set
            {
                base.ID = value;
            }
        }

        public override void EnterState(HomeGUIProcessor _owner)
        {
            _Owner = _owner;

            // The parent is the main canvas anchor from GUIManager.Instance.RefLib. The home
            // states here use that anchor because the home GUIRef supplies no anchor of its own in
            // this code.
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.Calendar, true, GUIManager.Instance.RefLib.MainCanvasAnchor.transform);
        }

        public override void ExitState(HomeGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }

}
