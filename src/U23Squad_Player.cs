/*
 * Fills a squad table with one row per U23 player of a club, in the order held by
 * TableSortingHelperKickers. The helper keeps a raw list and a sorted list: UpdateSquadTable
 * clears the rows, optionally reloads the raw list from the club and then spawns rows from the
 * sorted list. The table is rebuilt whenever the helper signals a change and whenever a popup
 * closes, in the latter case after players no longer in the club's U23 list have been removed from
 * the sorted list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

using Enums;

/// <summary>
/// Squad Payer for U23 lineups.
/// </summary>
public class U23Squad_Player : MonoBehaviour
{
    [SerializeField] private TableSortingHelperKickers SortingHelper;
    [SerializeField] private GameObject TableRowPrefab;
    [SerializeField] private RectTransform TableContent;
    [SerializeField] private DataTable table;

    /// <summary>
    /// Color pairs set in the inspector; entries 0 to 3 are read for goalkeeper, defense, midfield
    /// and forward, so at least four are needed.
    /// </summary>
    public PositionColors[] KickerPositionColors;

    [Serializable]
    public struct PositionColors
    {
        public string Description;
        public Color LightColor;
        public Color DarkColor;
    }

    private List<GameObject> rows = new List<GameObject>();
    private Club thisClub;

    private void Awake()
    {
        InitializeView(GameManager.Instance.GetClubOfCurrentUser());
    }

    public void InitializeView(Club club)
    {
        thisClub = club;
        // Both subscriptions rebuild with a freshly loaded raw list.
        SortingHelper.ListUpdater += () => UpdateSquadTable(true);
        // Removal runs first so the sorted list drops players who left before the table is
        // redrawn.
        GUIManager.Instance.PopUpMgr.onDespawnPopUp.AddListener(() => { RemoveFiredKickers(); UpdateSquadTable(true); });
        UpdateSquadTable(true);
    }

    private void ShowClubKickers()
    {
        List<Kicker> listOfKickers = new List<Kicker>();
        // Copied into a new list, so the list handed to each row's button is independent of the
        // helper's own list.
        listOfKickers.AddRange(SortingHelper.GetSortedKickerList());

        for (int index = 0; index < listOfKickers.Count; index++)
        {
            SpawnRow(listOfKickers[index], index, listOfKickers);
        }
    }

    public void SpawnRow(Kicker k, int index, List<Kicker> kickers)
    {
        CompactSquadTableRow entry = GUIUtilities.SpawnGUI(TableRowPrefab, true, TableContent).GetComponent<CompactSquadTableRow>();

        // Border color follows the broad Position; positions outside the four listed get black.
        entry.BorderRecolorable.color = GetColorFromKickerPosition(k.Position);

        entry.LentKickerBG.SetActive(false);
        // The portrait image is disabled while PortraitGenerator builds a portrait under its
        // transform.
        entry.KickerPortrait.enabled = false;

        PortraitGenerator.instance.CreatePortrait(k, entry.KickerPortrait.transform, PortraitGenerator.PortraitSize.Small, false);
        
        entry.KickerName.text = k.GetFullFormattedName(false);
        // The position label uses the localized token for newPosition, while the border color uses
        // Position.
        entry.KickerPosition.text = SettingsService.GetLocalizedText(Kicker.NewPositionToNewPositionLocaKey(k.newPosition), LocalizationManager.Category.Tokens);

        entry.Age.SetText(k.Age);
        entry.Nationality.SetFlag(k.NativeCountry);
        entry.KickerStrength.SetText(StrengthSystemExtension.GetDisplayValue(k, CoreSystem.StrengthTypes.DefaultStrength));
        entry.KickerForm.SetText(k.Form);
        entry.KickerTrueStrength.SetText(StrengthSystemExtension.GetDisplayValue(k, CoreSystem.StrengthTypes.ActualStrength));
        entry.KickerTalent.SetTalent(k.Talent, k.IsLegendary);
        entry.KickerFreshness.SetText(k.Freshness);
        entry.KickerStamina.SetText(k.Stamina);
        entry.KickerMorale.SetText(k.Motivation);
        entry.KickerMoraleIcon.sprite = GameDesignData.KickerAttributes.MoraleConfig.GetSmileyIcon(k.Motivation);
        // The contract cell shows only the year of the current contract's end date.
        entry.KickerContractEnd.SetText(SettingsService.GetLocalizedWord("ContractUntil") + " " + k.GetCurrentContract().GetEndDate().GetYear());

        // The button receives the whole row list and this row's index rather than the player
        // alone.
        GUIManager.Instance.PopUpMgr.SetupContractKickerSpecSheetButton(kickers, index, entry.RowButton);
        // Rows are tracked so UpdateSquadTable can reset the list; the cells themselves are
        // cleared through the DataTable.
        rows.Add(entry.gameObject);
    }

    protected void UpdateSquadTable(bool alsoUpdateSquadlist = false)
    {
        // Rows are cleared first, and the raw list must be set before ShowClubKickers reads the
        // sorted one.
        table.ClearTableCells();
        rows.Clear();

        if (alsoUpdateSquadlist)
        {
            UpdateSquadList();
        }

        ShowClubKickers();
    }

    private void RemoveFiredKickers()
    {
        // Checks against the current user's club rather than thisClub.
        var fullList = GetFullSquadList(GameManager.Instance.GetClubOfCurrentUser());
        var sortedKickers = SortingHelper.GetSortedKickerList();
        // Walks backward so removing an entry does not shift the ones still to be checked.
        for (int i = sortedKickers.Count - 1; i >= 0; i--)
        {
            if (!fullList.Contains(sortedKickers[i]))
            {
                sortedKickers.Remove(sortedKickers[i]);
            }
        }
        SortingHelper.SetSortedKickerList(sortedKickers);
    }

    private void UpdateSquadList()
    {
        var fullList = GetFullSquadList(thisClub);
        SortingHelper.SetRawKickerList(fullList, false);
    }

    private List<Kicker> GetFullSquadList(Club club)
    {
        var squad = new List<Kicker>();

        // A new list is built, so later removals from it leave club.U23Kickers untouched.
        for (int i = 0; i < club.U23Kickers.Count; i++)
        {
            squad.Add(club.U23Kickers[i]);
        }

        return squad;
    }

    private Color GetColorFromKickerPosition(Kicker.Positions pos)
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
        }
        return Color.black;
    }

    private Color[] GetColorGradientFromKickerPosition(Kicker.Positions pos)
    {
        switch (pos)
        {
            case Kicker.Positions.Goalkeeper:
                // Each result is a light then dark color taken from the entry for that position.
                return new Color[] { KickerPositionColors[0].LightColor, KickerPositionColors[0].DarkColor };
            case Kicker.Positions.Defense:
                return new Color[] { KickerPositionColors[1].LightColor, KickerPositionColors[1].DarkColor };
            case Kicker.Positions.Midfield:
                return new Color[] { KickerPositionColors[2].LightColor, KickerPositionColors[2].DarkColor };
            case Kicker.Positions.Forward:
                return new Color[] { KickerPositionColors[3].LightColor, KickerPositionColors[3].DarkColor };
        }

        // Positions outside the four listed get a black pair.
        return new Color[] { Color.black, Color.black};
    }
}
