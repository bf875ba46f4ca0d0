/*
 * Shows the stadium overview on top of an additively loaded StadiumEnvironment scene. EnterState
 * turns stadium lighting on and the video canvas off, then the owner runs LoadStadiumScene. That
 * coroutine blocks the top and main menus, waits for the scene, spawns the overview panel and
 * unblocks the menus again. ExitState reverses this: lighting off, unload coroutine started, panel
 * destroyed. ToggleMenuCanvas is shared by the load and unload paths.
 */
using UnityEngine;
using System.Collections;
using CoreSystem;

namespace StateMachines.GameMenuStates.StadiumStates {
    public class ShowStadiumOverview : State<StadiumGUIProcessor> {
        #region Fields
        private static ShowStadiumOverview _instance;
        private StadiumGUIProcessor _Owner;
		private GameObject localGORef;
		#endregion
		#region Properties
		public override StateIDs ID { get { return StateIDs.StadiumOverview; } set { 
			base.ID = value; }
		}
        #endregion
        #region Constructors

        private ShowStadiumOverview() {
			if (_instance != null) {
				return;
			}
			_instance = this;
		}
		public static ShowStadiumOverview Instance {
			get {
				if (_instance == null) {
					new ShowStadiumOverview();
				}
				return _instance;
			}
		}
        #endregion
        #region StateMachine
        public override void EnterState (StadiumGUIProcessor _owner) {
			_Owner = _owner;
            GUIManager.Instance.RefLib.StadiumLighting.SetActive(true);
            GUIManager.Instance.RefLib.VideoCanvas.SetActive(false);
			// Runs through the owner so loading can span frames; localGORef is only assigned after
			// the scene has loaded.
			_Owner.StartCoroutine<int> (LoadStadiumScene ());
		}
		public override void ExitState (StadiumGUIProcessor _owner) {
            GUIManager.Instance.RefLib.StadiumLighting.SetActive(false);

            _Owner.StartCoroutine<int>(UnloadStadiumScene());
            // Destroyed at once, while the unload started above carries on over later frames.
            Object.Destroy(localGORef);
		}
        #endregion
        #region PublicCalls
        public IEnumerator LoadStadiumScene ()
		{
            ToggleMenuCanvas(false);
			yield return AsyncLoad ();
            localGORef = GUIUtilities.SpawnGUI ( _Owner.GUIRef.StadiumOverview, true, _Owner.GUIRef.AnchorStadiumContextWindow.transform, null);
			ToggleMenuCanvas(true);
        }

        /// <summary>
        /// Turning off both interactable and blocksRaycasts stops clicks on either menu while the
        /// scene is loading or unloading.
        /// </summary>
        private void ToggleMenuCanvas(bool on)
        {
            GameGUI gameGUI = SMUtils.Select<GameGUIProcessor>().Owner.GUIRef;
            gameGUI.TopMenuCanvasGroup.interactable = on;
            gameGUI.TopMenuCanvasGroup.blocksRaycasts = on;

            gameGUI.MainMenuCanvasGroup.interactable = on;
            gameGUI.MainMenuCanvasGroup.blocksRaycasts = on;
        }

        public IEnumerator UnloadStadiumScene ()
		{
			ToggleMenuCanvas (false);
			yield return AsyncUnload ();
			ToggleMenuCanvas (true);
        }
        #endregion
        #region PrivateCalls
       IEnumerator AsyncLoad(){
            
            yield return null;
			AsyncOperation ao = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("StadiumEnvironment",UnityEngine.SceneManagement.LoadSceneMode.Additive);
			// With activation held back, Unity stops progress at 0.9. The loop then allows
			// activation so isDone can become true; at that point the label reads "Loading
			// progress: 90%".
			ao.allowSceneActivation = false;
			while (!ao.isDone) {
				_Owner.LoadingProgress = "Loading progress: " + (ao.progress * 100f) + "%";
				if (ao.progress >= 0.9f) {
					ao.allowSceneActivation = true;
				}
				yield return null;
			}
			yield return null;
		}
		IEnumerator AsyncUnload(){
			// Unloads the same scene name that AsyncLoad loaded additively.
			AsyncOperation ao = UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync("StadiumEnvironment");
			ao.allowSceneActivation = false;
			while (!ao.isDone) {
				Debug.Log ("Stadium unloading..." + ao.progress);
				if (ao.progress >= 0.9f) {
					Debug.Log ("...Stadium unloaded.");
					ao.allowSceneActivation = true;
				}
				yield return null;
			}
			Debug.Log("Stadium unloaded");
		}

		#endregion
    }
}
