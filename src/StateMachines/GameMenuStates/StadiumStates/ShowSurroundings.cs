/*
 * Shows the club grounds view over an additively loaded StadiumEnvironment scene. EnterState turns
 * the stadium lighting on and the video canvas off, and has the owner run LoadStadiumScene. That
 * coroutine blocks the top and main menus, waits for the scene, spawns a BuildingsView and places
 * its cameras, then unblocks the menus. ExitState turns the lighting off, destroys the view and
 * starts the unload coroutine, guarding each step against objects that are missing or destroyed.
 */
using UnityEngine;
using System.Collections;
using CoreSystem;

namespace StateMachines.GameMenuStates.StadiumStates {
    public class ShowSurroundings : State<StadiumGUIProcessor> {
        #region Fields
        private static ShowSurroundings _instance;
		private StadiumGUIProcessor _Owner;
		private GameObject localGORef;
        /// <summary>
        /// The spawned BuildingsView; it stays null until loading finishes, which ExitState checks
        /// before destroying it.
        /// </summary>
        private BuildingsView localGUIRef;
        #endregion
        #region Properties
        public override StateIDs ID
        {
            get { return StateIDs.Surrounding; } set
            {
                base.ID = value;
            }
        }
        #endregion
        #region Constructors

        private ShowSurroundings() {
			if (_instance != null) {
				return;
			}
			_instance = this;
		}
		public static ShowSurroundings Instance {
			get {
				if (_instance == null) {
					new ShowSurroundings();
				}
				return _instance;
			}
		}
        #endregion
        #region StateMachine
        public override void EnterState (StadiumGUIProcessor _owner) {
            GUIManager.Instance.RefLib.StadiumLighting.SetActive(true);
            GUIManager.Instance.RefLib.VideoCanvas.SetActive(false);
			_Owner = _owner;
            _Owner.StartCoroutine<int> (LoadStadiumScene ());
        }
        public override void ExitState (StadiumGUIProcessor _owner) {
            // Unity objects test false once destroyed, so lighting is only touched if it still
            // exists.
            if (GUIManager.Instance.RefLib.StadiumLighting)
                GUIManager.Instance.RefLib.StadiumLighting.SetActive(false);
            // The view is removed only if it was spawned and the video canvas still exists.
            if (GUIManager.Instance.RefLib.VideoCanvas && localGUIRef!=null)
                GUIUtilities.DestroyGUI(localGUIRef.gameObject);
            // _Owner is null if the state was never entered, and then no unload is started.
            if (_Owner)
                _Owner.StartCoroutine<int> (UnloadStadiumScene ());
		}
        #endregion
        #region PublicCalls
        public IEnumerator LoadStadiumScene () {
            ToggleMenuCanvas(false);
			yield return AsyncLoad ();
            Debug.Log("Loading Stadium GUI");
            localGUIRef = GUIUtilities.SpawnGUI ( _Owner.GUIRef.ClubGroundsView, true, _Owner.GUIRef.AnchorStadiumContextWindow, null).GetComponent<BuildingsView>();
            // Camera placement runs after AsyncLoad, so the environment scene is already present
            // when the cameras are positioned.
            localGUIRef.GetComponent<StadiumCameraControl>().SetEnvironmentPosition();
            localGUIRef.GetComponent<StadiumDragCameraControl>().ResetStartPosition();
			ToggleMenuCanvas(true);
        }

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
			ao.allowSceneActivation = false;
			while (!ao.isDone) {
				_Owner.LoadingProgress = "Loading progress: " + (ao.progress * 100f) + "%";
				// Progress stalls at 0.9 while activation is held back; allowing it here lets the
				// load complete and the loop exit.
				if (ao.progress >= 0.9f) {
					ao.allowSceneActivation = true;
				}
				yield return null;
			}
			yield return null;
		}
		IEnumerator AsyncUnload(){
			// Removes the scene loaded above; progress is logged every frame until isDone.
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
