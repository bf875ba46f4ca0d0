/*
 * Shows the last screen of new-game setup. On entry it spawns one of two summary prefabs, chosen
 * by whether the selected mode is RealManagerCareer, and fills it from
 * StartMenuControl.Instance.Data; leaving the state destroys that prefab. EnterState starts
 * InitializeGUI as a coroutine on the owner. InitializeGUI points Next at the StartGame state and
 * Back at a state chosen by SetupBackButton, then has UpdateSummary write the labels and images.
 * Breadcrumbs and dots are updated only after the frame ends, and the fade-in runs last. The class
 * is a lazily created singleton that keeps the owner and the spawned object between calls.
 */
using UnityEngine;
using System.Collections;
using StateMachines;
using StateMachines.MainGUIStates;
using StateMachines.MainGUIStates.NewGameStates;

namespace StateMachines.MainGUIStates.NewGameStates
{
    /// <summary>
    /// Singleton state showing a summary of the new game settings before the game is started.
    /// </summary>
    public class Summary : State<NewGameProcessor>
    {
        /// <summary>
        /// Single shared instance; the private constructor and the Instance getter keep the first
        /// one created.
        /// </summary>
        private static Summary _instance;
        private NewGameProcessor _Owner;
        /// <summary>
        /// Root of the spawned summary prefab. InitializeGUI sets it and ExitState destroys it.
        /// </summary>
        private GameObject localGORef;
        private CanvasGroup currentCanvasGroup;

        /// <summary>
        /// Only the first construction registers itself; any later one leaves _instance unchanged.
        /// </summary>
        private Summary()
        {
            if (_instance != null)
            {
                return;
            }

            _instance = this;
        }

        public static Summary Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new Summary();
                }

                return _instance;
            }
        }

        public override void EnterState(NewGameProcessor _owner)
        {
            _Owner = _owner;
            
            // Unity runs a coroutine synchronously up to its first yield. So the prefab is already
            // spawned and filled when EnterState returns, and only the breadcrumbs, dots and
            // fade-in wait for later frames.
            _Owner.StartCoroutine(InitializeGUI());
        }

        public override void ExitState(NewGameProcessor _owner)
        {
            // Destroys only the summary prefab spawned on entry, not the surrounding new-game
            // view.
            GUIUtilities.DestroyGUI(localGORef);
        }
        private IEnumerator InitializeGUI()
        {
            // RealManagerCareer uses a separate prefab. UpdateSummary fills it with the favourite
            // country and club and leaves the league fields untouched.
            if (StartMenuControl.Instance.Data.selectedGameMode == User.GameMode.RealManagerCareer)
            {
                localGORef = GUIUtilities.SpawnGUI(SMUtils.Select<NewGameProcessor>().Owner.GUIRef.SummarySelectRealManagerPrefab, true);
            }
            else
            {
                localGORef = GUIUtilities.SpawnGUI(SMUtils.Select<NewGameProcessor>().Owner.GUIRef.SummarySelectPrefab, true);
            }



            currentCanvasGroup = localGORef.GetComponent<CanvasGroup>();
            

            // Visibility starts hidden; the fade in turns it on again.
            currentCanvasGroup.alpha = 0;

            // Next leads to the StartGame state, with this canvas group passed along.
            _Owner.GUIRef.SetButton(currentCanvasGroup, _Owner.GUIRef.ButtonNext, NewGameGUI.StateType.StartGame);
         
            SetupBackButton();
            SummarySelectGUI summarySelectGUIReference = localGORef.GetComponent<SummarySelectGUI>();

            UpdateSummary(summarySelectGUIReference, StartMenuControl.Instance.Data);

            _Owner.GUIRef.ButtonNextText.text = SettingsService.GetLocalizedText("StartGame", LocalizationManager.Category.Words);

            // The label's parent and grandparent layouts are rebuilt at once, so their size fits
            // the new localized text.
            UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(_Owner.GUIRef.ButtonNextText.transform.parent.GetComponent<RectTransform>());
            UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(_Owner.GUIRef.ButtonNextText.transform.parent.parent.GetComponent<RectTransform>());

            // Breadcrumb navigation and the dot update run only after this frame has finished.
            yield return new WaitForEndOfFrame();

            _Owner.GUIRef.NavigateToCurrentStateBreadCrumb(StartMenuControl.Instance.Data.selectedGameMode == User.GameMode.RealManagerCareer);
            _Owner.GUIRef.UpdateDots(StartMenuControl.Instance.Data.selectedGameMode == User.GameMode.RealManagerCareer);

            // Fades in from the alpha of 0 set above; the coroutine ends when the fade finishes.
            yield return CanvasAnimation.FadeInCanvasGroups(currentCanvasGroup);
        }

        /// <summary>
        /// Set back button state depending on the selected game mode.
        /// </summary>
        private void SetupBackButton()
        {
            // Back target by mode. RandomClub goes to Country when the country was picked by hand
            // and to Mode when it was randomized. RealManagerCareer goes to Mode. Every other mode
            // goes back to Club.
            if (StartMenuControl.Instance.Data.selectedGameMode == User.GameMode.RandomClub)
            {
                if (!StartMenuControl.Instance.RandomizeCountry)
                { 
                    _Owner.GUIRef.SetButton(currentCanvasGroup, _Owner.GUIRef.ButtonBack, NewGameGUI.StateType.Country);
                }
                else
                { 
                _Owner.GUIRef.SetButton(currentCanvasGroup, _Owner.GUIRef.ButtonBack, NewGameGUI.StateType.Mode);
                }
            }
            else if (StartMenuControl.Instance.Data.selectedGameMode == User.GameMode.RealManagerCareer)
            {
                _Owner.GUIRef.SetButton(currentCanvasGroup, _Owner.GUIRef.ButtonBack, NewGameGUI.StateType.Mode);
            }
            else
            {
                _Owner.GUIRef.SetButton(currentCanvasGroup, _Owner.GUIRef.ButtonBack, NewGameGUI.StateType.Club);
            }
        }

        /// <summary>
        /// Writes the data into the prefab's fields. The lookups throw unless
        /// data.userCoach.NativeCountry is a key in AllCountriesForNationality and currencyID is a
        /// valid index into currencies.
        /// </summary>
        private void UpdateSummary(SummarySelectGUI gui, NewGameData data)
        {
            gui.UserImage.sprite = SettingsService.Instance.StaffPicUtils.GetManagerSprite(data.userCoach.iconID);
            gui.ModeImage.overrideSprite = _Owner.GUIRef.GetModeSelectionSprite(data.selectedGameMode);
            gui.UserText.text = data.userCoach.FirstName + " " + data.userCoach.LastName;
            gui.NationalityText.text = SettingsService.GetLocalizedCountryByISO3(data.AllCountriesForNationality[data.userCoach.NativeCountry].ISO_3);
            // true shows the 1-13 scale, false the 1-100 scale.
            gui.StrengthSystemText.text = data.strengthSystem ? "1-13" : "1-100";
            // RealManagerCareer shows either the Favourite Club or the Random Offers word,
            // depending on selectedUser.ModeIsFavouriteClub. Any other mode shows its enum name,
            // localized from the Words category.
            gui.ModeText.text = data.selectedGameMode == User.GameMode.RealManagerCareer ?
                    data.selectedUser.ModeIsFavouriteClub ?
                    SettingsService.GetLocalizedWord("FavouriteClub") :
                    SettingsService.GetLocalizedWord("RandomOffers") :
                SettingsService.GetLocalizedText(data.selectedGameMode.ToString(), LocalizationManager.Category.Words);

            if (data.selectedGameMode == User.GameMode.RealManagerCareer)
            {
                gui.CountryImage.overrideSprite = data.selectedFavouriteCountry.getCountryFlag();
                // The title's LocalizedText component is turned off before the text is set here,
                // and turned back on in the other branch.
                gui.CountryTitle.GetComponent<LocalizedText>().enabled = false;
                gui.CountryTitle.text = SettingsService.GetLocalizedText("FavouriteCountry", LocalizationManager.Category.Words);
                gui.CountryText.text = SettingsService.GetLocalizedText(data.selectedFavouriteCountry.ISO_3, LocalizationManager.Category.Countries);

                gui.ClubTitle.GetComponent<LocalizedText>().enabled = false;

                gui.ClubTitle.text = SettingsService.GetLocalizedText("FavouriteClub", LocalizationManager.Category.Words);

                gui.ClubImage.overrideSprite = data.selectedFavouriteClub.TeamLogo;
                gui.ClubText.text = data.selectedFavouriteClub.Name;
            }
            else
            {
                gui.CountryTitle.GetComponent<LocalizedText>().enabled = true;
                gui.CountryImage.overrideSprite = data.SelectedCountry.getCountryFlag();
                gui.CountryText.text = SettingsService.GetLocalizedText(data.SelectedCountry.ISO_3, LocalizationManager.Category.Countries);
                gui.LeagueImage.overrideSprite = _Owner.GUIRef.LeagueSelection;
                gui.LeagueText.text = SettingsService.GetLocalizedText(StringExtension.FirstCharToUpper(data.selectedLeague.Type.ToString()), LocalizationManager.Category.Words);
                // Shows the league's numeric enum value, for example a Type cast to int.
                gui.LeagueNumber.text = ((int) data.selectedLeague.Type).ToString();
                gui.ClubTitle.GetComponent<LocalizedText>().enabled = true;
                gui.ClubImage.overrideSprite = data.selectedClub.TeamLogo;
                gui.ClubText.text = data.selectedClub.Name;
            }

            // Only Weekly and Monthly write a label; any other salary type leaves the prefab's
            // text as it was.
            if (data.weeklySalary == CoreSystem.SalaryTypes.Weekly)
            {
                gui.SalaryCalculationText.text = SettingsService.GetLocalizedWord("Salary_Weekly");
            }
            else if (data.weeklySalary == CoreSystem.SalaryTypes.Monthly)
            {
                gui.SalaryCalculationText.text = SettingsService.GetLocalizedWord("Salary_Monthly");
            }

            // currencyID is the same dropdown index that UserSelection stores, used directly as a
            // list position.
            gui.CurrencyText.text = data.currencies[data.currencyID].name;
        }
    }
}
