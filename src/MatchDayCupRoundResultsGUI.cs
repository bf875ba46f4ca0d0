/*
 * Shows the results of one round of the user's cup as a scrollable table and lets the user step
 * back through earlier rounds. InitGUI fixes the cup, the cup type and the title, then builds the
 * round before the cup's current match day and sets up navigation. InitializeRound clears the
 * table, has the pairing script build the round, then sorts the collected rows into groups under
 * league-pair headers. CreateTables appends each match row to allRows, which InitializeRound
 * empties before the pairing script runs and orders after it returns. The buttons and slider only
 * change the slider value, and the slider's change listener rebuilds the shown round.
 */
using static GameDesignData;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static RulesStore;

public class MatchDayCupRoundResultsGUI : MonoBehaviour, ICreateTableMatch
{
    #region Properties
    public GameObject HeaderPrefab;
    public GameObject RowPrefab;
    public GameObject HorizontalLinePrefab;
    public DataTable DataTable;
    public Button LeftButton;
    public Button RightButton;
    public TextMeshProUGUI TitleText;
    public Slider Slider;
    public TextMeshProUGUI SliderText;
    public TMP_FontAsset RegularFont;
    public TMP_FontAsset BoldFont;
    public CalculateTargetPairingForCup PairingsScript;

    /// <summary>
    /// Each entry pairs a created row with its two clubs (left, right), so the rows can be
    /// re-ordered by the clubs' leagues after they are built.
    /// </summary>
    private List<KeyValuePair<MatchDayCupResultRowLib, KeyValuePair<Club, Club>>> allRows;
    private Club userClub;
    private int currentRound;
    private CalculateTargetClubsForCup.ECupType cupType;
    private CompetitionBase _cup;
    /// <summary>The country whose round names are shown: the national cup's, or the user's club's for the amateur cup.</summary>
    private int CupCountryID => _cup is NatCup natCup ? natCup.CountryID : userClub.Nation.ID;
    #endregion

    #region Initialization

    void Awake()
    {
    }

    private void Start()
    {
    }

    public void InitGUI(CompetitionBase cup)
    {
        userClub = GameManager.Instance.GetClubOfCurrentUser();
        _cup = cup;
        InitCupType(userClub);
        InitTitleText();
        // The round shown first is one below the cup's current match day count; e.g. a count of 5
        // opens round 4, and the slider then spans rounds 1 to 4.
        InitializeRound(cup.CurrentMatchDayCount - 1);
        InitializeNavigation(cup.CurrentMatchDayCount - 1);
        SetInteractivity(cup.CurrentMatchDayCount - 1);
    }

    public void InitializeNavigation(int round)
    {
        // The buttons only move Slider.value within its limits; the slider's change listener does
        // the rebuild, so both ways of navigating share one path.
        LeftButton.onClick.AddListener(delegate
        {
            if (currentRound - 1 >= Slider.minValue)
                Slider.value = currentRound - 1;
        });
        RightButton.onClick.AddListener(delegate
        {
            if (currentRound + 1 <= Slider.maxValue)
                Slider.value = currentRound + 1;
        });
        InitializeSlider(round);
    }

    public void InitializeRound(int round)
    {
        /*
		aktuelle Zeilen löschen
		 */
        if (DataTable.scrollRect.content.childCount > 0)
        {
            // Every child of the content goes to Pool.Destroy, so the previous round's rows,
            // headers and separators are all removed.
            foreach (Transform v in DataTable.scrollRect.content)
            {
                Pool.Destroy(v.gameObject);
            }
        }
        // Reset here because CreateTables appends to this list; the sorting and headers below then
        // only see rows of this round.
        allRows = new List<KeyValuePair<MatchDayCupResultRowLib, KeyValuePair<Club, Club>>>();
        // cupType, set earlier by InitCupType, selects national or amateur cup results for this
        // round.
        PairingsScript.InitCupResults(round, cupType, true);
        AddLeagueHeaderAndSeparator();
        DataTable.ScaleScrollTable(null, 0.0f, RectTransform.Axis.Vertical, true, false);
        //Sichtbare Zeilen auf volle Fläche setzen
        DataTable.scrollRect.verticalNormalizedPosition = 1f;
        // currentRound is updated after building, and the navigation buttons step from this value.
        currentRound = round;
    }

    #endregion

    #region Datatable interface

    public void CreateBlanko()
    {
    }

    /// <summary>
    /// Builds one result row: each club name followed by its localized league name in parentheses,
    /// the score, and an extra-time note.
    /// </summary>
    public void CreateTables(KeyValuePair<Club, Club> club, Club curUserClub, MatchData data)
    {
        GameObject row = Instantiate(RowPrefab, DataTable.scrollRect.content);
        MatchDayCupResultRowLib ReferenceRow = row.GetComponent<MatchDayCupResultRowLib>();
        allRows.Add(new KeyValuePair<MatchDayCupResultRowLib, KeyValuePair<Club, Club>>(ReferenceRow, club));
        ReferenceRow.LeftClub.text = club.Key.Name + " (" + SettingsService.GetLocalizedWord(
                                         LocalizationEnumExtensions.GetLocalizationKey(club.Key.CurrentLeague.GetLeagueID())
                                     ) + ")";
        ReferenceRow.RightClub.text = club.Value.Name + " (" + SettingsService.GetLocalizedWord(
                                          LocalizationEnumExtensions.GetLocalizationKey(club.Value.CurrentLeague.GetLeagueID())
                                      ) + ")";
        ReferenceRow.ResultDetails.text = GoalHappendAfterExtraTime(data) ? SettingsService.GetLocalizedToken("AfterExtraTime") : "";
        // Goals[0] is shown and compared as the left club's score and Goals[1] as the right's.
        ReferenceRow.ResultFirstRound.text = data.Goals[0] + ":" + data.Goals[1];

        // Colours are set only in the row of the user's club's match; the user's side gets
        // UserClubTextColor and the opponent EnemyClubTextColor, while other rows keep the
        // prefab's colours.
        if (data.Clubs[0] == userClub || data.Clubs[1] == userClub)
        {
            ReferenceRow.LeftClub.color = club.Key == userClub ? GameDesignData.Colors.GuiBase.UserClubTextColor : GameDesignData.Colors.GuiBase.EnemyClubTextColor;
            ReferenceRow.RightClub.color = club.Value == userClub ? GameDesignData.Colors.GuiBase.UserClubTextColor : GameDesignData.Colors.GuiBase.EnemyClubTextColor;
        }

        // The winner's name is set bold; on equal goals neither branch runs, so a 1:1 leaves both
        // names in the prefab's font.
        if (data.Goals[0] > data.Goals[1])
        {
            ReferenceRow.LeftClub.font = BoldFont;
            ReferenceRow.RightClub.font = RegularFont;
        }
        else if (data.Goals[1] > data.Goals[0])
        {
            ReferenceRow.LeftClub.font = RegularFont;
            ReferenceRow.RightClub.font = BoldFont;
        }
    }

    #endregion

    #region Control elements

    private void InitializeSlider(int startIndex)
    {
        // The lower limit is 0 only when the start round is 1, otherwise 1; e.g. start round 4
        // gives range 1..4, start round 1 gives 0..1, where SetInteractivity then locks
        // navigation.
        Slider.minValue = startIndex == 1 ? 0.0f : 1.0f;
        Slider.maxValue = startIndex;
        // The value is set before the listener is added, so this first value does not rebuild the
        // round InitializeRound already built.
        Slider.value = startIndex;
        SliderText.SetText(NatCupRoundWordingUtil.GetNatCupRoundName(startIndex, CupCountryID));
        // Each value change, by dragging or by the buttons, rebuilds that round and renames the
        // label; the float value is truncated to an int round index.
        Slider.onValueChanged.AddListener(delegate (float a)
        {
            InitializeRound((int)Slider.value);
            SliderText.SetText(NatCupRoundWordingUtil.GetNatCupRoundName((int)Slider.value, CupCountryID));
        });
    }

    /// <summary>
    /// Erstellt Leaguenamens Separator bei jedem Cup-Wettbewerb ab Viertelfinals.
    /// </summary>
    private void AddLeagueHeaderAndSeparator()
    {
        // Sorting by the left club's league ID and then the right club's puts matches of the same
        // league pair next to each other.
        allRows = allRows.OrderBy(x => x.Value.Key.CurrentLeague.GetLeagueID()).ThenBy(x => x.Value.Value.CurrentLeague.GetLeagueID()).ToList();
        // WorldCup serves as the starting value for the last seen pair, so the first row opens a
        // group unless both its clubs report that league.
        var lastLeagueLeft = LeagueID.WorldCup;
        var lastLeagueRight = LeagueID.WorldCup;
        for (var i = 0; i < allRows.Count; i++)
        {
            // Moves each row to its sorted position at the top of the content before any header or
            // separator is inserted.
            allRows[i].Key.transform.SetSiblingIndex(i);
        }

        // Counts headers and separators inserted so far, each of which shifts every later row's
        // sibling index by one.
        int indexModifier = 0;
        for (int i = 0; i < allRows.Count; i++)
        {
            if (lastLeagueLeft == allRows[i].Value.Key.CurrentLeague.GetLeagueID() && lastLeagueRight == allRows[i].Value.Value.CurrentLeague.GetLeagueID())
            {
                continue;
            }
            lastLeagueLeft = allRows[i].Value.Key.CurrentLeague.GetLeagueID();
            lastLeagueRight = allRows[i].Value.Value.CurrentLeague.GetLeagueID();
            // Example: rows 0-2 are A vs B and rows 3-4 are A vs C. At i=0 a header goes to index
            // 0 (modifier 1). At i=3 that row sits at 4, so a separator goes to 4 (modifier 2) and
            // a header to 5 (modifier 3), giving header, three rows, separator, header, two rows.
            if (i == 0)
            {
                indexModifier++;
                CreateHeader(lastLeagueLeft, lastLeagueRight, 0);
            }
            else
            {
                CreateSeparator(i + indexModifier);
                indexModifier++;
                CreateHeader(lastLeagueLeft, lastLeagueRight, i + indexModifier);
                indexModifier++;
            }
        }
    }

    /// <summary>
    /// Only round 1 locks the buttons and the slider; for any other round their interactivity is
    /// left as it is.
    /// </summary>
    private void SetInteractivity(int round)
    {
        if (round == 1)
        {
            LeftButton.interactable = false;
            RightButton.interactable = false;
            Slider.interactable = false;
        }
    }

    #endregion
    private void CreateSeparator(int index)
    {
        var newObj = Instantiate(HorizontalLinePrefab, DataTable.scrollRect.content);
        var comp = newObj.GetComponent<RectTransform>();
        comp.SetSiblingIndex(index);
    }
    private void CreateHeader(RulesStore.LeagueID leftLeagueID, RulesStore.LeagueID rightLeagueID, int index)
    {
        var newObj = Instantiate(HeaderPrefab, DataTable.scrollRect.content);
        var comp = newObj.GetComponent<TextMeshProUGUI>();
        comp.text = SettingsService.GetLocalizedWord(LocalizationEnumExtensions.GetLocalizationKey(leftLeagueID))
                    + " " + SettingsService.GetLocalizedWord("Against") + " "
                    + SettingsService.GetLocalizedWord(LocalizationEnumExtensions.GetLocalizationKey(rightLeagueID));
        comp.color = GameDesignData.Colors.GuiBase.UserClubTextColor;
        comp.transform.SetSiblingIndex(index);
    }

    /// <summary>
    /// True if any shot with result Goal has CurrentPlayTime above 90; a goal at 90 does not count,
    /// one at 91 does.
    /// </summary>
    private bool GoalHappendAfterExtraTime(MatchData data)
    {
        foreach (MatchData.Shot shot in data.Shots)
        {
            if (shot.ResultType == MatchData.Shot.Result.Goal)
                if (shot.CurrentPlayTime > 90)
                    return true;
        }
        return false;
    }

    /// <summary>
    /// Färbt den Text innerhalb einer Zeile
    /// </summary>
    /// <param name="row">Referenz der Zeile</param>
    /// <param name="color">Farbe des Textes</param>
    private void RecolorText(GameObject row, Color color)
    {
        // GetComponentsInChildren includes the row's own component, so every text in the row, its
        // own included, gets the colour.
        TextMeshProUGUI[] texts = row.GetComponentsInChildren<TextMeshProUGUI>();
        foreach (TextMeshProUGUI tex in texts)
        {
            tex.color = color;
        }
        return;
    }
    #region Init Title
    private void InitCupType(Club club)
    {
        // A club without a national cup is treated as being in the amateur cup; this value is what
        // InitializeRound passes to the pairing script.
        cupType = club.CurrentNatCup == null ? CalculateTargetClubsForCup.ECupType.AM : CalculateTargetClubsForCup.ECupType.Nat;
    }

    ///<summary>Erstellt den Fenstertitel: Amateurcup, Deutschland: Results: Quarterfinals.</summary>
    private void InitTitleText()
    {
        string wordFirstPart;
        int roundIndex;
        // Cup name and round index come from the user's club, with the same CurrentNatCup null
        // check as InitCupType, while the round name's country comes from CupCountryID.
        if (userClub.CurrentNatCup != null)
        {
            wordFirstPart = SettingsService.GetLocalizedWord("NatCup") + ", " + SettingsService.GetLocalizedCountryByID(userClub.Nation.ID);
            roundIndex = userClub.CurrentNatCup.GetLastMatchDayCount();
        }
        else
        {
            wordFirstPart = SettingsService.GetLocalizedWord("AMCup") + ", " + SettingsService.GetLocalizedCountryByID(userClub.Nation.ID);
            roundIndex = userClub.CurrentAMCup.GetLastMatchDayCount();
        }
        // The title's round is the cup's last match day count, not the slider's round, and is set
        // once, so it stays unchanged while navigating.
        var wordSecondPart = SettingsService.GetLocalizedWord("Results") + ": " + NatCupRoundWordingUtil.GetNatCupRoundName(roundIndex, CupCountryID);
        TitleText.text = wordFirstPart + ": " + wordSecondPart;
    }

    #endregion
}
