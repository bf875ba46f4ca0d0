/*
 * Shows the jersey design step of a new game. InitializeGUI spawns the jersey prefab, hands the
 * shared new-game data to its ClubJerseyDesign, points Next at Summary and picks the Back target
 * by game mode before fading the panel in. ExitState destroys the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace StateMachines.MainGUIStates.NewGameStates
{
    public class JerseySelect : State<NewGameProcessor>
    {
        private static JerseySelect _instance;
        private NewGameProcessor _Owner;

        GameObject localGORef = null;
        private CanvasGroup currentCanvasGroup;

        private JerseySelect()
        {
            if (_instance != null)
                return;
            _instance = this;
        }

        public static JerseySelect Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new JerseySelect();
                return _instance;
            }
        }

        public override void EnterState(NewGameProcessor _owner)
        {
            _Owner = _owner;

            _Owner.StartCoroutine(InitializeGUI());
        }

        public override void ExitState(NewGameProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }

        private IEnumerator InitializeGUI()
        {
            // Unlike the carousel steps, no parent transform is passed here.
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.JerseySelectPrefab, true);

            localGORef.GetComponent<ClubJerseyDesign>().Init(StartMenuControl.Instance.Data);

            currentCanvasGroup = localGORef.GetComponent<CanvasGroup>();

            //Fade in the main canvas group
            currentCanvasGroup.alpha = 0;

            // Listeners from the previous step are cleared first, because ButtonNext is shared by
            // all new-game steps.
            _Owner.GUIRef.ButtonNext.onClick.RemoveAllListeners();
            _Owner.GUIRef.ButtonNext.onClick.AddListener(() =>
            {
                // The canvas group is fetched again from localGORef at click time, so the fade-out
                // uses whatever panel this state spawned last.
                _Owner.StartCoroutine(CanvasAnimation.FadeOutAndSwitchTo<NewGameProcessor>(localGORef.GetComponent<CanvasGroup>(), _Owner.stateMachine, Summary.Instance));
            });

            SetupBackButton();

            _Owner.GUIRef.NavigateToCurrentStateBreadCrumb(false);
            _Owner.GUIRef.UpdateDots(false);

            //Fade in the main canvas group
            yield return CanvasAnimation.FadeInCanvasGroups(currentCanvasGroup);
        }

        private void SetupBackButton()
        {
            // In RandomClub mode the club was never picked by hand, so Back returns to mode
            // selection. Any other mode returns to the club step.
            if (StartMenuControl.Instance.Data.selectedGameMode == User.GameMode.RandomClub)
            {
                _Owner.GUIRef.SetButton(currentCanvasGroup, _Owner.GUIRef.ButtonBack, NewGameGUI.StateType.Mode);
            }
            else
            {
                _Owner.GUIRef.SetButton(currentCanvasGroup, _Owner.GUIRef.ButtonBack, NewGameGUI.StateType.Club);
            }
        }
    }
}
