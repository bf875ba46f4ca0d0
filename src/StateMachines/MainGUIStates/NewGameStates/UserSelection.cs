/*
 * Runs the first new-game step, where the player enters name, nationality, image, difficulty,
 * strength scale, salary period, currency, favourite country and favourite club. EnterState spawns
 * the new-game view if none exists, builds filtered and localized country and club lists, and
 * spawns one input mask. LoadInput then copies the values cached in StartMenuControl.Instance.Data
 * into that mask. Dropdown choices are mapped back to countries and clubs by comparing the
 * displayed text, so the lists built on entry must match what the dropdowns show. Pressing Next
 * runs CheckUserInput, which either rejects empty names with a warning popup or calls SaveInput to
 * write the data back and fades over to ModeSelect.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System.Collections;
using System.Linq;
using StateMachines;
using StateMachines.MainGUIStates;
using StateMachines.MainGUIStates.NewGameStates;

namespace StateMachines.MainGUIStates.NewGameStates
{
    /// <summary>
    /// Singleton state for Control of initializing a new game. First state to occur when starting a new game.
    /// </summary>
    public class UserSelection : State<NewGameProcessor>
    {
        /// <summary>
        /// Shared instance, created on first access to Instance.
        /// </summary>
        private static UserSelection _instance;
        /// <summary>
        /// When true on exit, the whole new-game view is destroyed. EnterState sets it to false.
        /// </summary>
        private bool destroyparentGUI;
        private NewGameProcessor _Owner;
        /// <summary>
        /// Spawned input masks, one per user. LoadInput indexes them in step with ngData.Users.
        /// </summary>
        private List<GameObject> UserInputs;
        private GameObject ucontrols;
        public TextMeshProUGUI ButtonNextText;
        private GameObject NewGameView;
        private CanvasGroup currentCanvasGroup;

        /// <summary>
        /// Defaults for a fresh mask. The difficulty and strength values are dropdown indices, but
        /// defaultNationalityIndex is passed as a key into AllCountriesForNationality, not as a
        /// dropdown position.
        /// </summary>
        int defaultDifficultyIndex = 2;
        int defaultStrengthSystemIndex = 0;
        int defaultNationalityIndex = 21;
        int defaultUserImageIndex = 0;

        private Difficulties difficulties;
        /// <summary>
        /// Playable countries sorted by Name, and the clubs of those countries within the playable
        /// leagues. Both are rebuilt on each EnterState.
        /// </summary>
        private List<Country> _playableCountries = new List<Country>();
        private List<Club> _playableClubs = new List<Club>();

        /// <summary>
        /// Dropdown option texts. For nationality, every country's localized name sorted
        /// alphabetically; for favourite country, the playable countries' localized names in
        /// _playableCountries order.
        /// </summary>
        private List<string> _localizedAvailableNationalities = new List<string>();
        private List<string> _localizedPlayableNationalities = new List<string>();


        /// <summary>
        /// Constructor is private. Instead called via singleton getter on demand
        /// </summary>
        private UserSelection()
        {
            // Keeps the first instance; a later construction leaves _instance unchanged.
            if (_instance != null)
            {
                return;
            }

            _instance = this;
        }
        /// <summary>
        /// Returns the singleton instance, creating it on demand.
        /// </summary>
        public static UserSelection Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new UserSelection();
                }

                return _instance;
            }
        }

        /// <summary>
        /// State machine function that runs once per state initilaization. Calls GUI and subscribes 
        /// </summary>
        public override void EnterState(NewGameProcessor _owner)
        {
            _Owner = _owner;

            // The shared view is spawned, hidden and faded in only when the owner has none yet;
            // otherwise the existing one is reused.
            if (_Owner.GUIRef == null)
            {
                NewGameView = GUIUtilities.SpawnGUI(_Owner.NewGamePrefab, true);
                NewGameView.GetComponent<CanvasGroup>().alpha = 0;
                var viewCanvasGroup = NewGameView.GetComponent<CanvasGroup>();
                _Owner.StartCoroutine(CanvasAnimation.FadeInCanvasGroups(viewCanvasGroup));
            }

            // These lists must exist before InitializeGUI, because the dropdowns are filled from
            // them.
            _playableCountries = GetPlayableNations(StartMenuControl.Instance.Data.AllCountriesForNationality.Values.ToList());
            _playableClubs = GetPlayableClubs(_playableCountries);

            _localizedAvailableNationalities = GetLocalizedNationalities(StartMenuControl.Instance.Data.AllCountriesForNationality, true);
            _localizedPlayableNationalities = GetLocalizedNationalities(_playableCountries);
            
            difficulties = GameDesignData.Difficulties;

            destroyparentGUI = false;

            // A fresh list on each entry. The old mask objects are destroyed by ResetInputMasks,
            // not through this list.
            UserInputs = new List<GameObject>();

            // InitializeGUI spawns the mask with defaults first, and LoadInput then overwrites
            // them from the cached data, so these two calls must stay in this order.
            InitializeGUI();
            LoadInput(StartMenuControl.Instance.Data);

            _Owner.GUIRef.NavigateToCurrentStateBreadCrumb(StartMenuControl.Instance.Data.selectedGameMode == User.GameMode.RealManagerCareer);
            _Owner.GUIRef.UpdateDots(StartMenuControl.Instance.Data.selectedGameMode == User.GameMode.RealManagerCareer);
        }

        /// <summary>
        /// State machine function that runs once per state exit.  Does garbage collecting
        /// </summary>
        public override void ExitState(NewGameProcessor _owner)
        {
            _Owner = _owner;

            // The shared view is destroyed only when destroyparentGUI is true and the view still
            // exists.
            if (destroyparentGUI && _Owner.GUIRef != null)
            {
                GUIUtilities.DestroyGUI(_Owner.GUIRef.gameObject);
            }
        }

        /// <summary>
        /// Fills the nationality dropdown with all countries and selects the one whose key is cID.
        /// An unknown key throws in the dictionary lookup.
        /// </summary>
        private void SetupNationsDropDown(TMP_Dropdown dropdown, int cID)
        {
           
                // Logs the list count and the country key.
                Debug.Log("<color=yellow>DO I TRIGGER</color>" + _localizedAvailableNationalities.Count.ToString() + " " + cID);
            

           
                dropdown.ClearOptions();
                dropdown.AddOptions(_localizedAvailableNationalities);

                // The selection is found by matching the localized name, because alphabetical
                // sorting makes key and option position differ; a name not found gives index 0.
                dropdown.value = GetDropDownIDFromCountry(StartMenuControl.Instance.Data.AllCountriesForNationality[cID], dropdown);
        }

        /// <summary>
        /// Option order is Monthly then Weekly. LoadInput and SaveInput rely on it: index 0 means
        /// Monthly, 1 means Weekly.
        /// </summary>
        private void SetupSalaryDropDown(TMP_Dropdown dropdown, int SelectedSalaryID)
        {
            List<string> salaryOptions = new List<string>();

            salaryOptions.Add(SettingsService.GetLocalizedWord("Salary_Monthly"));
            salaryOptions.Add(SettingsService.GetLocalizedWord("Salary_Weekly"));

            dropdown.ClearOptions();
            dropdown.AddOptions(salaryOptions);

            dropdown.value = SelectedSalaryID;
        }

        /// <summary>
        /// selectedFavCountryID is a position in the playable-country list, not a country ID.
        /// </summary>
        private void SetupFavCountryDropDown(TMP_Dropdown dropdown, int selectedFavCountryID)
        {
            dropdown.ClearOptions();
            dropdown.AddOptions(_localizedPlayableNationalities);

            dropdown.value = selectedFavCountryID;
        }

        /// <summary>
        /// Options are club names in _playableClubs order; SelectedFavClubID is a dropdown index.
        /// </summary>
        private void SetupFavClubDropDown(TMP_Dropdown dropdown, int SelectedFavClubID)
        {
            List<string> favclubs = new List<string>();
            foreach (Club club in _playableClubs)
            {
                favclubs.Add(club.Name);
            }

            dropdown.ClearOptions();
            dropdown.AddOptions(favclubs);

            dropdown.value = SelectedFavClubID;
        }

        /// <summary>
        /// Options follow the order of the currencies list, so the dropdown index serves directly
        /// as currencyID; for example, index 2 means currencies[2].
        /// </summary>
        private void SetupCurrencyDropDown(TMP_Dropdown dropdown, int SelectedCurrencyID)
        {
            List<string> currencyNames = new List<string>();

            for (int i = 0; i < StartMenuControl.Instance.Data.currencies.Count; i++)
            {
                currencyNames.Add(SettingsService.GetLocalizedText(StartMenuControl.Instance.Data.currencies[i].isocode, LocalizationManager.Category.Phrases));
            }
            dropdown.ClearOptions();
            dropdown.AddOptions(currencyNames);

            dropdown.value = SelectedCurrencyID;
        }

        /// <summary>
        /// Returns list of all nationalities - given dictionary
        /// </summary>
        List<string> GetLocalizedNationalities(Dictionary<int, Country> allCountries, bool sortAlphabetically)
        {
            var nationalities = new List<string>();

            foreach (KeyValuePair<int, Country> pair in allCountries)
            {
                nationalities.Add(SettingsService.GetLocalizedCountryByISO3(pair.Value.ISO_3));
            }

            if (sortAlphabetically)
            { 
                nationalities = nationalities.OrderBy(x => x).ToList();
            }

            return nationalities;
        }

        /// <summary>
        /// Returns list of all nationalities - given list
        /// </summary>
        List<string> GetLocalizedNationalities(List<Country> filteredCountries)
        {
            var nationalities = new List<string>();

            foreach (Country country in filteredCountries)
            {
                nationalities.Add(SettingsService.GetLocalizedCountryByISO3(country.ISO_3));
            }

            return nationalities;
        }

        /// <summary>
        /// Returns a new list of countries that are playable.
        /// </summary>
        /// <param name="allcountries">all countries</param>
        /// <returns>List that contains only playable countries</returns>
        List<Country> GetPlayableNations(List<Country> allcountries)
        {
            List<Country> filteredCountries = new List<Country>();

            foreach (Country c in allcountries)
            {
                if (c.isPlayable)
                {
                    filteredCountries.Add(c);
                }
            }

            if (filteredCountries.Count == 0) { Debug.LogError("No countries playable"); }
            return filteredCountries.OrderBy(x => x.Name).ToList() ;
        }

        /// <summary>
        /// Returns a new list of clubs that are playable.
        /// </summary>
        /// <param name="playableCountries">playable countries</param>
        /// <returns>List that contains only playable clubs</returns>
        List<Club> GetPlayableClubs(List<Country> playableCountries)
        {
            List<Club> playableClubs = new List<Club>();

            var lastPlayableLeague = SettingsService.Instance.IsThirdLeagueDeactivated 
                ? RulesStore.LeagueID.SecondLeague
                :RulesStore.LeagueID.ThirdLeague;



            foreach (Country pc in playableCountries)
            {
                foreach (Club c in StartMenuControl.Instance.Data.selectableClubs.Values)
                {
                    // A club whose NationID matches no playable country is never added.
                    if (c.NationID == pc.ID && c.CurrentLeague.Type <= lastPlayableLeague && c.CurrentLeague.Type != RulesStore.LeagueID.ForeignLeague)
                    {
                        playableClubs.Add(c);
                    }
                }
            }
            return playableClubs.OrderBy(x => x.Name).ToList();
        }

        /// <summary>
        /// Maps the selected option back to a country key by comparing its text with every
        /// country's localized name. The first match wins; no match logs an error and returns key
        /// 0.
        /// </summary>
        int GetCountryIDFromDropDownID(TMP_Dropdown dropdown)
        {
            foreach (KeyValuePair<int, Country> pair in StartMenuControl.Instance.Data.AllCountriesForNationality)
            {
                if (dropdown.options[dropdown.value].text ==
                    SettingsService.GetLocalizedCountryByISO3(pair.Value.ISO_3))
                {
                    return pair.Key;
                }
            }
            Debug.LogError("No Country By That Name Available: " + dropdown.options[dropdown.value].text);
            return 0;
        }

        /// <summary>
        /// Returns the position of the first option equal to the country's localized name, or 0
        /// when none matches.
        /// </summary>
        int GetDropdownIDFromCountryID(TMP_Dropdown dropdown, Country c)
        {
            foreach (TMP_Dropdown.OptionData option in dropdown.options)
            {
                if (option.text == SettingsService.GetLocalizedCountryByISO3(c.ISO_3))
                {
                    return dropdown.options.IndexOf(option);
                }
            }
            Debug.LogError("No Country By That Name Available: " + dropdown.options[dropdown.value].text);
            return 0;
        }


        /// <summary>
        /// Maps the selected club name to the key of the first club in selectableClubs with that
        /// Name. Clubs sharing a name resolve to the same key, and no match returns 0.
        /// </summary>
        int GetClubIDFromDropDownID(TMP_Dropdown dropdown)
        {
            foreach (KeyValuePair<int, Club> pair in StartMenuControl.Instance.Data.selectableClubs)
            {
                if (dropdown.options[dropdown.value].text == pair.Value.Name)
                {
                    return pair.Key;
                }
            }
            Debug.LogError("No Club By That Name Available: " + dropdown.options[dropdown.value].text);
            return 0;
        }

        /// <summary>
        /// Linear search for the country's localized name among the options. When the name is
        /// absent it returns 0, so the first option gets selected.
        /// </summary>
        int GetDropDownIDFromCountry(Country selectedCountry, TMP_Dropdown dropdown)
        {
            for (int i = 0; i < dropdown.options.Count; i++)
            {
                if (dropdown.options[i].text == SettingsService.GetLocalizedCountryByISO3(selectedCountry.ISO_3))
                {
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// Same search by club Name, returning 0 when the name is absent.
        /// </summary>
        int GetDropDownIDFromClub(Club selectedClub, TMP_Dropdown dropdown)
        {
            for (int i = 0; i < dropdown.options.Count; i++)
            {
                if (dropdown.options[i].text == selectedClub.Name)
                {
                    return i;
                }
            }

            return 0;
        }

        /// <summary>
        /// Sets up the GUI. Called during EnterState.
        /// </summary>
        private void InitializeGUI()
        {
            // The user-selection sector is hidden and faded in on every entry, even when the
            // surrounding view already exists.
            currentCanvasGroup = _Owner.GUIRef.UserSelectionSector.GetComponent<CanvasGroup>();

            currentCanvasGroup.alpha = 0;

            _Owner.StartCoroutine(CanvasAnimation.FadeInCanvasGroups(currentCanvasGroup));


            SpawnUserInputMasks(_Owner.GUIRef);
            // The Next label is relocalized and its parent layout rebuilt only when its text
            // differs from Next.
            if (_Owner.GUIRef.ButtonNextText.text != "Next")
            {
                _Owner.GUIRef.ButtonNextText.text = SettingsService.GetLocalizedText("Next", LocalizationManager.Category.Words);
                UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(_Owner.GUIRef.ButtonNextText.transform.parent.GetComponent<RectTransform>());
            }

            // No back target on this step.
            _Owner.GUIRef.SetButton(currentCanvasGroup, _Owner.GUIRef.ButtonBack, NewGameGUI.StateType.None);
            // Removing the existing listeners first leaves exactly one handler, so each press
            // starts CheckUserInput once.
            _Owner.GUIRef.ButtonNext.onClick.RemoveAllListeners();
            _Owner.GUIRef.ButtonNext.onClick.AddListener(() =>
                                                         {
                                                             _Owner.StartCoroutine(CheckUserInput());
                                                         });
        }

        /// <summary>
        /// Loads up the reference managers and user defaults contained in cache (created on game loads).
        /// </summary>
        private void LoadInput(NewGameData ngData)
        {
            // Expects a mask in UserInputs for each entry in Users; every mask is filled from the
            // same userCoach.
            for (int i = 0; i < ngData.Users.Count; i++)
            {
                NewUserGUI user = UserInputs[i].GetComponent<NewUserGUI>();

                user.firstName.text = ngData.userCoach.FirstName;
                user.lastName.text = ngData.userCoach.LastName;

                // Mirrors SaveInput. Strength true maps to option 0 and false to 1; Monthly maps
                // to 0 and any other salary type to 1.
                user.StrengthSystem.value = ngData.strengthSystem ? 0 : 1;
                user.SalaryOption.value = ngData.weeklySalary == CoreSystem.SalaryTypes.Monthly ? 0 : 1; 
                user.CurrencyType.value = ngData.currencyID;

                user.UserImage.SetSelector(ngData.userCoach.iconID);

                // These setup calls rebuild the options and set the value again, so the salary
                // dropdown ends on selectedSalary and the currency dropdown on currencyID.
                SetupNationsDropDown(user.NationalityDropDown, ngData.userCoach.NativeCountry);
                SetupSalaryDropDown(user.SalaryOption, ngData.selectedSalary);
                SetupCurrencyDropDown(user.CurrencyType, ngData.currencyID);

                // The favourite indices are looked up in the options SpawnUserInputMasks placed,
                // before the setup call clears them. The same list is added back, so each index
                // stays valid.
                SetupFavCountryDropDown(user.FavCountryDropdown, GetDropDownIDFromCountry(ngData.selectedFavouriteCountry, user.FavCountryDropdown));
                SetupFavClubDropDown(user.FavClubDropdown, GetDropDownIDFromClub(ngData.selectedFavouriteClub, user.FavClubDropdown));
            }

            for (int i = 0; i < ngData.Users.Count; i++)
            {
                // Selects the last difficulties.list entry equal to the user's difficulty; -1 is
                // assigned when none matches.
                int diffIndex = -1;
                for(int j = 0; j < difficulties.list.Count; j ++)
                {
                    if(ngData.Users[i].difficulty == difficulties.list[j])
                    {
                        diffIndex = j;
                    }
                }
                UserInputs[i].GetComponent<NewUserGUI>().Difficulty.value = diffIndex;
            }
        }

        /// <summary>
        /// Saves the user input into the data object.
        /// </summary>
        private void SaveInput(List<GameObject> Inputs, NewGameData ngData)
        {
            // For each mask, resolves nationality, favourite country and favourite club from the
            // dropdown text, then writes to ngData only when both names are non-blank.
            for (int i = 0; i < Inputs.Count; i++)
            {
                NewUserGUI inputEntry = Inputs[i].GetComponent<NewUserGUI>();
                TMP_InputField fName = inputEntry.firstName;
                TMP_InputField lName = inputEntry.lastName;

                // These lookups run before the name check, so the dictionaries are indexed even
                // for input that is skipped afterwards.
                Country nationality         = ngData.AllCountriesForNationality[GetCountryIDFromDropDownID(inputEntry.NationalityDropDown)];
                Country favCountry           = ngData.AllCountriesForNationality[GetCountryIDFromDropDownID(inputEntry.FavCountryDropdown)];
                Club favClub                = StartMenuControl.Instance.Data.selectableClubs[GetClubIDFromDropDownID(inputEntry.FavClubDropdown)];
               

                if (!string.IsNullOrWhiteSpace(fName.text) && !string.IsNullOrWhiteSpace(lName.text))
                {
                    // With an existing coach and user, both are edited in place; otherwise a new
                    // user and coach are created.
                    if (ngData.userCoach != null && ngData.selectedUser != null)
                    {
                        // Settings are written to ngData first because EditCoachAndUser copies
                        // strengthSystem and weeklySalary from it. Option 0 means the 1-13 scale
                        // and Monthly.
                        ngData.strengthSystem = inputEntry.StrengthSystem.value == 0 ? true : false;
                        ngData.weeklySalary = (inputEntry.SalaryOption.value == 0) ? CoreSystem.SalaryTypes.Monthly : CoreSystem.SalaryTypes.Weekly;
                        ngData.currencyID = inputEntry.CurrencyType.value;

                        ngData.userCoach.iconID = inputEntry.UserImage.GetCurrentPageIndex();
                        ngData.selectedFavouriteCountry = favCountry;
                        ngData.selectedFavouriteClub = favClub;

                        EditCoachAndUser(ngData, fName.text, lName.text, inputEntry.Difficulty.value, nationality, inputEntry.UserImage.GetCurrentPageIndex(), favCountry, favClub);
                        ngData.selectedUser.UserCoach = ngData.userCoach;
                    }
                    else
                    {
                        ngData.strengthSystem = inputEntry.StrengthSystem.value == 0 ? true : false;
                        ngData.weeklySalary = (inputEntry.SalaryOption.value == 0) ? CoreSystem.SalaryTypes.Monthly : CoreSystem.SalaryTypes.Weekly;
                        ngData.currencyID = inputEntry.CurrencyType.value;
                        
                        ngData.selectedFavouriteCountry = favCountry;
                        ngData.selectedFavouriteClub = favClub;

                        // CreateNewUser must run first. It sets ngData.selectedUser, which
                        // CreateNewCoach writes CoachID into, and it fills Users[index], whose
                        // userID CreateNewCoach reads.
                        CreateNewUser(ngData, inputEntry, i);
                        CreateNewCoach(ngData, fName.text, lName.text, nationality, i, inputEntry.UserImage.GetCurrentPageIndex(), favCountry, favClub);
                        
                        ngData.userCoach.iconID = inputEntry.UserImage.GetCurrentPageIndex();
                        ngData.selectedUser.UserCoach = ngData.userCoach;


                    }
                    // selectedSalary keeps the raw dropdown index for LoadInput, while lastSalary
                    // takes the salary type just chosen.
                    ngData.selectedSalary = inputEntry.SalaryOption.value;
                    ngData.lastSalary = ngData.weeklySalary;
                    ngData.firstTime = true;

                    // The culture is switched using the currency index plus one.
                    GUIUtilities.ChangeCulture(ngData.currencyID + 1);
                }
            }

        }

        /// <summary>
        /// Updates the refrence coach and user incase of change from NewGameProcessor defaults
        /// </summary>
        private void EditCoachAndUser(NewGameData ngData, string fname, string lname, int difficultyID, Country nationality, int iconID, Country favCountry, Club favClub)
        {
            // Each coach field is written only when it differs from the input.
            if (ngData.userCoach.FirstName != fname)
            {
                ngData.userCoach.FirstName = fname;
            }

            if (ngData.userCoach.LastName != lname)
            {
                ngData.userCoach.LastName = lname;
            }

            if (ngData.userCoach.NativeCountry != nationality.ID)
            {
                ngData.userCoach.NativeCountry = nationality.ID;
            }
            if(ngData.userCoach.iconID != iconID)
            {
                ngData.userCoach.iconID = iconID;
            }
            if(ngData.userCoach.favouriteCountryID != favCountry.ID)
            {
                ngData.userCoach.favouriteCountryID = favCountry.ID;
            }
            if(ngData.userCoach.favouriteClubID != favClub.ID)
            {
                ngData.userCoach.favouriteClubID = favClub.ID;
            }

            // difficultyID is a position in difficulties.list. The entry is replaced only when the
            // ID changed, and an out-of-range ID throws.
            if (ngData.selectedUser.difficultyID != difficultyID)
            {
                ngData.selectedUser.difficulty = difficulties.list[difficultyID];
                ngData.selectedUser.difficultyID = difficultyID;
                Debug.Log("Difficulty is: " + ngData.selectedUser.difficultyID + " |" + difficulties.list[difficultyID]);
            }

            if (ngData.selectedFavouriteCountry != favCountry)
            {
                ngData.selectedFavouriteCountry = favCountry;
            }

            if (ngData.selectedFavouriteClub != favClub)
            {
                ngData.selectedFavouriteClub = favClub;
            }

            // Reads ngData.strengthSystem, weeklySalary and lastSalary. SaveInput sets lastSalary
            // only after this call, so the value copied here is the one from before this save.
            ngData.selectedUser.StrengthSystem = ngData.strengthSystem ? CoreSystem.StrengthSystems.thirteen : CoreSystem.StrengthSystems.hundred;

           
            ngData.selectedUser.weeklySalary = ngData.weeklySalary;
            ngData.selectedUser.lastSalaryType = ngData.lastSalary;

            // Matches the fixed ID that CreateNewCoach gives the player's coach.
            ngData.selectedUser.CoachID = 99999;
        }

        /// <summary>
        /// Generates a new coaches based on user input, sets up references for the game.
        /// </summary>
        void CreateNewCoach(NewGameData ngData, string fname, string lname, Country nationality, int index, int iconID, Country favCountry, Club favClub)
        {
            // Builds the player's coach from the input. It needs ngData.Users[index] and
            // ngData.selectedUser, which CreateNewUser provides.
            Coach tCoach = new Coach();

            tCoach.FirstName = fname;
            tCoach.LastName = lname;
            tCoach.iconID = iconID;
            tCoach.UserID = ngData.Users[index].userID;
            tCoach.IsPlayer = true;
            tCoach.NativeCountry = nationality.ID;

            tCoach.FavouriteCountry = favCountry;
            tCoach.favouriteCountryID = favCountry.ID;

            tCoach.FavouriteClub = favClub;
            tCoach.favouriteClubID = favClub.ID;

            // Logs the nationality found under the key just set; a missing key would throw here.
            Debug.Log("<color=green> Nationality for TempCoach Set to:  </color>" + ngData.AllCountriesForNationality[tCoach.NativeCountry].Name);

            // Fixed ID, shared with selectedUser.CoachID below and with EditCoachAndUser.
            tCoach.ID = 99999;

            tCoach.Level = 0;
            tCoach.PlayingTechnique = Enums.Tactics.PlayingTechniques.Normal;
            tCoach.PlayStyle = new PlayStyle(Enums.Tactics.PlayStyle.ID.LongBalls);

            ngData.userCoach = tCoach;
            ngData.selectedUser.CoachID = tCoach.ID;
        }

        /// <summary>
        /// Creates a new user for referencing template.
        /// </summary>
        private void CreateNewUser(NewGameData ngData, NewUserGUI player, int index)
        {
            // The difficulty dropdown value indexes difficulties.list. The strength scale comes
            // from ngData.strengthSystem, which SaveInput has already set.
            User tUser = new User(
                difficulties.list[player.Difficulty.value],
            ngData.strengthSystem ? CoreSystem.StrengthSystems.thirteen : CoreSystem.StrengthSystems.hundred);

            tUser.difficultyID = player.Difficulty.value;
           
            // Removing the entry first lets Add store the new user under the same index without a
            // duplicate key.
            ngData.Users.Remove(index);
            ngData.Users.Add(index, tUser);
            ngData.selectedUser = ngData.Users[index];
        }

        /// <summary>
        /// Method to spawn the GUI in the "UserSelection" if the player is a local or online player.
        /// </summary>
        private void SpawnUserInputMasks(NewGameGUI NewGameGUIRef)
        {
            int cnt = 1; // player mode left from multi player support. All operations designed around variable count of players, set here to 1.

            // Destroys existing masks in the sector before spawning, so re-entering the state does
            // not stack them.
            ResetInputMasks(NewGameGUIRef);

            for (int k = 0; k < cnt; k++)
            {
                // Spawned as a child of the sector, which ResetInputMasks clears on its next call.
                GameObject ngui = GUIUtilities.SpawnGUI(NewGameGUIRef.UserInputPrefab, true, NewGameGUIRef.UserSelectionSector.transform);
                UserInputs.Add(ngui);

                NewUserGUI newUserGUI = ngui.GetComponent<NewUserGUI>();
                List<string> difficultyNames = new List<string>();

                // Options are localized difficulty names in difficulties.list order, so a dropdown
                // index equals a list index.
                foreach (Difficulty difficulty in difficulties.list)
                {
                    difficultyNames.Add(SettingsService.GetLocalizedWord(difficulty.difficultyLocalization));
                }

                newUserGUI.Difficulty.AddOptions(difficultyNames);
                newUserGUI.Difficulty.value = defaultDifficultyIndex;
                newUserGUI.StrengthSystem.value = defaultStrengthSystemIndex;
               
                newUserGUI.UserImage.Init(SettingsService.Instance.StaffPicUtils.GetManagerSpriteList());
                newUserGUI.UserImage.SetSelector(defaultUserImageIndex);

                // defaultNationalityIndex is passed as a country key, resolved to an option by
                // name.
                SetupNationsDropDown(newUserGUI.NationalityDropDown, defaultNationalityIndex);
                SetupSalaryDropDown(newUserGUI.SalaryOption, 0);
                SetupCurrencyDropDown(newUserGUI.CurrencyType, 0);

                // The favourite dropdowns start at index 0, which is the playable country and club
                // that come first by Name.
                SetupFavCountryDropDown(newUserGUI.FavCountryDropdown, 0);
                SetupFavClubDropDown(newUserGUI.FavClubDropdown, 0);
            }
        }

        private void ResetInputMasks(NewGameGUI GuiRef)
        {
            if (GuiRef.UserSelectionSector != null)
            {
                foreach (Transform child in GuiRef.UserSelectionSector.transform)
                {
                    // Object.Destroy is deferred until the end of the frame, so the children are
                    // still present while the loop walks them.
                    Object.Destroy(child.gameObject);
                    UserInputs.Clear();
                }
            }
        }


        /// <summary>
        /// Check if the entered data is valid.
        /// </summary>
        private IEnumerator CheckUserInput()
        {
            // Collects one line per missing name for the log; only the localized reason is shown
            // to the player.
            string ErrorText = "";

            bool isFirstNameEntered = true;
            bool isLastNameEntered = true;

            for (int i = 0; i < UserInputs.Count; i++)
            {
                if (string.IsNullOrWhiteSpace(UserInputs[i].GetComponent<NewUserGUI>().firstName.text))
                {
                    isFirstNameEntered = false;
                    ErrorText = ErrorText + "Player Nr." + i + " First Name missing" + System.Environment.NewLine;
                }

                if (string.IsNullOrWhiteSpace(UserInputs[i].GetComponent<NewUserGUI>().lastName.text))
                {
                    isLastNameEntered = false;
                    ErrorText = ErrorText + "Player Nr." + i + " Last Name missing" + System.Environment.NewLine;
                }
            }

            if (!isFirstNameEntered || !isLastNameEntered)
            {
                Debug.Log(ErrorText);

                string reason = "";

                // The reason phrase depends on what is missing: both names, only the first, or
                // only the last.
                if (!isFirstNameEntered && !isLastNameEntered)
                {
                    reason= SettingsService.GetLocalizedText("UserSelection_EnterFirstAndLastName", LocalizationManager.Category.Phrases);
                }
                else if (!isFirstNameEntered)
                {
                    reason = SettingsService.GetLocalizedText("UserSelection_EnterFirstName", LocalizationManager.Category.Phrases);
                }
                else 
                {
                    reason = SettingsService.GetLocalizedText("UserSelection_EnterLastName", LocalizationManager.Category.Phrases);
                }




                // Shows the warning popup without yielding; the state and the entered data stay as
                // they are.
                GUIManager.Instance.PopUpMgr.SpawnWarningWindowInfo(SettingsService.GetLocalizedText("UserSelection_NoUserNameSet", LocalizationManager.Category.Phrases),
                                                                    reason,
                                                                    PopUpManager.DisplayOption.None,
                                                                    PopUpManager.CallOrder.ActThenDespawn);
            }
            else
            {
                // Saving happens before the fade, so ModeSelect sees the updated data.
                SaveInput(UserInputs, StartMenuControl.Instance.Data);

                // Both modes fade the sector out and switch to ModeSelect.
                if (StartMenuControl.Instance.Data.selectedGameMode != User.GameMode.RealManagerCareer)
                {
                    yield return CanvasAnimation.FadeOutAndSwitchTo<NewGameProcessor>(_Owner.GUIRef.UserSelectionSector.GetComponent<CanvasGroup>(), _Owner.stateMachine, ModeSelect.Instance);
                }
                else
                {
                    yield return CanvasAnimation.FadeOutAndSwitchTo<NewGameProcessor>(_Owner.GUIRef.UserSelectionSector.GetComponent<CanvasGroup>(), _Owner.stateMachine, ModeSelect.Instance);
                }                

                // After the switch completes, the input masks in the sector are destroyed.
                ResetInputMasks(_Owner.GUIRef);
            }
            // Both paths end with one more frame wait.
            yield return null;
        }
    }
}
