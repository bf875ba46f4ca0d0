/*
 * Shows clubs from FakeRecords.Instance.euWithWins ranked by total titles, either for every club
 * or for one nation. Awake fetches the records and builds the country dropdown. Its first option,
 * "International", shows all clubs, and each selection sets the header text, resets the header
 * layout flag and rebuilds the rows. Each club's value array holds five counts, shown in the five
 * title columns and summed as points.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using TMPro;

public class RecordsGUINew : MonoBehaviour
{
    [SerializeField] private GameObject NoRecords;
    [SerializeField] private TextMeshProUGUI HeaderText;
    [SerializeField] private HeaderLayoutUpdate HeaderLayoutUpdater;
    private FakeRecords records;
    [SerializeField] private RectTransform Content;
    [SerializeField] private DataTable Table;
    private List<GameObject> ListCells = new List<GameObject>();
    [SerializeField] private GameObject RankingsRow;
    [SerializeField] private CM_DropDown _countryDD;
    private List<Country> _allCountries = new List<Country>();
    private Club _userClub;
    private Country _curCountry;
    private Country country;
    private Dictionary<int, Country> countries;
    private bool international = true;

    void Awake()
    {
        records = FakeRecords.Instance;
        NationStart();
    }

    void SpawnCells()
    {
        foreach (GameObject cell in ListCells)
        {
            Pool.Destroy(cell.gameObject);
        }
        ListCells.Clear();
        Table.ClearTableCells();

        
        int ranking = 0;
        Club club = GameManager.Instance.GetClubOfCurrentUser();
        // Sorted by the sum of the five counts, highest first; a club with 2, 1, 0, 1, 0 (sum 4)
        // comes above one with sum 3. The ranking increases only for rows shown, so numbers run on
        // without gaps within the selected nation.
        foreach (var entry in records.euWithWins.OrderByDescending(sort => sort.Value[0] + sort.Value[1] + sort.Value[2] + sort.Value[3] + sort.Value[4]))
         {
            if(entry.Key.Nation.Name == country.Name || international){
                ranking++;
                RecordsRow row = GUIUtilities.SpawnGUI(RankingsRow, true, Content, null).GetComponent<RecordsRow>();

                row.club.SetText(entry.Key.Name);
                // set user club in blue
                if (entry.Key == club){
                    Color userColor = Color.blue;
                    row.club.SetTextColor(userColor);
                }
                row.ClubCrest.SetImage(entry.Key.TeamLogo);
                row.ranking.SetText(ranking);
                row.natChamp.SetText(entry.Value[0]);
                row.cupWinner.SetText(entry.Value[1]);
                row.winCL.SetText(entry.Value[2]);
                row.winEL.SetText(entry.Value[3]);
                row.winUECL.SetText(entry.Value[4]);
                row.points.SetText(entry.Value[0] + entry.Value[1] + entry.Value[2] + entry.Value[3] + entry.Value[4]);
                ListCells.Add(row.gameObject);
            }
         }

        // The placeholder shows exactly when no row was spawned for the current filter.
        NoRecords.SetActive(ranking > 0 ? false : true);
        Table.ScaleScrollTable(null, 0, RectTransform.Axis.Vertical, true);
    }

    private void NationStart()
    {
        countries = GameManager.Instance.Data.Countries;
        _userClub = GameManager.Instance.GetClubOfCurrentUser();
        country = _userClub.Nation;
        SetUpCountryDropdown(countries);
    }

    private void SetUpCountryDropdown(Dictionary<int, Country> countries)
    {
        // Option 0 is the "International" entry, so the screen opens showing every club.
        int activeOption = 0;
        if (_countryDD != null)
        {
            _countryDD.ClearOptions();
            _countryDD.onValueChanged.RemoveAllListeners();

            List<TMP_Dropdown.OptionData> countryOptions = new List<TMP_Dropdown.OptionData>();
            countryOptions.Add(new TMP_Dropdown.OptionData("International"));
            // Countries are taken in the dictionary's enumeration order, and _allCountries is
            // filled in the same order. Option i > 0 therefore maps to _allCountries[i - 1].
            foreach (Country country in countries.Values)
            {
                if (country.isPlayable)
                {
                    string countryName = SettingsService.GetLocalizedText(country.ISO_3, LocalizationManager.Category.Countries);
                    countryOptions.Add(new TMP_Dropdown.OptionData(countryName));
                    _allCountries.Add(country);
                }
            }

            _countryDD.AddOptions(countryOptions);
            // The value is set before the listener is attached, and UpdateCountryDD is then called
            // directly to draw the first view.
            _countryDD.value = activeOption;
            _countryDD.onValueChanged.AddListener((int x) => { UpdateCountryDD(x); });
            UpdateCountryDD(activeOption);
        }
    }

    private void UpdateCountryDD(int index)
    {
        if (index == 0) {
            international = true;
            HeaderText.text = SettingsService.GetLocalizedText("InternationalTitleHolders",LocalizationManager.Category.Words);
        }
        else
        {
            international = false;
            _curCountry = _allCountries[index - 1];
            country = _curCountry;
            HeaderText.text = SettingsService.GetLocalizedText("NationalTitleHolders",LocalizationManager.Category.Words);
        }
        // The header text changes with the mode, so the updater's adjusted flag is cleared before
        // the rows are rebuilt.
        HeaderLayoutUpdater.IsHeaderAdjusted = false;
        SpawnCells();
    }

}
