/*
 * Builds the transfer search table of kickers. Setup picks the source list: the current
 * transfer-period list plus every clubless kicker while the market is open, otherwise only
 * clubless kickers. UpdateTable has the sorting helper order that list, keeps the kickers that
 * pass the filters and the negotiation check in SortedKickerList, then sizes the object pool to
 * that count. RowUpdate fills only the pooled rows the pool hands out, each keyed by its index
 * into SortedKickerList. Sorting changes, the filter apply action, closing a popup and scrolling
 * all feed back into UpdateTable or RowUpdate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DorlaRen.Utility;
using TMPro;
using UnityEngine.Events;
using System.Linq;

public class CWSearchView : KickerListGUI
{

    #region Variables
    private enum Settings {
        Position,
        Transfer,
        Statistics,
        Country,
    }

    private enum StatisticsSetting
    {
        Strength,
        Age,
        Talent,
        MarketValue,
        ContractUntil,
    }

    private enum DropdownSetting {
        Continent,
        Country,
        League,
        Club,
    }


    private Dictionary<Settings, GameObject> MenuLib = new Dictionary<Settings, GameObject>();


    /// <summary>
    /// Background for rows whose kicker already has a scheduled negotiation; other rows get
    /// defaultCellBGColor.
    /// </summary>
    [SerializeField]
    private Color scheduledNegotiationColor = Color.green;

    [Header("Table")]
    public DataTable Table;
    public Transform TableRect;

    public ObjectPool Pool;

    [SerializeField]
    private TableSortingHelperKickers SortingHelper;
    private List<GameObject> TableCells = new List<GameObject>();

    private List<Kicker> clublessKickers = new List<Kicker>();
    /// <summary>
    /// Read from the prefab's cell background in Setup, before any pooled row is recolored, so rows
    /// that once showed a scheduled kicker can be reset.
    /// </summary>
    private Color defaultCellBGColor;

    #region Showing of the results of the search
    [Header("GUI Texts")]
    public TextMeshProUGUI transferMarketStatusTxt;
    public TextMeshProUGUI SearchNoResultsTxt;
    public TextMeshProUGUI SearchBeyondTransferPeriodTxt;

    [SerializeField]
    private Scrollbar KickerTableScrollbar;

    [SerializeField]
    private CanvasGroup KickerTableCanvasGroup;

    [SerializeField]
    private UnityEngine.UI.Image ScrollBarHandleImage;

    /// <summary>
    /// Update copies the live scrollbar value here every frame; savedScrollbarPosition is the
    /// snapshot UpdateTable takes before rebuilding and restores afterwards.
    /// </summary>
    [SerializeField]
    private float currentScrollbarPosition;
    [SerializeField]
    private float savedScrollbarPosition = 1f;
    #endregion

    [Header("Kicker Table Filter")]
    public TransferKickerFilters kickerFilters;

    #region Prefabs
    [Header("Prefabs")]
    public GameObject KickerTableCell;
    #endregion

    #region Localization
    [Header("Localization")]
    public string TransfermarketStatusLocaKey;
    #endregion
    #endregion

    private ToolTip _toolTip;
    private TransferSystem TransferSys;


    [SerializeField]
    private GameObject noAvailableKickers;

    /// <summary>
    /// Index into SortedKickerList of the last clicked row. It is set by the row button handler.
    /// </summary>
    private int SelectedKickerIndex;
    private void Start() => Setup();

    private void Update()
    {
        currentScrollbarPosition = KickerTableScrollbar.value;
    }

    /// <summary>
    /// Sets the saved value, waits until the end of the frame so the rebuilt rows are laid out,
    /// then shows the table and sets the value again in case the layout pass moved it.
    /// </summary>
    private IEnumerator AdjustScrollBarValue()
    {
        KickerTableScrollbar.value = savedScrollbarPosition;
        yield return new WaitForEndOfFrame();
        KickerTableCanvasGroup.alpha = 1f;
        ScrollBarHandleImage.enabled = true;
        KickerTableScrollbar.value = savedScrollbarPosition;
    }


    /// <summary>
    /// The club argument is not used. In both branches that have kickers, the same five hooks are
    /// registered and the table is built once. When the market is closed and no kicker is clubless,
    /// only the no-results texts are shown and UpdateTable is never subscribed or called. The
    /// status text is set in every case.
    /// </summary>
    protected override void Setup(Club club = null)
    {
        TransferSys = GameManager.Instance.TransferSys;
        _toolTip = GUIManager.Instance.ToolTip;

        RawKickerList = new List<Kicker>();
        SortedKickerList = new List<Kicker>();
        defaultCellBGColor = KickerTableCell.GetComponent<TransferListSearch_KickerCell>().Background.color;
        if (TransferPeriodHelper.IsTransferMarketAvailable(GameManager.Instance.Calendar.GetCurrentDate()))
        {
            // Clubless kickers are appended to the list returned by the transfer system, so both
            // groups appear in one table.
            RawKickerList = TransferSys.GetCurrentTransferPeriodKickerList();
            RawKickerList.AddRange(GetClublessKickers());
            // Sort changes and filter apply rebuild the whole table. Scrolling only refreshes the
            // rows the pool currently shows.
            SortingHelper.ListUpdater += UpdateTable;
            kickerFilters.ApplyFilterAction += UpdateTable;
            kickerFilters.UpdateFilterDisplay();
            SearchBeyondTransferPeriodTxt.gameObject.SetActive(false);
            UpdateTable();
            GUIManager.Instance.PopUpMgr.onFinalDespawn.AddListener(UpdateTable);
            Table.scrollRect.onValueChanged.AddListener((x) => { RowUpdate(); });
        }
        else
        {
            // Kept in the field so the closed-market branch can reuse the same list as
            // RawKickerList.
            clublessKickers = GetClublessKickers();
            if (clublessKickers.Count == 0)
            {
                SearchNoResultsTxt.gameObject.SetActive(true);
                SearchBeyondTransferPeriodTxt.gameObject.SetActive(true);
                kickerFilters.UpdateFilterDisplay();
            }
            else
            {
                RawKickerList = clublessKickers;
                SortingHelper.ListUpdater += UpdateTable;
                kickerFilters.ApplyFilterAction += UpdateTable;
                kickerFilters.UpdateFilterDisplay();
                SearchBeyondTransferPeriodTxt.gameObject.SetActive(false);
                UpdateTable();
                GUIManager.Instance.PopUpMgr.onFinalDespawn.AddListener(UpdateTable);
                Table.scrollRect.onValueChanged.AddListener((x) => { RowUpdate(); });
            }
        }

        SetUpTransfermarketStatusTexts(_toolTip);
    }

    /// <summary>
    /// Scans every kicker in the game data and keeps those whose CurrentClub is null. It returns a
    /// new list on each call.
    /// </summary>
    private List<Kicker> GetClublessKickers()
    {
        List<Kicker> clublessKickers = new List<Kicker>();
        // Add kickers without a club
        foreach (var kvp in GameManager.Instance.Data.Kickers)
        {
            if (kvp.Value.CurrentClub == null)
            {
                clublessKickers.Add(kvp.Value);
            }
        }

        return clublessKickers;
    }

    /// <summary>
    /// Builds "label: phrase" from localized texts. The open phrase fills XXX with the days left,
    /// YYY with a green "Open" and ZZZ with the RawKickerList count. The closed phrase fills XXX
    /// with a red "Closed". For example, 12 days to the period end with the market available gives
    /// "12" for XXX. A day count of zero or less shows the closed phrase even if the market is
    /// available.
    /// </summary>
    private void SetUpTransfermarketStatusTexts(ToolTip toolTip)
    {
        transferMarketStatusTxt.text = SettingsService.GetLocalizedText(TransfermarketStatusLocaKey, LocalizationManager.Category.Words) + ": ";
        int count = CalDate.GetDayDifference(GameManager.Instance.Calendar.GetCurrentDate(), TransferSys.TransferPeriodEndDay);

        if (count > 0 && TransferPeriodHelper.IsTransferMarketAvailable(GameManager.Instance.Calendar.GetCurrentDate()))
        {
            //Edit Text for Transfer Market UI
            transferMarketStatusTxt.text += transferMarketStatusTxt.text = SettingsService.GetLocalizedText("TransferList_TransferMarketStatus_Open", LocalizationManager.Category.Phrases);
            transferMarketStatusTxt.text = transferMarketStatusTxt.text.Replace("XXX", count.ToString());
            transferMarketStatusTxt.text = transferMarketStatusTxt.text.Replace("YYY", "<color=#" + ColorUtility.ToHtmlStringRGB(GameDesignData.Colors.GuiBase.DarkGreen) + ">" + SettingsService.GetLocalizedText("Open", LocalizationManager.Category.Words) + "</color>");
            transferMarketStatusTxt.text = transferMarketStatusTxt.text.Replace("ZZZ", GUIUtilities.GetFormattedNumber(RawKickerList.Count));
        }
        else
        {
            transferMarketStatusTxt.text = transferMarketStatusTxt.text += SettingsService.GetLocalizedText("TransferList_TransferMarketStatus_Closed", LocalizationManager.Category.Phrases);
            transferMarketStatusTxt.text = transferMarketStatusTxt.text.Replace("XXX", "<color=#" + ColorUtility.ToHtmlStringRGB(GameDesignData.Colors.GuiBase.DarkRed) + ">" + SettingsService.GetLocalizedText("Closed", LocalizationManager.Category.Words) + "</color>");
        }

        // The text object must carry a UIHover component. Its tooltip shows the same
        // search-beyond-period phrase whether the market is open or closed.
        UIHover Hover = transferMarketStatusTxt.gameObject.GetComponent<UIHover>();

        Hover.EnterAction = () =>
        {
            toolTip.ShowToolTip(SettingsService.GetLocalizedText("TransferList_SearchBeyondTransferPeriod", LocalizationManager.Category.Phrases));
        };
        Hover.ExitAction = () =>
        {
            toolTip.HideToolTip();
        };
    }

    protected override void SpawnRow(Kicker kicker, int index)
    {
    }
    /// <summary>
    /// The order matters. The table is hidden and the scroll value saved first.
    /// ManageBackgroundAssets must run before SetUpPooling, because the pool is sized from
    /// SortedKickerList.Count. RowUpdate then fills the visible rows, and the coroutine reveals the
    /// table at the saved position.
    /// </summary>
    protected override void UpdateTable()
    {
        KickerTableCanvasGroup.alpha = 0f;
        ScrollBarHandleImage.enabled = false;
        savedScrollbarPosition = KickerTableScrollbar.value;
        Debug.Log("Updating Table!");
        ManageBackgroundAssets();
        Pool.ResetObjectPool();
        Pool.SetUpPooling(SortedKickerList.Count, KickerTableCell, Table.ScrollTable.GetComponent<RectTransform>(), Table);
        RowUpdate();
        // Shows the empty-list notice when no kicker survives sorting, filtering and validation.
        noAvailableKickers.SetActive(SortedKickerList.Count == 0 ? true : false);

        KickerTableScrollbar.value = savedScrollbarPosition;
        this.StartCoroutine<int>(AdjustScrollBarValue());
    }

    /// <summary>
    /// Hands RawKickerList to the sorting helper and keeps, in sorted order, only kickers that pass
    /// both the filter and the negotiation validator. For example, 5 sorted kickers with 2 failing
    /// the filter leave 3 rows.
    /// </summary>
    protected override void ManageBackgroundAssets()
    {
        SortingHelper.SetRawKickerList(RawKickerList);
        List<Kicker> sortedKickers = SortingHelper.GetSortedKickerList();

        // Cleared in place rather than replaced, so the same list instance stays in use.
        SortedKickerList.Clear();
        for (int i = 0; i < sortedKickers.Count; i++)
        {
            if (kickerFilters.DoesKickerPassFilter(sortedKickers[i]))
            {
                if (KickerNegotiationValidator.ValidateKickerNegotiation(sortedKickers[i]))
                {
                    SortedKickerList.Add(sortedKickers[i]);
                }
            }
        }
    }

 

    protected override void ClearRows()
    {
        Table.ClearTableCells();
        TableCells.Clear();
        Table.ResetScrollTable();
    }

    /// <summary>
    /// CheckPooling runs first so the dictionary it returns matches the current scroll position.
    /// Its keys are row indices.
    /// </summary>
    private void RowUpdate()
    {
        Pool.CheckPooling();
        UpdateKickerRows(this.Pool.GetPoolObjectsForDisplay());
    }

    /// <summary>
    /// Pooled objects are reused for different kickers, so every field is rewritten on each call,
    /// including the background color and the click handler.
    /// </summary>
    private void UpdateKickerRows(Dictionary<int, GameObject> Rows)
    {
        if (Rows.Count > 0)
        {
            foreach (KeyValuePair<int, GameObject> row in Rows)
            {
                TransferListSearch_KickerCell kickerCell = row.Value.GetComponent<TransferListSearch_KickerCell>();
                // The row key indexes SortedKickerList directly, so the pool must have been set up
                // with that list's current count.
                Kicker k = SortedKickerList[row.Key];

                kickerCell.Border.color = GetColorFromKickerPosition(k.Position);
                kickerCell.KickerFace.enabled = false;
                PortraitGenerator.instance.CreatePortrait(k, kickerCell.KickerFace.transform);
                kickerCell.Position.SetText(SettingsService.GetLocalizedText(k.newPosition.GetLocalizationKey(), LocalizationManager.Category.Tokens));
                kickerCell.Position.SetBackGroundColor(GUIUtilities.GetColorPositionClusterSpecific(k.Position));
                kickerCell.Name.SetText(k.GetFullFormattedName(false));
                kickerCell.Sideposition.SetText("-");
                if (GameManager.Instance.NegotiationMgr.CheckIfKickerIsAlreadyScheduled(k.ID))
                {
                    kickerCell.Background.color = scheduledNegotiationColor;
                }
                else
                {
                    kickerCell.Background.color = defaultCellBGColor;
                }
                // Stays "-" when the foot preference is none of Left, Right or Both.
                string footText = "-";
                if (k.Foot == Kicker.FootPreference.Left)
                    footText = SettingsService.GetLocalizedText("FootPreferenceLeft", LocalizationManager.Category.Tokens);
                if (k.Foot == Kicker.FootPreference.Right)
                    footText = SettingsService.GetLocalizedText("FootPreferenceRight", LocalizationManager.Category.Tokens);
                if (k.Foot == Kicker.FootPreference.Both)
                    footText = SettingsService.GetLocalizedText("FootPreferenceBoth", LocalizationManager.Category.Tokens);
                kickerCell.Foot.SetText(footText);
                kickerCell.Age.SetText(k.Age.ToString());
                kickerCell.Flag.SetFlag(k.NativeCountry);

                kickerCell.Strength.SetText(StrengthSystemExtension.GetDisplayValue(k, CoreSystem.StrengthTypes.DefaultStrength));

                // Clubless kickers show "-" for club and contract with the crest hidden. Otherwise
                // the contract column shows the end year of the current contract.
                if (k.CurrentClub == null)
                {
                    kickerCell.Club.SetText(" - ");
                    kickerCell.ClubCrest.gameObject.SetActive(false);
                    kickerCell.ContractUntil.SetText(" - ");
                }
                else
                {
                    kickerCell.Club.SetText(k.CurrentClub.Name);
                    kickerCell.ClubCrest.gameObject.SetActive(true);
                    kickerCell.ClubCrest.sprite = k.CurrentClub.TeamLogo;
                    kickerCell.ContractUntil.SetText(k.GetCurrentContract().GetEndDate().GetYear());
                }

                kickerCell.TransferType.SetText(SettingsService.GetLocalizedText(k.Transfer.GetLocalizationKey(), LocalizationManager.Category.Words));
                kickerCell.Marketworth.SetText(GUIUtilities.ConvertDecimalToString(k.MarketWorth, 0));

                // Cleared first because the button belongs to a pooled row; otherwise each refresh
                // would add another handler. The lambda captures this row's key, an index into
                // SortedKickerList.
                kickerCell.BtnCellKicker.onClick.RemoveAllListeners();
                kickerCell.BtnCellKicker.onClick.AddListener(() =>
                {
                    SelectedKickerIndex = row.Key;
                    GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(SortedKickerList,SelectedKickerIndex);
                });
            }
        }
    }

    /// <summary>
    /// Border color per position. Any position outside the four cases returns black.
    /// </summary>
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

    /// <summary>
    /// Detaches UpdateTable from the popup manager's event so a destroyed view is not called when a
    /// popup closes.
    /// </summary>
    private void OnDestroy()
    {
        GUIManager.Instance.PopUpMgr.onFinalDespawn.RemoveListener(UpdateTable);
    }
}
