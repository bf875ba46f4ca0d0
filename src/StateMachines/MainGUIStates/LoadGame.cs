/*
 * Shows the load-game panel for the start menu. EnterState records the owner and runs
 * InitializeGUI as a coroutine on it. InitializeGUI spawns the save-game prefab under the pop-up
 * anchor, starts a fade-in from alpha zero and wires the back button to fade out and return to
 * ShowStartMenuStart. ExitState destroys the spawned panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace StateMachines.MainGUIStates
{
    public class LoadGame : State<StartMenuProcessor>
    {
        private static LoadGame _instance;
        private StartMenuProcessor _Owner;

        GameObject localGORef = null;

        private LoadGame()
        {
            if (_instance != null)
                return;
            _instance = this;
        }

        public static LoadGame Instance
        {
            get
            {
                if (_instance == null)
                    new LoadGame();

                return _instance;

            }
        }

        public override void EnterState(StartMenuProcessor _owner)
        {
            _Owner = _owner;
            _Owner.StartCoroutine(InitializeGUI());
        }

        public override void ExitState(StartMenuProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }

        private void LoadLastSaveGame()
        {
            Debug.Log("LOAD LAST SAVEGAME");
        }

        private IEnumerator InitializeGUI()
        {
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.SaveGame, true, GUIManager.Instance.RefLib.PopUpAnchor.transform);

            #region Load Game Init
            LoadGameView lgui = localGORef.GetComponent<LoadGameView>();
            CanvasGroup currentCanvasGroup = localGORef.GetComponent<CanvasGroup>();

            //Fade in the main canvas group
            currentCanvasGroup.alpha = 0;
            // Alpha is zeroed first so the fade-in starts from fully transparent. The fade runs as
            // its own coroutine while the rest of the setup continues.
            _Owner.StartCoroutine(CanvasAnimation.FadeInCanvasGroups(currentCanvasGroup));

            // The closure captures currentCanvasGroup, so a later press of Back fades out this
            // spawned panel even after InitializeGUI has finished.
            lgui.backButton.onClick.AddListener(() =>
            {
                _Owner.StartCoroutine(CanvasAnimation.FadeOutAndSwitchTo<StartMenuProcessor>(currentCanvasGroup, _Owner.stateMachine, ShowStartMenuStart.Instance));
            });

            lgui.InitializeGUI();
            #endregion

            // Every setup step above runs during the first step of the coroutine; this yield only
            // makes the method an iterator.
            yield return null;
        }
    }
}
