/*
 * Builds a scrollable table of club reputations. Start reads the current ranking and a per-season
 * history from the game's reputation manager once and caches them, and every later redraw reads
 * only those caches. Each row is spawned from a prefab with a running position number, six season
 * values, the league and alternating shading, and the table is rescaled after every fill. A league
 * dropdown rebuilds the list: its listener destroys the existing cells, filters the cached club
 * keys by league ID and refills the table.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CWReputationView : MonoBehaviour
{

    public DataTable Table;
    public Transform TableRect;
    public CM_DropDown LeagueDD;
    public GameObject ReputationDataCell;

    public TextMeshProUGUI ReputationCalculationDescription;
    public TextMeshProUGUI HeaderReputation;
    public TextMeshProUGUI HeaderLeague;

    public TextMeshProUGUI Season0;
    public TextMeshProUGUI Season1;
    public TextMeshProUGUI Season2;
    public TextMeshProUGUI Season3;
    public TextMeshProUGUI Season4;
    public TextMeshProUGUI Season5;


    private ReputationManager RepManRef;
    private Dictionary<Club, decimal> CurrentRep;
    /// <summary>
    /// SpawnClubCell indexes this from 0 to 5, so it must hold at least six dictionaries, each
    /// keyed by every club in CurrentRep, or building a row throws.
    /// </summary>
    private Dictionary<Club, decimal>[] RepHistory;

    private List<GameObject> Cells = new List<GameObject>();

    // ------ FUNKTIONEN ------------
    void Start()
    {
        RepManRef = GameManager.Instance.ReputationMgr;
        CurrentRep = RepManRef.GetReputationRanking();
        RepHistory = RepManRef.GetReputationHistory();

        // The dropdown is set up before the first fill. The first fill uses all clubs, which
        // matches dropdown option 0.
        SetUpLeagueDropdown(LeagueDD);
        InstantiateReputationList(GetClubs());
        SetTextFromLoca();
        SetSeasonsText();
    }

    /// <summary>
    /// Sets all needed Text from Loca
    /// </summary>
    private void SetTextFromLoca() {

        ReputationCalculationDescription.text = SettingsService.GetLocalizedText("Desc_Reputation", LocalizationManager.Category.Phrases);
        HeaderReputation.text = SettingsService.GetLocalizedText("Reputation", LocalizationManager.Category.Words);
        HeaderLeague.text = SettingsService.GetLocalizedText("League", LocalizationManager.Category.Words);

    }

    private void SetSeasonsText() {
        
        int currentYear = GameManager.Instance.Calendar.GetCurrentYear();

        // Each label pairs a year with the year before it and steps back one year per column, so
        // Season5 starts five years before the current one.
        Season0.text = currentYear +"/"+ (currentYear-1);
        Season1.text = (currentYear-1) + "/" + (currentYear-2);
        Season2.text = (currentYear - 2) + "/" + (currentYear-3);
        Season3.text = (currentYear - 3) + "/" + (currentYear-4);
        Season4.text = (currentYear - 4) + "/" + (currentYear-5);
        Season5.text = (currentYear - 5) + "/" + (currentYear-6);

    }

    /// <summary>
    /// Gets all clubs and returns a list of clubs
    /// </summary>
    /// <returns>List of clubs</returns>
    private List<Club> GetClubs() {

        // Rows follow the dictionary's key enumeration order. Nothing here sorts by reputation.
        return CurrentRep.Keys.ToList();
    }

    private void InstantiateReputationList(List<Club> clubs) {

        //index of the list for coloring
        int index = 0;

        // index advances only for non-null clubs, so positions and shading stay consecutive when
        // entries are skipped; for example, clubs [A, null, B] get positions 1 and 2.
        for (int i = 0; i < clubs.Count; i++) {

            if (clubs[i] != null) {

                SpawnClubCell(clubs[i], index);
                index++;

            }
        }

        // The table is rescaled only after every cell for this fill has been spawned.
        Table.ScaleScrollTable(null, 0f, RectTransform.Axis.Vertical);

    }

    /// <summary>
    /// Setting up a league dropdown
    /// </summary>
    /// <param name="dropdown">Needed dropdown to set up</param>
    private void SetUpLeagueDropdown(CM_DropDown dropdown) {

        List<TMP_Dropdown.OptionData> options = new List<TMP_Dropdown.OptionData>();

        options.Add(new TMP_Dropdown.OptionData(SettingsService.GetLocalizedText("AllLeagues", LocalizationManager.Category.Words)));

        // League 1 to League 8 sit at dropdown indices 1 to 8, which LeagueFilter compares
        // directly with league IDs. Index 0 is the all-leagues entry.
        for (int i = 1; i <= 8; i++) {

            options.Add(new TMP_Dropdown.OptionData(SettingsService.GetLocalizedText("League", LocalizationManager.Category.Words) + " " + i));

        }

        dropdown.ClearOptions();
        dropdown.AddOptions(options);

        // Each change clears the table first so rows are not duplicated, then filters the full
        // cached club list again. Positions restart at 1 within the filtered set.
        LeagueDD.onValueChanged.AddListener(delegate (int x) {
            //Click
            DestroyCells();
            InstantiateReputationList(LeagueFilter(this.GetClubs(), dropdown.value));
        });

    }

    /// <summary>
    /// This function filters clubs by league
    /// </summary>
    /// <param name="clubs">all clubs</param>
    /// <param name="DDValue">dropdown value</param>
    private List<Club> LeagueFilter(List<Club> clubs, int DDValue) {

        //check for alle league dropdown
        if (DDValue != 0) {

            // For example, dropdown value 3 keeps only clubs whose current league ID casts to 3,
            // and keeps them in their incoming order.
            return clubs.Where(x => (int)(x.CurrentLeague.GetLeagueID()) == DDValue).ToList();
        }

        return clubs;
    }

    private void SpawnClubCell(Club club, int index) {

        ReputationDataCell CurrentCell = GUIUtilities.SpawnGUI(this.ReputationDataCell, true, TableRect).GetComponent<ReputationDataCell>();

        //ClubName
        CurrentCell.ClubName.SetText(club.Name);

        //Positions
        CurrentCell.Position.SetText((index + 1) + ".");
        
        //Reputations
        CurrentCell.CurrReputation.SetText(CurrentRep[club].ToString());
        // The six history slots are read by fixed index. A club missing from any slot throws here.
        CurrentCell.CurrSeason.SetText(RepHistory[0][club].ToString());
        CurrentCell.Season1.SetText(RepHistory[1][club].ToString());
        CurrentCell.Season2.SetText(RepHistory[2][club].ToString());
        CurrentCell.Season3.SetText(RepHistory[3][club].ToString());
        CurrentCell.Season4.SetText(RepHistory[4][club].ToString());
        CurrentCell.Season5.SetText(RepHistory[5][club].ToString());

        //League
        CurrentCell.League.SetText(((int)(club.CurrentLeague.Type)).ToString() ?? "");

        //Image
        CurrentCell.ClubCrest.SetImage(club.TeamLogo);

        //ClubSpecs Popup Button
        GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(club, CurrentCell.GetComponent<Button>());

        //Add CellIndex
        CurrentCell.ListIndex = index;


        //Add Cells
        Cells.Add(CurrentCell.gameObject);
        // Only odd indices are dyed gray, so the first row keeps the prefab colour and every
        // second row after it is shaded.
        AlternatingColor(CurrentCell, index);
    }

    private void AlternatingColor(ReputationDataCell cell, int index) {

        if (index % 2 != 0) {
            cell.DyeImage(GameDesignData.Colors.GuiBase.Gray);
        }

    }

    private void DestroyCells() {

        // The table cells and the Cells list are reset together, so the list only ever tracks rows
        // from the current fill.
        Table.ClearTableCells();
        this.Cells.Clear();

        //reset  table
        Table.ScaleScrollTable(null, 0f, RectTransform.Axis.Vertical);
    }

}
