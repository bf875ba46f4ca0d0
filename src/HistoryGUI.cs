/*
 * Drives the history screen through a country dropdown whose first entry is International and
 * whose other entries are the playable countries in ID order. Selecting an entry destroys the
 * current window under Anchor and spawns either the international or the national history prefab.
 * It then initiates that window and sets the matching localized header. Setup runs once in Awake,
 * and the dropdown's initial selection spawns the first window.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using TMPro;

public class HistoryGUI : MonoBehaviour
{
    #region Editor fields
    public Transform Anchor;
    public GameObject National;
    public GameObject International;
    /// <summary>
    /// The spawned instance, which is destroyed before the next spawn.
    /// </summary>
    private GameObject lastWindow;
    [SerializeField]
    private TextMeshProUGUI HeaderText;
    [SerializeField]
    private HeaderLayoutUpdate HeaderLayoutUpdater;

    [SerializeField]
    CM_DropDown _countryDD;
    Club _userClub;
    Country _curCountry;
    Country country;
    List<Country> _allCountries = new List<Country>();
    #endregion


    private void Awake()
    {
        NationStart();
    }
    #region Utilities
    private void SpawnWindow(GameObject window)
    {
        GUIUtilities.DestroyGUI(lastWindow);
        lastWindow = GUIUtilities.SpawnGUI(window, true, Anchor.transform);
        if (window == National)
        {
            // The country is assigned before Initiate is called on the spawned national window.
            lastWindow.GetComponent<HistoryNatGUI>().country = _curCountry;
            lastWindow.GetComponent<HistoryNatGUI>().Initiate();
            HeaderText.text = SettingsService.GetLocalizedText("History", LocalizationManager.Category.Words) + " " + SettingsService.GetLocalizedText("National", LocalizationManager.Category.Words);
        }
        else
        {
            lastWindow.GetComponent<HistoryInterNatGUI>().Initiate();
            HeaderText.text = SettingsService.GetLocalizedText("History", LocalizationManager.Category.Words) + " " + SettingsService.GetLocalizedText("International", LocalizationManager.Category.Words);
        }
        // Reset after every header change so the updater handles the new text.
        HeaderLayoutUpdater.IsHeaderAdjusted = false;
    }
    #endregion

    #region Nation
    void NationStart()
    {
        Dictionary<int, Country> countries = GameManager.Instance.Data.Countries;
        _userClub = GameManager.Instance.GetClubOfCurrentUser();
        country = _userClub.Nation;
        SetUpCountryDropdown(countries);
    }

    private void SetUpCountryDropdown(Dictionary<int, Country> countries)
    {
        int initialValue = 0;

        if (_countryDD != null)
        {
            // Clearing options and listeners first keeps a repeated setup from stacking duplicate
            // entries or handlers.
            InitDropDown(_countryDD);

            List<TMP_Dropdown.OptionData> ListOfCountries = new List<TMP_Dropdown.OptionData>();
            // Playable countries are listed in ID order.
            foreach (int i in countries.Keys.OrderBy(k => k))
            {
                if (countries[i].isPlayable)
                {
                    // Names are looked up by ISO_3 code in the Countries localization category.
                    string countryName = SettingsService.GetLocalizedText(countries[i].ISO_3, LocalizationManager.Category.Countries);
                    ListOfCountries.Add(new TMP_Dropdown.OptionData(countryName));
                    _allCountries.Add(countries[i]);
                }
            }
            // International is inserted at index 0 after the loop, so option i for i of 1 or more
            // maps to _allCountries[i - 1].
            ListOfCountries.Insert(0, new TMP_Dropdown.OptionData("International"));
            _countryDD.AddOptions(ListOfCountries);
            // The listener is attached after the value is set, so the first window comes from the
            // explicit call below.
            _countryDD.value = initialValue;
            _countryDD.onValueChanged.AddListener(x => UpdateCountryDD(x));
            UpdateCountryDD(initialValue);
        }
    }
    private void UpdateCountryDD(int index)
    {

        if (index == 0)
        {
            SpawnWindow(International);
        } else
        {
            // For example, with playable IDs 3 and 7 the options are International, 3 and 7, and
            // index 2 picks _allCountries[1], country 7.
            _curCountry = _allCountries[index - 1];
            country = _curCountry;
            SpawnWindow(National);
        }
    }
    #endregion

    #region Utilities
    private void InitDropDown(CM_DropDown dropDown)
    {
        dropDown.ClearOptions();
        dropDown.onValueChanged.RemoveAllListeners();
    }
    #endregion
}
