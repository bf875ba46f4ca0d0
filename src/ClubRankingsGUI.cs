/*
 * Shows a ranking table for the clubs of one country at a time. Each row lists stadium size,
 * financial power, squad size, average age, strength and market worth. Start copies all clubs into
 * two lists and sets the country to the user's club's nation. It then fills the country dropdown,
 * whose handler filters sortedClubs and builds the rows, and hands sortedClubs to the sorting
 * helper. When the helper reports a new order, Sort takes its sorted list and rebuilds the rows,
 * and each rebuild again keeps only clubs of the selected country.
 */
using System.Collections.Generic;
using System.Linq;
using LeaguesV2;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ClubRankingsGUI : MonoBehaviour {
	
	/// <summary>
	/// Row objects from the last build; each is returned to Pool before a rebuild.
	/// </summary>
	private List<GameObject> ListCells = new List<GameObject>();

	[SerializeField]
	private RectTransform Content = null;
    [SerializeField]
    private DataTable Table = null;

	[SerializeField]
	private GameObject RankingsRow=null;

    /// <summary>
    /// Upper bound on rows per build; reaching it ends the loop early but still rescales the table.
    /// </summary>
    [SerializeField]
    private int maxCells = 500;

	[SerializeField]
	private TableSortingHelperClubs sortingHelper = null;

    private Dictionary<int, Club> clubs;

    /// <summary>
    /// Stays complete so every country change can refilter from the full set.
    /// </summary>
    private List<Club> allClubs;
    /// <summary>
    /// Holds the clubs currently shown; UpdateCountryDD refills it in place, while Sort replaces it
    /// with the helper's list.
    /// </summary>
    private List<Club> sortedClubs;

    private int countryID;

    private Country country;

    /// <summary>
    /// Playable countries in dropdown order, so an option index selects its country directly.
    /// </summary>
    private List<Country> _allCountries = new List<Country>();

    [SerializeField]
    private CM_DropDown _countryDD = null;

    private Club _userClub;
    private Country _curCountry;

    private void Start()
    {
        clubs = GameManager.Instance.Data.Clubs;
        allClubs = clubs.Values.ToList();
        sortedClubs = clubs.Values.ToList();
        NationStart();
        // Runs after NationStart, so the helper receives sortedClubs already filtered to the
        // user's nation. It is the same list instance that UpdateCountryDD clears and refills
        // until Sort replaces it.
        InitKickers(sortedClubs);
    }

    private void SpawnCells() {
		foreach (GameObject ch in ListCells) {
            Pool.Destroy(ch.gameObject);
        }

        ListCells.Clear();
        Table.ClearTableCells();

        // Stored for getLeagueTranslation; it is the user's league country, not the dropdown
        // selection.
        countryID = GameManager.Instance.GetClubOfCurrentUser().CurrentLeague.CountryID;

        Dictionary<int, Country> countries = GameManager.Instance.Data.Countries;

        int j = 0;
        Club playersClub = GameManager.Instance.GetClubOfCurrentUser();

        foreach (Club club in sortedClubs) {
            // Matching by name keeps the filter in force even when Sort supplies a list containing
            // other countries.
            if (club.Nation.Name == country.Name) {
                // j counts only rows that are shown, so ranks run 1, 2, 3 within the country.
                j++;
                CWClubRankingsRow rankingsRow = GUIUtilities.SpawnGUI(RankingsRow, true, Content).GetComponent<CWClubRankingsRow>();
                rankingsRow.ClubName.SetText(club.Name);
				if (club == playersClub) {
                    Color blue = Color.blue;
                    rankingsRow.ClubName.SetTextColor(blue);
                }
				rankingsRow.BorderRecolorable.color = new Color(0, 0, 0, 0);
				rankingsRow.Ranking.SetText(j + ".");
				// A seat capacity of 0 displays as "-" instead of a number.
				rankingsRow.Stadion.SetText(club.Stadium.GetTotalSeatCapacity() == 0 ? "-" : GUIUtilities.ConvertIntToStringWithoutComma(club.Stadium.GetTotalSeatCapacity()));
				rankingsRow.Fans.SetText("-");
				rankingsRow.FinancialPower.SetText(SettingsService.GetLocalizedText(club.FinancialPower.ToString(), LocalizationManager.Category.Words));
				rankingsRow.NationIcon.SetImage(GameDesignData.Flags.GetFlag(club.CurrentLeague.CountryID));
				rankingsRow.SquadSize.SetText(club.Kickers.Count);
				// Rounded to one decimal, e.g. 24.37 becomes 24.4.
				rankingsRow.AverageAge.SetText(System.Math.Round(club.GetAverageKickerAge(Club.SquadType.Professional), 1).ToString());
				rankingsRow.AverageStrength.SetText(club.AverageStrength.GetDisplayValue());
				rankingsRow.MarketWorth.SetText(GUIUtilities.ConvertDecimalToStringNoCents(club.GetClubKickerMarketworth(Club.SquadType.Professional)));
				rankingsRow.ClubIcon.SetImage(club.TeamLogo);
                ListCells.Add(rankingsRow.gameObject);
                if (j >= maxCells) {
                    Table.ScaleScrollTable(null, 0, RectTransform.Axis.Vertical);
                    return;
                }

            }
        }
        Table.ScaleScrollTable(null, 0, RectTransform.Axis.Vertical);
    }

	private string getLeagueTranslation(RulesStore.LeagueID leagueId) {
        // Looks up the country stored by the last SpawnCells call, so it depends on a build having
        // run first.
        ILeague league = GameManager.Instance.Data.Countries[countryID].leagues.Where(x => x.GetLeagueID() == leagueId).FirstOrDefault();

        return SettingsService.GetLocalizedText(LocalizationEnumExtensions.GetLocalizationKey(league.GetLeagueID()), LocalizationManager.Category.Words);
	}


    private void NationStart()
    {
        Dictionary<int, Country> countries = GameManager.Instance.Data.Countries;
        _userClub = GameManager.Instance.GetClubOfCurrentUser();
        country = _userClub.Nation;

        SetUpCountryDropdown(countries);
    }

    private void SetUpCountryDropdown(Dictionary<int, Country> countries)
    {
        // Stays 1 if no playable country has the user's nation name.
        int dropdownIndex = 1;
        int ind = 0;

        if (_countryDD != null)
        {
            InitDropDown(_countryDD);
            List<TMP_Dropdown.OptionData> allCountriesOut = new List<TMP_Dropdown.OptionData>();
            // Sorted keys give a stable option order. Options and _allCountries are appended
            // together for playable countries only, which keeps their indices aligned.
            foreach (int i in countries.Keys.OrderBy(k => k))
            {
                if (countries[i].isPlayable)
                {
                    string name = SettingsService.GetLocalizedText(countries[i].ISO_3, LocalizationManager.Category.Countries);
                    allCountriesOut.Add(new TMP_Dropdown.OptionData(name));
                    _allCountries.Add(countries[i]);
                    if (countries[i].Name == _userClub.Nation.Name)
                    {
                        dropdownIndex = ind;
                    }
                    ind++;
                }
            }

            _countryDD.AddOptions(allCountriesOut);
            _countryDD.value = dropdownIndex;

            // The listener is attached after value is set; the explicit call below builds the
            // first view.
            _countryDD.onValueChanged.AddListener(x => UpdateCountryDD(x));

            UpdateCountryDD(dropdownIndex);
        }
    }

    private void UpdateCountryDD(int index)
    {
        _curCountry = _allCountries[index];
        country = _curCountry;
        // Refilling from allClubs drops any order the sorting helper applied earlier.
        sortedClubs.Clear();
        foreach (Club c in allClubs)
        {
            if (c.Nation.Name == country.Name)
            {
                sortedClubs.Add(c);
            }
        }
        SpawnCells();
    }

    private void InitDropDown(CM_DropDown dropDown)
    {
        dropDown.ClearOptions();
        // Removing old listeners first stops a repeated setup from registering UpdateCountryDD
        // more than once.
        dropDown.onValueChanged.RemoveAllListeners();
    }

    public void InitKickers(List<Club> kickersList)
    {
        sortingHelper.SetRawKickerList(kickersList);
        sortingHelper.ListUpdater += Sort;
    }

    private void Sort()
    {
        var kickers = sortingHelper.GetSortedKickerList();
        sortedClubs = kickers;
        SpawnCells();
    }
}
