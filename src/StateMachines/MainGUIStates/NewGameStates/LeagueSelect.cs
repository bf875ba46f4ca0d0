/*
 * Lets the player pick a league within the selected country. InitializeGUI looks up that country's
 * league array in the shared new-game data and builds parallel display lists on LeagueSelectGUI:
 * name, ID, club count, total worth and strength range. It then sets up the carousel, rewires Next
 * and Back, selects either the remembered league or the first one, and fades in. Pressing Next
 * maps the carousel cell back to an array index, stores that ILeague as selectedLeague and moves
 * to ClubSelect, which reads its Group.
 */
using System.Collections;
using System.Collections.Generic;
using LeaguesV2;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace StateMachines.MainGUIStates.NewGameStates
{
    public class LeagueSelect : State<NewGameProcessor>
    {
        private static LeagueSelect _instance;
        private NewGameProcessor _Owner;

        GameObject localGORef = null;
        private CanvasGroup currentCanvasGroup;
        private ILeague[] currentlyLoadedLeagues;
        private List<GameObject> LeagueButtons;
        /// <summary>
        /// Stays -1 until the first Next press. After that it keeps the last chosen index across
        /// visits, because the state is a singleton.
        /// </summary>
        private int leagueID = -1;

        private LeagueSelect()
        {
            if (_instance != null)
                return;
            _instance = this;
        }

        public static LeagueSelect Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new LeagueSelect();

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
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.LeagueSelectPrefab, true, GUIManager.Instance.RefLib.CarouselCanvas.transform);

            // The lists are filled before SetupCarousel is called on the same component.
            SetupLeagueDataForCarousel(StartMenuControl.Instance.Data);

            //Carousel Init
            //-----------------------
            localGORef.GetComponent<LeagueSelectGUI>().SetupCarousel();
            //-----------------------

            currentCanvasGroup = localGORef.GetComponent<CanvasGroup>();

            currentCanvasGroup.alpha = 0;

            _Owner.GUIRef.ButtonNext.onClick.RemoveAllListeners();
            _Owner.GUIRef.ButtonNext.onClick.AddListener(() =>
            {
                CheckMode();
            });

            _Owner.GUIRef.SetButton(currentCanvasGroup, _Owner.GUIRef.ButtonBack, NewGameGUI.StateType.Country);

            // The bound check matters when the country has changed since the last visit. With a
            // remembered index of 3 and a new country that has two leagues, the first cell is
            // selected instead.
            if (leagueID != -1 && leagueID < currentlyLoadedLeagues.Length)
            {
                //for carousel use local carousel and localID
                localGORef.GetComponent<LeagueSelectGUI>().Carousel.SelectedCell.CurrentCellID = leagueID;
                // The cell ID, the last-selected ID and the scroll target are all set to the same
                // index, so the carousel shows and reports the same league.
                localGORef.GetComponent<LeagueSelectGUI>().SetLastSelectedLeagueID(leagueID);
                localGORef.GetComponent<LeagueSelectGUI>().Carousel.ScrollTo(leagueID);
            }
            else //select first Cell
            {
                localGORef.GetComponent<LeagueSelectGUI>().Carousel.SelectedCell.CurrentCellID = 0; 
                localGORef.GetComponent<LeagueSelectGUI>().SetLastSelectedLeagueID(0);
                localGORef.GetComponent<LeagueSelectGUI>().Carousel.ScrollTo(0);
            }

            _Owner.GUIRef.NavigateToCurrentStateBreadCrumb(false);
            _Owner.GUIRef.UpdateDots(false);

            //Fade in the main canvas group
            yield return CanvasAnimation.FadeInCanvasGroups(currentCanvasGroup);
        }

        private void CheckMode()
        {
            SetLeague();

            if (StartMenuControl.Instance.Data.selectedLeague == null)
            {
                Debug.Log("Please select a League");
                return;
            }

            // The step is left only after a league has been stored; a null selectedLeague keeps
            // the player here.
            _Owner.StartCoroutine(CanvasAnimation.FadeOutAndSwitchTo<NewGameProcessor>(currentCanvasGroup, _Owner.stateMachine, ClubSelect.Instance));

        }

        private void SetupLeagueDataForCarousel(NewGameData data)
        {

            // selectableCountries is indexed by the country's ID, the same key that CountrySelect
            // used to store SelectedCountry.
            currentlyLoadedLeagues = data.selectableCountries[data.SelectedCountry.ID].leagues;
            ConstructLeagueCellList();
        }

        private void ConstructLeagueCellList()
        {
            List<string> LeagueNames = localGORef.GetComponent<LeagueSelectGUI>().LeagueNames = new List<string>();
            List<int> LeagueIDs = localGORef.GetComponent<LeagueSelectGUI>().LeagueIDs = new List<int>();
            List<string> LeagueClubCount = localGORef.GetComponent<LeagueSelectGUI>().LeagueClubCount = new List<string>();
            List<string> LeagueMarketWorth = localGORef.GetComponent<LeagueSelectGUI>().LeagueMarketWorth = new List<string>();
            List<string> LeagueStrengthRange = localGORef.GetComponent<LeagueSelectGUI>().LeagueStrengthRange = new List<string>();

            int clubCount = 0;
            var gameManager = GameManager.Instance;
            decimal totalWorth = 0.0m;
            float strengthLow = 0f;
            float strengthHigh = 0f;
            float currentStrength = 0f;

            LeagueButtons = new List<GameObject>();
            for (int i = 0; i < currentlyLoadedLeagues.Length; i++)
            {
                // League names are generated from position, not read from the league. The third
                // league becomes the localized word for League followed by 3.
                LeagueNames.Add(SettingsService.GetLocalizedText("League") + " " + (i + 1));
                LeagueIDs.Add(i);

                // The accumulators are reset for each league, so each league's figures cover only
                // its own clubs.
                totalWorth = 0.0m;
                currentStrength = 0f;
                strengthLow = 0f;
                strengthHigh = 0f;
                clubCount = currentlyLoadedLeagues[i].Group.Count;
                foreach (var club in currentlyLoadedLeagues[i].Group)
                {
                    var prestigeMult = (decimal)ClubCalculator.GetClubPrestigeMultiplicator(club);
                    // Worth and average strength both come from each club's entry in ClubInfoDict.
                    totalWorth += StartMenuControl.Instance.Data.ClubInfoDict[club].totalWorth;
                    currentStrength = StartMenuControl.Instance.Data.ClubInfoDict[club].avgStrength;
                    // Zero doubles as "not set", so the first club seeds both bounds. With
                    // strengths 3.2, 4.5 and 2.8, the range ends as 2.8 to 4.5.
                    if (strengthLow == 0f || currentStrength < strengthLow)
                    {
                        strengthLow = currentStrength;
                    }
                    if (strengthHigh == 0f || currentStrength > strengthHigh)
                    {
                        strengthHigh = currentStrength;
                    }
                }
                LeagueClubCount.Add(clubCount + " " + SettingsService.GetLocalizedText("Clubs"));
                LeagueMarketWorth.Add(SettingsService.GetLocalizedWord("TotalWorth") + ": " + GUIUtilities.GetCurrencyoTokenNumberString(totalWorth));
                // Both bounds are formatted with GetDisplayValue and joined by a hyphen.
                LeagueStrengthRange.Add(SettingsService.GetLocalizedWord("Strengths") + ": " + strengthLow.GetDisplayValue() + "-" + strengthHigh.GetDisplayValue());
            }
        }

        private int GetSelectedLeague()
        {
            // The cell ID goes through LeagueIDs, which here equals the index because
            // LeagueIDs.Add(i) was used. The result is kept in leagueID for the next visit.
            int currentID = localGORef.GetComponent<LeagueSelectGUI>().Carousel.SelectedCell.CurrentCellID;
            leagueID = localGORef.GetComponent<LeagueSelectGUI>().LeagueIDs[currentID];
            return leagueID;
        }

        /// <summary>
        /// The index is applied to the same country's league array that ConstructLeagueCellList
        /// walked, so cell order and league order agree.
        /// </summary>
        private void SetLeague()
        {
            // This holds the league index, used to index the country's league
            // array.
            var selectedLeagueIndex = GetSelectedLeague();
            //Set Selected League in NewGameData
            StartMenuControl.Instance.Data.selectedLeague =
                StartMenuControl.Instance.Data.selectableCountries[StartMenuControl.Instance.Data.SelectedCountry.ID]
                    .leagues[selectedLeagueIndex];

        }

        private void SetButtonDefaultColor()
        {
            foreach (GameObject button in LeagueButtons)
            {
                Image currentButton = button.gameObject.GetComponent<Image>();
                if (currentButton != null)
                    currentButton.color = new Color32(255, 255, 255, 255);
            }
        }

        private void SetActiveButtonColor(Image ButtonImage)
        {
            if (ButtonImage != null)
                ButtonImage.color = new Color32(71, 189, 111, 255);
        }
    }
}
