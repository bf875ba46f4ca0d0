/*
 * Drives statistics screens where the user picks a country and then one of its leagues, and each
 * pick updates the view. Init reads the user's club and the country table, then
 * SetUpCountryDropdown fills the country options and calls UpdateCountryDD, which calls
 * SetUpLeagueDropDown, which in turn calls UpdateLeagueDD. Subclasses override these Update
 * methods to rebuild their view on each pick. _curCountry and _curLeague hold the current pick,
 * and _slots tracks spawned rows until RemoveSlots returns them to the pool. If a dropdown is not
 * assigned, the user's own nation or league is used.
 */
using System;
using System.Collections.Generic;
using LeaguesV2;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public abstract class CWAStatistics : MonoBehaviour {
    [SerializeField] protected CM_DropDown _countryDD;

    /// <summary>
    /// Playable countries in the same order as the country options, so an option position indexes
    /// this list directly.
    /// </summary>
    protected List<Country> _allCountries = new List<Country>();
    [SerializeField] protected CM_DropDown _leagueDropDown;
    protected Club _userClub;
    protected Country _curCountry;
    protected ILeague _curLeague;
    // Slot in _curCountry.leagues for each league dropdown option, by option position.
    private List<int> _leagueSlots = new List<int>();

    /// <summary>
    /// Match lists keyed by int, filled by subclasses from the league's GetAllPairings.
    /// </summary>
    protected Dictionary<int, List<IMatch>> _listSchedule;

    protected int _selectedMatchDay;
    protected List<GameObject> _slots = new List<GameObject>();

    /// <summary>
    /// Subclasses build their rows or panels for the given league here.
    /// </summary>
    protected abstract void CreateSlots(ILeague league);

    public virtual void Init() {
        var countries = GameManager.Instance.Data.Countries;
        _userClub = GameManager.Instance.GetClubOfCurrentUser();

        _curCountry = _userClub.Nation;


        SetUpCountryDropdown(countries);
    }

    /// <summary>
    /// Only playable countries are listed, and the user's nation is found by Name. Example:
    /// playable A, B (user's), C gives _allCountries [A, B, C] and startIndex 1. If the nation is
    /// not found, option 1 stays selected.
    /// </summary>
    protected void SetUpCountryDropdown(Dictionary<int, Country> countries) {
        int startIndex = 1;
        if (_countryDD != null) {
            InitDropDown(_countryDD);

            List<TMP_Dropdown.OptionData> options = new List<TMP_Dropdown.OptionData>();
            foreach (int i in countries.Keys) {
                if (countries.ContainsKey(i) && countries[i].isPlayable) {
                    string name = SettingsService.GetLocalizedText(countries[i].ISO_3, LocalizationManager.Category.Countries);
                    options.Add(new TMP_Dropdown.OptionData(name));
                    _allCountries.Add(countries[i]);
                    if (countries[i].Name == _userClub.Nation.Name) {
                        startIndex = _allCountries.Count - 1;
                    }
                }
            }

            _countryDD.AddOptions(options);
            // The value is set before the listener is added, so the first selection is handled
            // once, by the explicit UpdateCountryDD call below.
            _countryDD.value = startIndex;

            _countryDD.onValueChanged.AddListener(delegate (int x) {
                UpdateCountryDD(x);
            });
            UpdateCountryDD(startIndex);
        } else {
            _curCountry = _userClub.Nation;
            SetUpLeagueDropDown(_curCountry);
        }
    }

    protected virtual void UpdateCountryDD(int index) {
        _curCountry = _allCountries[index];
        SetUpLeagueDropDown(_curCountry);
    }

    /// <summary>
    /// In preview mode only slots 0 to 2 are offered, and null slots are skipped, so option
    /// positions and slots can differ. Example: leagues [L1, null, L3] give options for slots 0 and
    /// 2, and _leagueSlots [0, 2], so option 1 calls UpdateLeagueDD(2).
    /// </summary>
    protected void SetUpLeagueDropDown(Country country) {
        int startIndex = 0;
        string LeagueString = SettingsService.GetLocalizedText("NationalLeague", LocalizationManager.Category.Words);

        if (_leagueDropDown != null) {
            InitDropDown(_leagueDropDown);
            _leagueSlots.Clear();

            List<TMP_Dropdown.OptionData> options = new List<TMP_Dropdown.OptionData>();
            for (int i = 0; i < country.leagues.Length; i++) {
                if (!SettingsService.IsPreviewModeOn || i <= 2) {
                    if (country.leagues[i] != null) {
                        // The label is the numeric value of the league's Type followed by the
                        // localized word, e.g. "1. " plus the word.
                        options.Add(new TMP_Dropdown.OptionData(((int)country.leagues[i].Type).ToString() + ". " + LeagueString));
                        _leagueSlots.Add(i);
                        if (country.leagues[i] == _userClub.CurrentLeague) {
                            // startIndex is the option position; _leagueSlots maps it back to the
                            // slot in country.leagues, which UpdateLeagueDD takes.
                            startIndex = options.Count - 1;
                        }
                    }
                }

            }

            _leagueDropDown.AddOptions(options);
            _leagueDropDown.value = startIndex;

            _leagueDropDown.onValueChanged.AddListener(delegate (int x) {
                UpdateLeagueDD(_leagueSlots[x]);
            });
            // At least one league must be listed, since _leagueSlots[startIndex] is read. If the
            // user's league is not listed, the first listed league is used.
            UpdateLeagueDD(_leagueSlots[startIndex]);
        } else {
            _curLeague = _userClub.CurrentLeague;
        }
    }

    /// <summary>
    /// x is a slot in _curCountry.leagues, not an option position.
    /// </summary>
    protected virtual void UpdateLeagueDD(int x) {
        _curLeague = _curCountry.leagues[x];
    }


    /// <summary>
    /// Removing old listeners keeps a later setup from also firing handlers added by earlier
    /// setups.
    /// </summary>
    protected virtual void InitDropDown(CM_DropDown dropDown) {
        dropDown.ClearOptions();
        dropDown.onValueChanged.RemoveAllListeners();
    }
    protected void RemoveSlots() {
        // The loop walks backward so that removing each entry does not shift the ones still to
        // visit.
        for (int i = _slots.Count - 1; i >= 0; i--) {
            GameObject slot = _slots[i];
            _slots.Remove(slot);
            Pool.Destroy(slot);
        }
    }
}
