/*
 * Builds a five-season valuation table for the clubs of a nation picked in a dropdown. Start
 * caches all clubs, then NationStart fills the dropdown, selects the user's nation and fills
 * sortedClubs with that nation's clubs. Every selection refills sortedClubs and calls SpawnCells.
 * SpawnCells returns old rows to the pool and has a fresh TVMoneyHandler compute five-year
 * valuations and per-season league, points and rank tables. It then labels the five season columns
 * and spawns one row per valued club in sortedClubs. Start calls SpawnCells again after the
 * dropdown may already have done so, but each call first clears the earlier rows.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using static RulesStore;

public class FiveYearRankingsGUI : MonoBehaviour {

    [SerializeField] private RectTransform Content;
    [SerializeField] private DataTable Table;
    /// <summary>
    /// Rows spawned by the last SpawnCells call, handed back to Pool at the start of the next one.
    /// </summary>
    private List<GameObject> ListCells = new List<GameObject>();
    [SerializeField] private GameObject RankingsRow;
    [SerializeField] private TextMeshProUGUI Season1Heading;
    [SerializeField] private TextMeshProUGUI Season2Heading;
    [SerializeField] private TextMeshProUGUI Season3Heading;
    [SerializeField] private TextMeshProUGUI Season4Heading;
    [SerializeField] private TextMeshProUGUI Season5Heading;
    private Dictionary<int, Club> clubs;
    private List<Club> allClubs;
    /// <summary>
    /// Filtered copy of the club list, refilled in place by UpdateCountryDD; it holds all clubs
    /// until a nation is selected.
    /// </summary>
    private List<Club> sortedClubs;
    [SerializeField] private CM_DropDown _countryDD;
    private Club _userClub;
    private Country _curCountry;
    /// <summary>
    /// Playable countries in the same order as the dropdown options, so an option index maps
    /// directly to an entry here.
    /// </summary>
    private List<Country> _allCountries = new List<Country>();
    /// <summary>
    /// Country of the user's club league, set in SpawnCells and read by getLeagueTranslation.
    /// </summary>
    private int countryID;
    private Country country;

    void Start()
    {
        clubs = GameManager.Instance.Data.Clubs;
        allClubs = clubs.Values.ToList();
        sortedClubs = clubs.Values.ToList();

        NationStart();
        SpawnCells();
    }

    void SpawnCells()
    {
        foreach (GameObject cell in ListCells)
        {
            Pool.Destroy(cell.gameObject);
        }
        ListCells.Clear();
        Table.ClearTableCells();

        // Taken from the user's club and not from the dropdown, so league names are always looked
        // up in the user's league country.
        countryID = GameManager.Instance.GetClubOfCurrentUser().CurrentLeague.CountryID;

        // A new handler is built on every redraw. The valuation map and the per-season league,
        // points and rank dictionaries read below all come from this one handler after both calls.
        TVMoneyHandler moneyHandler = new TVMoneyHandler();
        moneyHandler.update5YearsValuation(GameManager.Instance.Data.CompData);
        moneyHandler.CalculateTotalTVMoney();
        Dictionary<Club, int> fiveYearsValuation = moneyHandler.FiveYearsValuationAll;

        // With more than five history entries, the headings show the newest five, newest first; 8
        // entries give entries 7, 6, 5, 4, 3. Otherwise column 1 takes entry 1's name, and columns
        // 2 to 5 are year pairs counting back from its StartYear Y: "Y-1/Y", "Y-2/Y-1", "Y-3/Y-2",
        // "Y-4/Y-3".
        int finalSeason = GameManager.Instance.Data.SeasonHistory.SeasonHistoryData.Count;
        if (finalSeason > 5)
        {
            Season1Heading.SetText(GameManager.Instance.Data.SeasonHistory.SeasonHistoryData[finalSeason-1].SeasonName);
            Season2Heading.SetText(GameManager.Instance.Data.SeasonHistory.SeasonHistoryData[finalSeason-2].SeasonName);
            Season3Heading.SetText(GameManager.Instance.Data.SeasonHistory.SeasonHistoryData[finalSeason-3].SeasonName);
            Season4Heading.SetText(GameManager.Instance.Data.SeasonHistory.SeasonHistoryData[finalSeason-4].SeasonName);
            Season5Heading.SetText(GameManager.Instance.Data.SeasonHistory.SeasonHistoryData[finalSeason-5].SeasonName);
        } else
        {
            Season1Heading.SetText(GameManager.Instance.Data.SeasonHistory.SeasonHistoryData[1].SeasonName);
            Season2Heading.SetText(
                (GameManager.Instance.Data.SeasonHistory.SeasonHistoryData[1].StartYear-1)+"/"+
                GameManager.Instance.Data.SeasonHistory.SeasonHistoryData[1].StartYear
                );
            Season3Heading.SetText(
                (GameManager.Instance.Data.SeasonHistory.SeasonHistoryData[1].StartYear-2)+"/"+
                (GameManager.Instance.Data.SeasonHistory.SeasonHistoryData[1].StartYear-1)
                );
            Season4Heading.SetText(
                (GameManager.Instance.Data.SeasonHistory.SeasonHistoryData[1].StartYear-3)+"/"+
                (GameManager.Instance.Data.SeasonHistory.SeasonHistoryData[1].StartYear-2)
                );
            Season5Heading.SetText(
                (GameManager.Instance.Data.SeasonHistory.SeasonHistoryData[1].StartYear-4)+"/"+
                (GameManager.Instance.Data.SeasonHistory.SeasonHistoryData[1].StartYear-3)
                );
        }

        
        // Shown in all three cells of any season column where the club has no league entry.
        string dash = "-";
        int ranking = 1;
        // Only valuation entries whose club is in sortedClubs get a row, in the valuation
        // dictionary's enumeration order. The ranking increases once per spawned row, so numbers
        // run 1, 2, 3… within the filtered nation.
        foreach (var entry in fiveYearsValuation.Where(e => sortedClubs.Contains(e.Key)))
        {
            CWRankingsRow row = GUIUtilities.SpawnGUI(RankingsRow, true, Content, null).GetComponent<CWRankingsRow>();

            row.ClubName.SetText(entry.Key.Name);
            row.Ranking.SetText(ranking.ToString() + ".");
            row.Points.SetText(fiveYearsValuation[entry.Key].ToString());

            // The season index is 1 unless SeasonalLeagueStatistics exceeds 5. In that case it
            // starts one below that count and drops by one before each later column; a count of 8
            // gives indices 7, 6, 5, 4, 3. With 5 or fewer, all five columns read index 1.
            int curSeason = 1;
            if (GameManager.Instance.Data.CompData.SeasonalLeagueStatistics > 5 )
            {
                curSeason = GameManager.Instance.Data.CompData.SeasonalLeagueStatistics - 1;
            }

            // The league dictionary decides whether the club has data for this season; when it
            // does, the points and rank dictionaries are read with the same key.
            if (moneyHandler.clubLeaguesBySeason[curSeason].ContainsKey(entry.Key))
            {

                row.Season1League.SetText(getLeagueTranslation(moneyHandler.clubLeaguesBySeason[curSeason][entry.Key]));
                row.Season1Points.SetText(moneyHandler.clubPointsBySeason[curSeason][entry.Key]);
                row.Season1Rank.SetText(moneyHandler.clubRanksBySeason[curSeason][entry.Key]);
            } else
            {
                row.Season1League.SetText(dash);
                row.Season1Points.SetText(dash);
                row.Season1Rank.SetText(dash);

            }
            if (GameManager.Instance.Data.CompData.SeasonalLeagueStatistics > 5 )
            {
                curSeason= curSeason - 1;
            }
            if (moneyHandler.clubLeaguesBySeason[curSeason].ContainsKey(entry.Key))
            {
                row.Season2League.SetText(getLeagueTranslation(moneyHandler.clubLeaguesBySeason[curSeason][entry.Key]));
                row.Season2Points.SetText(moneyHandler.clubPointsBySeason[curSeason][entry.Key]);
                row.Season2Rank.SetText(moneyHandler.clubRanksBySeason[curSeason][entry.Key]);
            } else
            {

                row.Season2League.SetText(dash);
                row.Season2Points.SetText(dash);
                row.Season2Rank.SetText(dash);
            }
            if (GameManager.Instance.Data.CompData.SeasonalLeagueStatistics > 5 )
            {
                curSeason= curSeason - 1;
            }
            if (moneyHandler.clubLeaguesBySeason[curSeason].ContainsKey(entry.Key))
            {
                row.Season3League.SetText(getLeagueTranslation(moneyHandler.clubLeaguesBySeason[curSeason][entry.Key]));
                row.Season3Points.SetText(moneyHandler.clubPointsBySeason[curSeason][entry.Key]);
                row.Season3Rank.SetText(moneyHandler.clubRanksBySeason[curSeason][entry.Key]);
            } else
            {

                row.Season3League.SetText(dash);
                row.Season3Points.SetText(dash);
                row.Season3Rank.SetText(dash);
            }

            if (GameManager.Instance.Data.CompData.SeasonalLeagueStatistics > 5 )
            {
                curSeason= curSeason - 1;
            }
            if (moneyHandler.clubLeaguesBySeason[curSeason].ContainsKey(entry.Key))
            {
                row.Season4League.SetText(getLeagueTranslation(moneyHandler.clubLeaguesBySeason[curSeason][entry.Key]));
                row.Season4Points.SetText(moneyHandler.clubPointsBySeason[curSeason][entry.Key]);
                row.Season4Rank.SetText(moneyHandler.clubRanksBySeason[curSeason][entry.Key]);
            } else
            {

                row.Season4League.SetText(dash);
                row.Season4Points.SetText(dash);
                row.Season4Rank.SetText(dash);
            }
            if (GameManager.Instance.Data.CompData.SeasonalLeagueStatistics > 5 )
            {
                curSeason= curSeason - 1;
            }
            if (moneyHandler.clubLeaguesBySeason[curSeason].ContainsKey(entry.Key))
            {
                row.Season5League.SetText(getLeagueTranslation(moneyHandler.clubLeaguesBySeason[curSeason][entry.Key]));
                row.Season5Points.SetText(moneyHandler.clubPointsBySeason[curSeason][entry.Key]);
                row.Season5Rank.SetText(moneyHandler.clubRanksBySeason[curSeason][entry.Key]);
            }
            else
            {

                row.Season5League.SetText(dash);
                row.Season5Points.SetText(dash);
                row.Season5Rank.SetText(dash);
            }
            ListCells.Add(row.gameObject);
            ranking++;
        }
        // Rescales once after every row is added, so the scroll content fits the final row count.
        Table.ScaleScrollTable(null, 0, RectTransform.Axis.Vertical, true);

    }

    /// <summary>
    /// Looks for a league with this ID among the leagues of countryID's country. It uses that
    /// league's localization key if found and otherwise falls back to the key of leagueId itself.
    /// The text always comes from the Words category.
    /// </summary>
    string getLeagueTranslation(LeagueID leagueId )
    {
        return SettingsService.GetLocalizedText(
                    GameManager.Instance.Data.Countries[countryID]
                    .leagues.Where(x => x.GetLeagueID() == (leagueId))
                    .FirstOrDefault()?.GetLeagueID().GetLocalizationKey() ?? leagueId.GetLocalizationKey(),
                    LocalizationManager.Category.Words
                );
    }

    private void NationStart()
    {
        Dictionary<int, Country> countries = GameManager.Instance.Data.Countries;
        _userClub = GameManager.Instance.GetClubOfCurrentUser();
        // Starts on the user's nation; the dropdown setup below then replaces it through
        // UpdateCountryDD.
        country = _userClub.Nation;
        SetUpCountryDropdown(countries);
    }

    private void SetUpCountryDropdown(Dictionary<int, Country> countries)
    {
        // activeOption becomes the option index of the country whose name equals the user nation's
        // name, and stays 1 if none matches. curOption counts only playable countries, so it
        // tracks the option index exactly.
        int activeOption = 1;
        int curOption = 0;
        if (_countryDD != null)
        {
            InitDropDown(_countryDD);

            List<TMP_Dropdown.OptionData> countryOptions = new List<TMP_Dropdown.OptionData>();
            // Keys are walked in ascending order, so options and _allCountries are built in the
            // same sequence.
            foreach (int i in countries.Keys.OrderBy(k => k))
            {
                if (countries[i].isPlayable)
                {
                    string countryName = SettingsService.GetLocalizedText(countries[i].ISO_3, LocalizationManager.Category.Countries);
                    countryOptions.Add(new TMP_Dropdown.OptionData(countryName));
                    _allCountries.Add(countries[i]);
                    if (countries[i].Name == _userClub.Nation.Name)
                    {
                        activeOption = curOption;
                    }
                    curOption++;
                }
            }

            _countryDD.AddOptions(countryOptions);
            // The value is set before the listener is attached, and UpdateCountryDD is then called
            // directly to build the first view.
            _countryDD.value = activeOption;
            _countryDD.onValueChanged.AddListener((int x) => { UpdateCountryDD(x); });
            UpdateCountryDD(activeOption);
        }
    }

    private void UpdateCountryDD(int index)
    {
        // The index is used directly because this dropdown has no leading entry before the
        // countries.
        _curCountry = _allCountries[index];
        country = _curCountry;
        sortedClubs.Clear();

        // A club is kept when its nation's name equals the selected country's name.
        foreach (Club club in allClubs)
        {
            if (club.Nation.Name == country.Name)
            {
                sortedClubs.Add(club);
            }
        }

        SpawnCells();
    }

    /// <summary>
    /// Removes old options and runtime listeners, so a repeated setup does not stack handlers.
    /// </summary>
    private void InitDropDown(CM_DropDown dropDown)
    {
        dropDown.ClearOptions();
        dropDown.onValueChanged.RemoveAllListeners();
    }
}
