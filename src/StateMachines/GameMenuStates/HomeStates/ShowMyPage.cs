/*
 * Shows the home "my page" view through one lazily created state whose ID reads as MyPage. Each
 * EnterState writes a log line, stores the owner and spawns GUIRef.MyPageView under the main
 * canvas anchor, and ExitState destroys that view.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.HomeStates
{
    public class ShowMyPage : State<HomeGUIProcessor>
    {
        public override StateIDs ID
        {
            get
            {
                return StateIDs.MyPage;
            }
            set
            {
                base.ID = value;
            }
        }

        private static ShowMyPage _instance;

        HomeGUIProcessor _Owner;

        GameObject localGORef;

        private ShowMyPage()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        public static ShowMyPage Instance
        {
            get
            {
                if (_instance == null)
                    new ShowMyPage();

                return _instance;
            }
        }

        public override void EnterState(HomeGUIProcessor _owner)
        {
            // Logged on every entry, so repeated visits to this page show up as repeated console
            // lines.
            Debug.Log("Entered Home My Page State");
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.MyPageView, true, GUIManager.Instance.RefLib.MainCanvasAnchor.transform);
        }

        public override void ExitState(HomeGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }

}
