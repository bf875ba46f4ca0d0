/*
 * Lets the player choose a country for the new game. InitializeGUI spawns the country carousel,
 * rewires the shared Next and Back buttons, preselects the last country on a return visit, and
 * fades the panel in once the carousel has been positioned. Pressing Next maps the selected
 * carousel cell to a country ID and stores that Country in
 * StartMenuControl.Instance.Data.SelectedCountry. In RandomClub mode it then generates random club
 * data and jumps to Summary; otherwise it continues to LeagueSelect.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace StateMachines.MainGUIStates.NewGameStates
{
    public class CountrySelect : State<NewGameProcessor>
    {
        private static CountrySelect _instance;
        private NewGameProcessor _Owner;

        GameObject localGORef = null;
        private CanvasGroup currentCanvasGroup;
        /// <summary>
        /// Stays null until the first Next press. If it is non-null on a later entry, the player
        /// has come back from a following step.
        /// </summary>
        private Country selectedCountry;
        private int countryID;
        private bool isCountrySelected = false;

        private CountrySelect()
        {
            if (_instance != null)
                return;
            _instance = this;
        }

        public static CountrySelect Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new CountrySelect();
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
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.CountrySelectPrefab, true, GUIManager.Instance.RefLib.CarouselCanvas.transform);

            //Country Carousel Init
            //-----------------------
            localGORef.GetComponent<CountrySelectGUI>().SetupCarousel();
            //-----------------------

            currentCanvasGroup = localGORef.GetComponent<CanvasGroup>();

            //Fade in the main canvas group
            currentCanvasGroup.alpha = 0;


            _Owner.GUIRef.ButtonNext.onClick.RemoveAllListeners();
            _Owner.GUIRef.ButtonNext.onClick.AddListener(() =>
            {
                CheckForStateSwitch();
            });

            // Back is pointed at the mode step, the one before this step.
            _Owner.GUIRef.SetButton(currentCanvasGroup, _Owner.GUIRef.ButtonBack, NewGameGUI.StateType.Mode);

            if (selectedCountry != null) //returning from next state, preselect the last selected item
            {
                localGORef.GetComponent<CountrySelectGUI>().SetLastSelectedCountryID(countryID);
            }

            // The localized label replaces the plain one and the layout is rebuilt first. The
            // carousel position below is set only after the frame that follows.
            if (_Owner.GUIRef.ButtonNextText.text != "Next")
            {
                _Owner.GUIRef.ButtonNextText.text = SettingsService.GetLocalizedText("Next");
                LayoutRebuilder.ForceRebuildLayoutImmediate(_Owner.GUIRef.ButtonNextText.transform.parent.GetComponent<RectTransform>());
                yield return new WaitForEndOfFrame();
            }

            //Carousel Init - needs to be delayed a frame
            //-----------------------
            localGORef.GetComponent<CountrySelectGUI>().InitializeCarouselPosition();
            //-----------------------
            _Owner.GUIRef.NavigateToCurrentStateBreadCrumb(false);
            _Owner.GUIRef.UpdateDots(false);

            //Fade in the main canvas group
            yield return CanvasAnimation.FadeInCanvasGroups(currentCanvasGroup);
        }

        //for debugging
        private void DebuggingCountries()
        {
            string debugString = "";
            foreach (KeyValuePair<int, Country> c in StartMenuControl.Instance.Data.selectableCountries)
            {
                debugString += " " + c.Key + " " + c.Value.Name + " " + c.Value.ID;
            }
            Debug.Log(debugString);

        }

        private int GetSelectedCountry()
        {
            // The carousel cell index is mapped through CountryIDs, so the stored countryID is a
            // key into selectableCountries rather than a position.
            var currentID = localGORef.GetComponent<CountrySelectGUI>().Carousel.SelectedCell.CurrentCellID;
            countryID = localGORef.GetComponent<CountrySelectGUI>().CountryIDs[currentID];
            return countryID;
        }
        

        private void SelectCountry(int CountryID)
        {
            // selectableCountries is keyed by int. For example, CountryIDs = [4, 7] with cell 1
            // selected gives key 7 and that entry's Country.
            selectedCountry = StartMenuControl.Instance.Data.selectableCountries[CountryID];
            Debug.Log("Selected Country : " + selectedCountry.Name);

            StartMenuControl.Instance.Data.SelectedCountry = selectedCountry;

            isCountrySelected = true;
        }

        private void CheckForStateSwitch()
        {
            var ID = GetSelectedCountry();

            SelectCountry(ID);
            if (!isCountrySelected)
            {
                Debug.LogWarning("no country selected");
                return;
            }


            // In RandomClub mode, SetRandomClubData is called and the flow skips straight to
            // Summary. Every other mode goes on to the league step.
            if (StartMenuControl.Instance.Data.selectedGameMode == User.GameMode.RandomClub)
            {
                StartMenuControl.Instance.SetRandomClubData();
                _Owner.StartCoroutine(CanvasAnimation.FadeOutAndSwitchTo<NewGameProcessor>(localGORef.GetComponent<CanvasGroup>(), _Owner.stateMachine, Summary.Instance));
            }
            else
            {
                _Owner.StartCoroutine(CanvasAnimation.FadeOutAndSwitchTo<NewGameProcessor>(localGORef.GetComponent<CanvasGroup>(), _Owner.stateMachine, LeagueSelect.Instance));
            }
        }
    }
}
