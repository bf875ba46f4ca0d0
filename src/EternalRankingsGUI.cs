/*
 * Shows an all-time league table for the country picked in a dropdown of playable countries,
 * starting with the user's club's nation. Each rebuild orders every club with Club.GetOrderedList
 * by points plus history. It keeps clubs of the selected country that have stored eternal values.
 * Each row adds the club's current league standings to those stored totals. Options and the
 * country list are built in one pass, and any selection change rebuilds the whole table.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class EternalRankingsGUI : MonoBehaviour
{

    private List<GameObject> ListCells = new List<GameObject>();

    [SerializeField]
    private RectTransform Content = null;
    [SerializeField]
    private DataTable Table = null;

    [SerializeField]
    private GameObject RankingsRow = null;

    private Country country;

    private int countryID;
    private List<Country> _allCountries = new List<Country>();

    [SerializeField]
    private CM_DropDown _countryDD = null;
    private Club _userClub;
    private Country _curCountry;

    void Start()
    {
        NationStart();
    }

    private void SpawnCells()
    {
        foreach (GameObject ch in ListCells)
        {
            // Rows are destroyed outright here rather than returned to a pool.
            GameObject.Destroy(ch.gameObject);
        }

        ListCells.Clear();
        Table.ClearTableCells();

        countryID = GameManager.Instance.GetClubOfCurrentUser().CurrentLeague.CountryID;

        // Ordering covers all clubs before filtering, so ranks within the chosen country follow
        // the combined points order.
        List<Club> OrderedListNE = Club.GetOrderedList(GameManager.Instance.Data.Clubs.Values.ToList(), Club.OrderAttribute.PointsPlusHistory, true);

        Dictionary<int, EternalValues> EternalStats = EternalData.EternalDatas;

        Dictionary<int, Country> countries = GameManager.Instance.Data.Countries;

        int j = 0;
        Club playersClub = GameManager.Instance.GetClubOfCurrentUser();

        foreach (Club club in OrderedListNE)
        {
           
            // Clubs with no EternalData entry get no row, so they do not use up a rank number.
            if (club.Nation.Name == country.Name && EternalStats.ContainsKey(club.ID))
            {
                // There is no row cap here; every matching club gets a row.
                j++;
                CWEternalRankingsRow rankingsRow = GUIUtilities.SpawnGUI(RankingsRow, true, Content).GetComponent<CWEternalRankingsRow>();
                rankingsRow.ClubName.SetText(club.Name);
                if (club == playersClub)
                {
                    Color blue = Color.blue;
                    rankingsRow.ClubName.SetTextColor(blue);
                }
                rankingsRow.Ranking.SetText(j + ".");
                rankingsRow.ClubIcon.SetImage(club.TeamLogo);
                // Current-season figures come from the league's latest statistics and are added to
                // the stored totals, e.g. 34 games this season plus 1200 stored shows 1234.
                ContestStatistics Stats = club.CurrentLeague.LatestStatistics;

                rankingsRow.GameNumber.SetText(Stats.GetStandings(club).GetGames() + EternalStats[club.ID].matches);
                rankingsRow.Wins.SetText(Stats.GetStandings(club).Wins + EternalStats[club.ID].wins);
                rankingsRow.Draws.SetText(Stats.GetStandings(club).Draws + EternalStats[club.ID].draws);
                rankingsRow.Losses.SetText(Stats.GetStandings(club).Losses + EternalStats[club.ID].losses);
                // Shown as scored:conceded, e.g. 50 current plus 900 stored against 30 plus 700
                // gives "950:730".
                rankingsRow.Goals.SetText((Stats.GetStandings(club).GoalsFor + EternalStats[club.ID].goalsScored) + ":" + (Stats.GetStandings(club).GoalsAgainst + EternalStats[club.ID].goalsShipped));
                rankingsRow.Goaldifference.SetText(Stats.GetStandings(club).GoalDifference + EternalStats[club.ID].goalDifference);
                rankingsRow.Points.SetText(Stats.GetStandings(club).Points + EternalStats[club.ID].points);

                ListCells.Add(rankingsRow.gameObject);
            }
        }

        Table.ScaleScrollTable(null, 0, RectTransform.Axis.Vertical);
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
        // Stays 1 when no playable country matches the user's nation by name.
        int dropdownIndex = 1;
        int ind = 0;
        if (_countryDD != null)
        {
            InitDropDown(_countryDD);
            List<TMP_Dropdown.OptionData> allCountriesOut = new List<TMP_Dropdown.OptionData>();
            // Options and _allCountries are appended in the same pass in key order, so a dropdown
            // index maps to the same country.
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
            // Attached after the value is set; the call below builds the first table.
            _countryDD.onValueChanged.AddListener(x => UpdateCountryDD(x));

            UpdateCountryDD(dropdownIndex);
        }
    }

    private void UpdateCountryDD(int index)
    {
        _curCountry = _allCountries[index];
        country = _curCountry;
        // Nothing is filtered here; SpawnCells reads country and filters while it builds.
        SpawnCells();
    }

    private void InitDropDown(CM_DropDown dropDown)
    {
        dropDown.ClearOptions();
        // Clearing listeners first keeps repeated setups from stacking handlers.
        dropDown.onValueChanged.RemoveAllListeners();
    }
}
