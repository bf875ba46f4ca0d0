/*
 * Lets the player choose the game mode, which decides the rest of the new-game flow. InitializeGUI
 * spawns the mode carousel, rewires Next and Back, preselects the last mode on a return visit and
 * fades in. Pressing Next turns the carousel cell into a GameMode value and stores it in the
 * shared new-game data and, through SetGameMode, on the selected user. It then routes to
 * CountrySelect or straight to Summary, or stays on this step when the mode only logs.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace StateMachines.MainGUIStates.NewGameStates
{
    public class ModeSelect : State<NewGameProcessor>
    {
        private static ModeSelect _instance;
        private NewGameProcessor _Owner;

        GameObject localGORef = null;
        private CanvasGroup currentCanvasGroup;

        /// <summary>
        /// Stays -1 until Next is pressed. It then holds the raw ModeIDs entry, without the +1
        /// offset that GetSelectedMode adds.
        /// </summary>
        private int modeID = -1;

        private ModeSelect()
        {
            if (_instance != null)
                return;
            _instance = this;
        }

        public static ModeSelect Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new ModeSelect();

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
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.ModeSelectPrefab, true, GUIManager.Instance.RefLib.CarouselCanvas.transform);

            //Carousel Init
            //-----------------------
            localGORef.GetComponent<ModeSelectionGUI>().SetupCarousel();
            //-----------------------

            currentCanvasGroup = localGORef.GetComponent<CanvasGroup>();

            //turn off childs so the fade in works nicely
            currentCanvasGroup.alpha = 0;

            // Next handlers from earlier steps are cleared, so only CheckMode runs on a press.
            _Owner.GUIRef.ButtonNext.onClick.RemoveAllListeners();
            _Owner.GUIRef.ButtonNext.onClick.AddListener(() =>
            {
                CheckMode();
            });

            _Owner.GUIRef.SetButton(currentCanvasGroup, _Owner.GUIRef.ButtonBack, NewGameGUI.StateType.NewPlayer);

            ModeSelectionGUI ms = localGORef.GetComponent<ModeSelectionGUI>();

            if (modeID != -1) //returning from next state, preselect the last selected item
            {
                ms.SetLastSelectedModeID(modeID);
            }

            //for translation
            _Owner.GUIRef.NavigateToCurrentStateBreadCrumb(false);
            _Owner.GUIRef.UpdateDots(false);

            //Carousel Init
            //-----------------------
            localGORef.GetComponent<ModeSelectionGUI>().InitializeCarouselPosition();
            //-----------------------

            if (_Owner.GUIRef.ButtonNextText.text != "Next")
            {
                _Owner.GUIRef.ButtonNextText.text = SettingsService.GetLocalizedText("Next");
                LayoutRebuilder.ForceRebuildLayoutImmediate(_Owner.GUIRef.ButtonNextText.transform.parent.GetComponent<RectTransform>());
                yield return new WaitForEndOfFrame();
            }

            //Fade in the main canvas group
            yield return CanvasAnimation.FadeInCanvasGroups(currentCanvasGroup);
        }

        private int GetSelectedMode()
        {
            int currentID = localGORef.GetComponent<ModeSelectionGUI>().Carousel.SelectedCell.CurrentCellID;
            modeID = localGORef.GetComponent<ModeSelectionGUI>().ModeIDs[currentID];
            Debug.Log("Selected : " + (User.GameMode)(modeID+1));
            // The stored modeID stays unshifted while the caller gets it shifted by one: ModeIDs
            // entry 0 becomes 1, and entry 4 becomes 5.
            return modeID + 1;
        }

        private void CheckMode()
        {
            int ID = GetSelectedMode();

            if (ID >= 0)
            {
                // IDs 5 and 6 both become GameMode value 5. They differ only in the favourite-club
                // flag passed below: ID 5 sets it and ID 6 clears it.
                StartMenuControl.Instance.Data.selectedGameMode = (User.GameMode)(ID == 6 ? 5 : ID); //set a "selectedGameMode" in NewGameData, used for carreerstats View
            }

            if (StartMenuControl.Instance.Data.selectedGameMode == User.GameMode.None)
            {
                Debug.Log("Please select a Mode");
                return;
            }

            // The flag is true only for ID 5, so the two variants are told apart here, before the
            // shared enum value hides the difference.
            SetGameMode(StartMenuControl.Instance.Data.selectedUser, StartMenuControl.Instance.Data.selectedGameMode, ID == 5 ? true : false);

            switch (StartMenuControl.Instance.Data.selectedGameMode)
            {
                case User.GameMode.None: break;
                case User.GameMode.SelectClub: _Owner.StartCoroutine(CanvasAnimation.FadeOutAndSwitchTo<NewGameProcessor>(currentCanvasGroup, _Owner.stateMachine, CountrySelect.Instance)); break;
                case User.GameMode.RandomClub:
                    {
                        // RandomizeCountry decides whether the player still picks a country. If it
                        // is set, random club data is generated now and the flow jumps straight to
                        // Summary.
                        if (StartMenuControl.Instance.RandomizeCountry)
                        {
                            StartMenuControl.Instance.SetRandomClubData();
                            _Owner.StartCoroutine(CanvasAnimation.FadeOutAndSwitchTo<NewGameProcessor>(currentCanvasGroup, _Owner.stateMachine, Summary.Instance));
                        }
                        else
                        {
                            _Owner.StartCoroutine(CanvasAnimation.FadeOutAndSwitchTo<NewGameProcessor>(currentCanvasGroup, _Owner.stateMachine, CountrySelect.Instance));
                        }                        
                        break;
                    }
                // These two modes only log and keep the player on this step.
                case User.GameMode.SwitchClub: NotImplementedYet(); break;
                case User.GameMode.FoundClub: NotImplementedYet(); break;
                case User.GameMode.RealManagerCareer: _Owner.StartCoroutine(CanvasAnimation.FadeOutAndSwitchTo<NewGameProcessor>(currentCanvasGroup, _Owner.stateMachine, Summary.Instance)); break;
            }
        }

        private void NotImplementedYet()
        {
            Debug.Log("Mode not implemented.");
            return;
        }

        private void SetGameMode(User u, User.GameMode mode, bool favouriteClub = false)
        {
            u.CurrentGameMode = mode;

            // For RealManagerCareer, the user's current club becomes the favourite club when the
            // flag is set; otherwise it is cleared.
            if (mode == User.GameMode.RealManagerCareer)
            {
                if(favouriteClub)
                {
                    u.currentClub = StartMenuControl.Instance.Data.selectedFavouriteClub;
                }
                else
                {
                    u.currentClub = null; //will display all leagues in load game view
                }                
            }
            // The flag is written for every mode, so picking a different mode later resets it to
            // false.
            u.ModeIsFavouriteClub = favouriteClub;
        }
    }
}
