/*
 * Lets the player pick a club from the league already stored as selectedLeague in the shared
 * new-game data. InitializeGUI spawns the carousel prefab, fills the parallel name, ID, position,
 * worth and strength lists on ClubSelectGUI, rewires the shared Next and Back buttons, restores
 * the previous pick and fades the panel in. Pressing Next reads the carousel's selected cell,
 * writes the matching Club into StartMenuControl.Instance.Data.selectedClub and moves to Summary.
 * The state is a singleton, so clubID survives between visits, which lets a return to this step
 * preselect the same club.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace StateMachines.MainGUIStates.NewGameStates
{
    public class ClubSelect : State<NewGameProcessor>
    {
        private static ClubSelect _instance;
        private NewGameProcessor _Owner;

        GameObject localGORef = null;
        private CanvasGroup currentCanvasGroup;
        private List<Club> currentlyLoadedClubs;
        private List<GameObject> ClubButtons;
        /// <summary>
        /// A value of -1 means no club has been confirmed yet. GetSelectedClubID overwrites it with
        /// the carousel's selection each time Next is pressed.
        /// </summary>
        private int clubID = -1;
        private NewGameData ngData;
        private ClubSelectGUI clubSelectGUI;

        private ClubSelect()
        {
            if (_instance != null)
                return;
            _instance = this;
        }

        public static ClubSelect Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new ClubSelect();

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
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.ClubSelectPrefab, true, GUIManager.Instance.RefLib.CarouselCanvas.transform);

            // SpawnClubs runs before SetupCarousel, so the ClubSelectGUI lists are already filled
            // when the carousel is set up.
            SpawnClubs(StartMenuControl.Instance.Data);

            //Carousel Init
            //-----------------------
            clubSelectGUI = localGORef.GetComponent<ClubSelectGUI>();
            clubSelectGUI.SetupCarousel();
            //-----------------------

            currentCanvasGroup = localGORef.GetComponent<CanvasGroup>();

            currentCanvasGroup.alpha = 0;

            // ButtonNext lives on the owner's GUIRef and every new-game step reuses it. The
            // previous step's handler is therefore removed before this one is added; without that,
            // one press would run both.
            _Owner.GUIRef.ButtonNext.onClick.RemoveAllListeners();
            _Owner.GUIRef.ButtonNext.onClick.AddListener(() =>
            {
                CheckMode();
            });

            _Owner.GUIRef.SetButton(currentCanvasGroup, _Owner.GUIRef.ButtonBack, NewGameGUI.StateType.League);

            // On a return visit the last confirmed club is handed back to the GUI so the carousel
            // can start on it.
            if(clubID != -1)
            {
                localGORef.GetComponent<ClubSelectGUI>().SetLastSelectedClubID(clubID);
            }

            // When the label is not literally "Next", it is replaced with the localized text. The
            // layouts of its parent and grandparent are then rebuilt at once, and one frame passes
            // before the carousel position is set.
            if (_Owner.GUIRef.ButtonNextText.text != "Next")
            {
                _Owner.GUIRef.ButtonNextText.text = SettingsService.GetLocalizedText("Next");
                LayoutRebuilder.ForceRebuildLayoutImmediate(_Owner.GUIRef.ButtonNextText.transform.parent.GetComponent<RectTransform>());
                LayoutRebuilder.ForceRebuildLayoutImmediate(_Owner.GUIRef.ButtonNextText.transform.parent.parent.GetComponent<RectTransform>());
                yield return new WaitForEndOfFrame();
            }

            _Owner.GUIRef.NavigateToCurrentStateBreadCrumb(false);
            _Owner.GUIRef.UpdateDots(false);

            //Carousel Init
            //-----------------------
            localGORef.GetComponent<ClubSelectGUI>().InitializeCarouselPosition();
            Debug.Log("TargetIndex is: " + localGORef.GetComponent<ClubSelectGUI>().Carousel.GetTargetIndex());
            //-----------------------

            //Fade in the main canvas group
            yield return CanvasAnimation.FadeInCanvasGroups(currentCanvasGroup);
        }

        private void CheckMode()
        {
            SetClub();

            if (StartMenuControl.Instance.Data.selectedClub == null)
            {
                Debug.Log("Please select a Club");
                return;
            }

            _Owner.StartCoroutine(CanvasAnimation.FadeOutAndSwitchTo<NewGameProcessor>(currentCanvasGroup, _Owner.stateMachine, Summary.Instance));
        }

        private void SpawnClubs(NewGameData data)
        {
            ngData = data;

            // The order of the league's Group fixes each club's index, both here and later in
            // SetClub.
            currentlyLoadedClubs = data.selectedLeague.Group;
            Debug.Log("currentlyLoadedClubs" + currentlyLoadedClubs.Count);
            ConstructClubButtonList();
        }

        private void ConstructClubButtonList()
        {
            List<string> ClubNames = localGORef.GetComponent<ClubSelectGUI>().ClubNames = new List<string>();
            List<int> ClubIDs = localGORef.GetComponent<ClubSelectGUI>().ClubIDs = new List<int>();
            List<string> ClubPosition = localGORef.GetComponent<ClubSelectGUI>().ClubPosition = new List<string>();
            List<string> ClubMarketWorth = localGORef.GetComponent<ClubSelectGUI>().ClubMarketWorth = new List<string>();
            List<string> ClubStrength = localGORef.GetComponent<ClubSelectGUI>().ClubStrength = new List<string>();

            ClubButtons = new List<GameObject>();
            for (int i = 0; i < currentlyLoadedClubs.Count; i++)
            {
                ClubNames.Add(currentlyLoadedClubs[i].Name);
                // The ID is simply the list index. For three clubs the IDs are 0, 1 and 2, and
                // ClubIDs[2] maps carousel cell 2 back to currentlyLoadedClubs[2].
                ClubIDs.Add(i);
                // Position and average strength are looked up in ClubInfoDict by the Club itself.
                // Market worth is computed by ClubCalculator.GetClubMarketworthAllKickers.
                ClubPosition.Add(SettingsService.GetLocalizedWord("StartingPosition") + " " + ngData.ClubInfoDict[currentlyLoadedClubs[i]].position);
                ClubMarketWorth.Add(SettingsService.GetLocalizedWord("TotalWorth") + ": " + GUIUtilities.GetCurrencyoTokenNumberString(ClubCalculator.GetClubMarketworthAllKickers(currentlyLoadedClubs[i]), 1));
                ClubStrength.Add(SettingsService.GetLocalizedWord("Strength") + ": " + ngData.ClubInfoDict[currentlyLoadedClubs[i]].avgStrength);
            }
        }

        private int GetSelectedClubID()
        {
            // The carousel cell ID is translated through ClubIDs rather than used directly. The
            // result is stored in clubID so a later visit can preselect it.
            int currentID = clubSelectGUI.Carousel.SelectedCell.CurrentCellID;
            clubID = clubSelectGUI.ClubIDs[currentID];
            Debug.Log("Selected : " + clubSelectGUI.ClubNames[clubID]);
            return clubID;
        }

        private void SetClub()
        {
            var selectedClubID = GetSelectedClubID();
            //Set Selected Club in NewGameData
            StartMenuControl.Instance.Data.selectedClub = currentlyLoadedClubs[selectedClubID];
        }

        private void SetButtonDefaultColor()
        {
            foreach (GameObject button in ClubButtons)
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
