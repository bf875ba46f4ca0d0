/*
 * Base for squad tables that list the current user's club kickers, owned and lent out, as one
 * spawned row per kicker. On Start it reads config and calls InitializeGUI. That method connects
 * the pop-up despawn event, the sorting helper, the filter component and the season dropdown to
 * UpdateSquadTable. UpdateSquadTable hands old rows to Pool.Destroy, optionally rebuilds the
 * sorted list, and respawns rows through the subclass's SpawnRow for kickers that pass
 * SquadKickerFilters. The filters object is the user's saved SquadFilters, the same settings the
 * filter component reads and writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

/// <summary>
/// Class for the spawns of the TransferSquad V2.
/// </summary>
public abstract class SquadView : MonoBehaviour
{
    /// <summary>
    /// Serializable so the colour array can be edited in the inspector.
    /// </summary>
    [Serializable]
    public struct PositionColors { 
        public string Description;
        public Color LightColor;
        public Color DarkColor;
    }

    [SerializeField] protected TableSortingHelperKickers SortingHelper;
    [SerializeField] protected GameObject TableRowPrefab;
    [SerializeField] protected CM_DropDown SeasonDropDown;
    [SerializeField] protected RectTransform TableContent;
    [SerializeField] protected DataTable table;
    [SerializeField] protected TextMeshProUGUI InfoField;
    [SerializeField] protected SquadKickerFilters Filter;
    [SerializeField] protected Color markedForTransferRowColor;
    /// <summary>
    /// Set by the subclass's SpawnRow from each new row.
    /// </summary>
    protected Color initialRowColor;
    /// <summary>
    /// Tracks every spawned row so ClearRows can release them before the next redraw.
    /// </summary>
    protected List<GameObject> rows = new List<GameObject>();
    /// <summary>
    /// Read by index 0–3 for goalkeeper, defense, midfield and forward, so it needs at least four
    /// entries.
    /// </summary>
    public PositionColors[] KickerPositionColors;
    protected SquadFilterSettings filters;
    protected KickerAttributesConfig config;

    protected int currYear;
    private UnityAction onDespawnPopUpAction;

    public abstract GameObject SpawnRow(Kicker k, int index, List<Kicker> kickers);

    private void Start()
    {
        config = GameDesignData.KickerAttributes.Config;
        InitializeGUI();
    }

    protected void InitializeGUI()
    {
        //add listener to update squadview once detailpage is closed (needed for failed transfer offers)
        filters = GameManager.Instance.GetCurrentUser().userSettings.SquadFilters;
        // Kept in a field so OnDestroy can remove exactly this listener. Fired kickers are dropped
        // before the redraw so no row is spawned for a kicker who has left.
        onDespawnPopUpAction = delegate
        {
            RemoveFiredKickers();
            UpdateSquadTable();
            UpdateInfoField();
        };
        GUIManager.Instance.PopUpMgr.onDespawnPopUp.AddListener(onDespawnPopUpAction);

        SetupSeasonDropdown();
        UpdateInfoField();

        // Must run before the first UpdateSquadTable so the sorting helper holds a list to show.
        UpdateSquadList();
        SortingHelper.ListUpdater += delegate
        {
            UpdateSquadTable();
        };

        Filter.ApplyFilterAction += delegate {
            UpdateSquadTable();
        };

        // The bool is forwarded, so switching the lent display on also rebuilds the squad list
        // from the club.
        Filter.ApplyFilterActionBool += delegate (bool b) {
            UpdateSquadTable(b);
            UpdateInfoField(); //Backup to ensure Stat information stays constant
        };

        UpdateSquadTable();
    }

    private void UpdateInfoField()
    {
        Club club = GameManager.Instance.GetClubOfCurrentUser();
        string infoString = SettingsService.Localization.GetLocalizedValue("TransferSquad_InfoMessage", LocalizationManager.Category.Phrases);
        // Fills the placeholders: XXX with the count of club.Kickers (lent-out kickers excluded),
        // YYY with average squad strength, ZZZ with total market worth.
        infoString = infoString.Replace("XXX", club.Kickers.Count.ToString());
        infoString = infoString.Replace("YYY", GameManager.Instance.GetClubOfCurrentUser().GetDisplayValue(CoreSystem.ClubStrengthDisplayTypes.AverageSquadStrength, CoreSystem.StrengthTypes.DefaultStrength));
        infoString = infoString.Replace("ZZZ", GUIUtilities.ConvertDecimalToString(GetClubKickerMarketworth(GameManager.Instance.GetClubOfCurrentUser())));
        InfoField.text = infoString;
    }

    /// <summary>
    /// Generates list of kickers on the current user's club; sets the sorted draft and main kicker lists
    /// </summary>
    private void UpdateSquadList()
    {
        List<Kicker> RawList = GetFullSquadList(GameManager.Instance.GetClubOfCurrentUser());
        RawList = ListOrderers.Kickers.GetOrderedList(RawList, ListOrderers.Kickers.OrderAttribute.NameAndPosition, false);
        SortingHelper.SetRawKickerList(RawList, false);
        SortingHelper.SetSortedKickerList(RawList);
    }

    private void RemoveFiredKickers()
    {
        List<Kicker> fullKickerList = GetFullSquadList(GameManager.Instance.GetClubOfCurrentUser());
        List<Kicker> sortedList = SortingHelper.GetSortedKickerList();

        // Walks backwards so removing an entry does not skip the one after it.
        for (int i = sortedList.Count - 1; i >= 0; i--)
        {
            if (!fullKickerList.Contains(sortedList[i]))
            {
                sortedList.Remove(sortedList[i]);
            }
        }

        SortingHelper.SetSortedKickerList(sortedList);

        // Drops from the raw list any kicker no longer in the trimmed sorted list, keeping both
        // lists in step.
        SortingHelper.FilterRawList(k => sortedList.Contains(k));
    }

    protected void UpdateSquadTable(bool alsoUpdateSquadlist = false)
    {
        ClearRows();
        // Without the flag, the redraw reuses the existing sorted list, so kickers added to the
        // club since then don't appear.
        if(alsoUpdateSquadlist) {
            UpdateSquadList();
        }
        ShowClubKickers(); //calls the actual view updates
    }

    private void SetupSeasonDropdown() {
        SeasonDropDown.ClearOptions();
        currYear = GameManager.Instance.Calendar.GetCurrentDate().GetYear();

        List<TMP_Dropdown.OptionData> newOptions = new List<TMP_Dropdown.OptionData>();
        newOptions.Add(new TMP_Dropdown.OptionData(SettingsService.Localization.GetLocalizedValue("CurrentSeason", LocalizationManager.Category.Words)));

        int startYear = GameManager.Instance.Calendar.GetStartYear();
        int endYear = GameManager.Instance.Calendar.GetEndDate().GetYear();
        // Adds three future seasons after the current-season entry; start year S and end year E
        // give "S+1/E+1" up to "S+3/E+3". The chosen index becomes selectedSeason, which the
        // contract filter reads as years ahead.
        for (int i = 1; i < 4; i++) {
            newOptions.Add(new TMP_Dropdown.OptionData((startYear + i).ToString() + "/" + (endYear + i).ToString()));
        }
        SeasonDropDown.AddOptions(newOptions);

        SeasonDropDown.onValueChanged.AddListener(delegate (int x) {
            filters.selectedSeason = x;
            UpdateSquadTable();
        });
        // Set after the listener is attached, so a saved value that differs from the current one
        // stores itself and redraws the table.
        SeasonDropDown.value = filters.selectedSeason;
    }

    /// <summary>
    /// Gets the market value of all kickers at the inputted club's squad
    /// </summary>
    private decimal GetClubKickerMarketworth(Club club)
    {
        // Sums only club.Kickers, so lent-out kickers are not counted.
        decimal MarketValue = 0;
        for (int i = 0; i < club.Kickers.Count; i++)
        {
            MarketValue += club.Kickers[i].MarketWorth;
        }

        return MarketValue;
    }

    /// <summary>
    /// Owned kickers first, then lent-out ones, with no duplicate check.
    /// </summary>
    private List<Kicker> GetFullSquadList(Club club)
    {
        List<Kicker> allKickers = new List<Kicker>();
        for (int i = 0; i < club.Kickers.Count; i++)
        {
            allKickers.Add(club.Kickers[i]);
        }
        for (int i = 0;  i < club.LentKicker.Count; i++)
        {
            allKickers.Add(club.LentKicker[i]);
        }

        return allKickers;
    }
    
    ///sets main view for current user
    protected virtual void ShowClubKickers()
    {
        // A copy, so the RemoveAll below does not change the helper's list.
        List<Kicker> list = new List<Kicker>(SortingHelper.GetSortedKickerList());

        if(!filters.lentKickerDisplay)
        {
            // Removes kickers for which IsCurrentlyLent returns true and sets owner true.
            list.RemoveAll(k => k.IsCurrentlyLent(out bool owner) & owner);
        }

        foreach (Kicker k in list)
        {
            if (Filter.DoesKickerPassFilter(k))
            {
                // The index is the position in the lent-trimmed list, not among the rows shown;
                // IndexOf returns the first match.
                rows.Add(SpawnRow(k, list.IndexOf(k), list));
            }
        }
    }

    private void ClearRows()
    {
        foreach (GameObject row in rows)
        {
            Pool.Destroy(row);
        }
        rows.Clear();
    }

    /// <summary>
    /// An unknown position gives opaque black and ignores alpha.
    /// </summary>
    protected Color GetColorFromKickerPosition(Kicker.Positions pos, float alpha = 1f)
    {
        GUIColors GUIBase = GameDesignData.Colors.GuiBase;
        switch (pos)
        {
            case Kicker.Positions.Goalkeeper:
                return new Color(GUIBase.Goalkeeper.r, GUIBase.Goalkeeper.g, GUIBase.Goalkeeper.b, alpha);
            case Kicker.Positions.Defense:
                return new Color(GUIBase.Defense.r, GUIBase.Defense.g, GUIBase.Defense.b, alpha);
            case Kicker.Positions.Midfield:
                return new Color(GUIBase.Midfield.r, GUIBase.Midfield.g, GUIBase.Midfield.b, alpha);
            case Kicker.Positions.Forward:
                return new Color(GUIBase.Forward.r, GUIBase.Forward.g, GUIBase.Forward.b, alpha);
            default:
                return Color.black;
        }
    }

    /// <summary>
    /// Returns light then dark; SpawnRow reads [0] and [1].
    /// </summary>
    protected Color[] GetColorGradientFromKickerPosition(Kicker.Positions pos)
    {

        switch(pos)
        {
            case Kicker.Positions.Goalkeeper:
                return new Color[] { KickerPositionColors[0].LightColor, KickerPositionColors[0].DarkColor };
            case Kicker.Positions.Defense:
                return new Color[] { KickerPositionColors[1].LightColor, KickerPositionColors[1].DarkColor };
            case Kicker.Positions.Midfield:
                return new Color[] { KickerPositionColors[2].LightColor, KickerPositionColors[2].DarkColor };
            case Kicker.Positions.Forward:
                return new Color[] { KickerPositionColors[3].LightColor, KickerPositionColors[3].DarkColor };
            default:
                return new Color[] { Color.black, Color.black };
        }
    }

    /// <summary>
    /// Removes the popUp despawn listener
    /// </summary>
    private void OnDestroy()
    {
        // Null when InitializeGUI never ran, so nothing was added.
        if (onDespawnPopUpAction != null)
        {
            GUIManager.Instance.PopUpMgr.onDespawnPopUp.RemoveListener(onDespawnPopUpAction);
        }
    }
}
