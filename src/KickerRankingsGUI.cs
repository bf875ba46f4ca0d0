/*
 * Lists up to maxIterations kickers in the current order of sortedKickers. The list shows either
 * every playable nation (option 0) or only clubs of one chosen nation. Start orders all kickers by
 * market worth, builds the dropdown, which draws the international view, and then hands the list
 * to the sorting helper. Each later helper update replaces sortedKickers and redraws with the
 * current filter. SpawnCells picks the kickers in one pass, then spawns one row each with club,
 * stats, portrait and a button that opens the kicker sheet.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using TMPro;

public class KickerRankingsGUI : MonoBehaviour {

    [SerializeField] private RectTransform Content;
    [SerializeField] private DataTable Table;
    /// <summary>
    /// Row limit; only kickers that pass the nation and playability filters count toward it.
    /// </summary>
    [SerializeField] private int maxIterations = 50;
    private List<GameObject> ListCells = new List<GameObject>();
    [SerializeField] private GameObject RankingsRow;
    private Dictionary<int,Kicker> kickers;
    private List<Kicker> sortedKickers;
    [SerializeField] private TableSortingHelperKickers sortingHelper;
    private Country country;
    private int countryID;
    [SerializeField] private CM_DropDown _countryDD;
    private List<Country> _allCountries = new List<Country>();
    private Club _userClub;
    private Country _curCountry;
    /// <summary>
    /// While true, the nation comparison is skipped; UpdateCountryDD sets it from the dropdown
    /// index.
    /// </summary>
    private bool international = true;


    void Start()
    {
        kickers = GameManager.Instance.Data.Kickers;
        sortedKickers = kickers.Values.ToList();
        sortedKickers = ListOrderers.Kickers.GetOrderedList(sortedKickers, ListOrderers.Kickers.OrderAttribute.Marketworth, true);

        NationStart();
        InitKickers(sortedKickers);
    }

    void SpawnCells()
    {
        foreach (GameObject cell in ListCells)
        {
            Pool.Destroy(cell.gameObject);
        }
        ListCells.Clear();
        Table.ClearTableCells();

        countryID = GameManager.Instance.GetClubOfCurrentUser().CurrentLeague.CountryID;

        // In this first pass the counter is the number of kickers accepted so far. A kicker is
        // accepted when its club's nation matches the selected country's name or international is
        // set, and that nation is playable. Once the counter reaches maxIterations, later kickers
        // are skipped; with 50 the first 50 qualifying kickers in list order are taken.
        int ranking = 0;
        Club club = GameManager.Instance.GetClubOfCurrentUser();
        List<Kicker> outputlist = new List<Kicker>();

        foreach (var k in sortedKickers)
        {
            if (ranking < maxIterations)
            {
                if ((k.CurrentClub.Nation.Name == country.Name)|| international)
                {
                    if(k.CurrentClub.Nation.isPlayable){
                        ranking++;
                        outputlist.Add(k);
                    }
                }
            }
        }
        // Reset so the counter now gives the displayed rank, 1 for the first row.
        ranking = 0;
        foreach (var k in outputlist)
         {
            ranking++;
            CWPlayerRankingsRow row = GUIUtilities.SpawnGUI(RankingsRow, true, Content, null).GetComponent<CWPlayerRankingsRow>();

            row.ClubName.SetText(k.CurrentClub.Name);
            row.PlayerName.SetText(k.GetFullFormattedName());
            // set player name in blue
            if (k.CurrentClub == club){
                Color userColor = Color.blue;
                row.ClubName.SetTextColor(userColor);
                row.PlayerName.SetTextColor(userColor);
            }
            row.Ranking.SetText(ranking.ToString() + ".");
            row.BorderRecolorable.color = GetColorFromKickerPosition(k.Position);
            row.PlayerIcon.Image.enabled = false;
            PortraitGenerator.instance.CreatePortrait(k, row.PlayerIcon.Image.transform, PortraitGenerator.PortraitSize.Small);
            row.ClubIcon.SetImage(k.CurrentClub.TeamLogo);
            row.HP.SetText(SettingsService.GetLocalizedText(k.Position.ToString(),LocalizationManager.Category.Words));
            row.Strength.SetText(k.GetDisplayValue(CoreSystem.StrengthTypes.DefaultStrength));
            row.ClubName.SetText(k.CurrentClub.Name);
            row.Goals.SetText(k.Statistics.GetGoals());
            row.Assists.SetText(k.Statistics.GetAssists());
            // Minutes played divided by goals; for example, 900 minutes and 3 goals give 300. Zero
            // goals give 0, which the next line shows as a dash.
            float gpm = k.Statistics.GetGoals() == 0 ? 0 : k.Statistics.GetMinutesPlayed() / k.Statistics.GetGoals();
            row.GoalsPerMinute.SetText(gpm == 0 ? "-" : gpm.ToString());
            row.YellowTickets.SetText(k.Statistics.GetCurrentYellowCards());
            row.YellowRedTickets.SetText(k.Statistics.GetCurrentYellowRedCards());
            row.RedTickets.SetText(k.Statistics.GetCurrentRedCards());
            row.MarketWorth.SetText(k.MarketWorth);
            row.ClubNationIcon.SetImage(GameDesignData.Flags.GetFlag(k.CurrentClub.CurrentLeague.CountryID));
            row.PlayerNationality.SetImage(GameDesignData.Flags.GetFlag(k.NativeCountry.ID));
            ListCells.Add(row.gameObject);
            
            // Passes the whole displayed list and this row's zero-based index, ranking - 1, to the
            // kicker sheet button.
            GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(outputlist, ranking - 1, row.RowButton);
            // The table is rescaled on both exits, this early return and the end of the loop.
            if (ranking >= maxIterations){
                Table.ScaleScrollTable(null, 0, RectTransform.Axis.Vertical, true);
                return;
            }
        }
        Table.ScaleScrollTable(null, 0, RectTransform.Axis.Vertical, true);
        
    }

    /// <summary>
    /// Maps each of the four positions to its GuiBase colour; any other value gives black.
    /// </summary>
    protected Color GetColorFromKickerPosition(Kicker.Positions pos)
    {
        switch (pos)
        {
            case Kicker.Positions.Goalkeeper:
                return GameDesignData.Colors.GuiBase.Goalkeeper;
            case Kicker.Positions.Defense:
                return GameDesignData.Colors.GuiBase.Defense;
            case Kicker.Positions.Midfield:
                return GameDesignData.Colors.GuiBase.Midfield;
            case Kicker.Positions.Forward:
                return GameDesignData.Colors.GuiBase.Forward;
            default:
                return Color.black;
        }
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
        // Option 0 is the "International" entry added first below.
        int activeOption = 0;
        if (_countryDD != null)
        {
            InitDropDown(_countryDD);

            List<TMP_Dropdown.OptionData> countryOptions = new List<TMP_Dropdown.OptionData>();
            // Only playable countries are added, in ID order, matching the dropdown after the
            // leading option.
            foreach (int i in countries.Keys.OrderBy(k => k))
            {
                if (countries[i].isPlayable)
                {
                    string countryName = SettingsService.GetLocalizedText(countries[i].ISO_3, LocalizationManager.Category.Countries);
                    countryOptions.Add(new TMP_Dropdown.OptionData(countryName));
                    _allCountries.Add(countries[i]);
                }
            }
            // "International" is added ahead of the countries, so option i > 0 corresponds to
            // _allCountries[i - 1].
            List <TMP_Dropdown.OptionData> countryOptionsB = new List<TMP_Dropdown.OptionData>();
            countryOptionsB.Add(new TMP_Dropdown.OptionData("International"));
            _countryDD.AddOptions(countryOptionsB);
            _countryDD.AddOptions(countryOptions);
            _countryDD.value = activeOption;
            _countryDD.onValueChanged.AddListener((int x) => { UpdateCountryDD(x); });
            UpdateCountryDD(activeOption);
        }
    }

    private void UpdateCountryDD(int index)
    {
        if (index == 0)
        {
            international = true;
        }
        else
        {
            international = false;
            // The offset of one skips the leading "International" option.
            _curCountry = _allCountries[index - 1];
            country = _curCountry;
        }
        SpawnCells();
    }

    private void InitDropDown(CM_DropDown dropDown)
    {
        dropDown.ClearOptions();
        dropDown.onValueChanged.RemoveAllListeners();
    }

    //Sorting Info
    public void InitKickers(List<Kicker> kickersList)
    {
        sortingHelper.SetRawKickerList(kickersList);
        sortingHelper.ListUpdater += Sort;
    }

    /// <summary>
    /// The local variable shadows the field, so the helper's sorted list is assigned explicitly to
    /// this.sortedKickers before redrawing.
    /// </summary>
    private void Sort()
    {
        List<Kicker> sortedKickers = sortingHelper.GetSortedKickerList();
        this.sortedKickers = sortedKickers;
        SpawnCells();
    }

}
