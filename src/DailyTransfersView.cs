/*
 * Shows a day's kicker transfers as a pooled, scrollable table with position, strength, talent and
 * age filters and a favorites toggle. There are two entry paths. InitializeGUI reads the transfer
 * system's current-day list and draws it at once. The inbox path (ConvertInboxData, SetUpGUI, then
 * UpdateGUI) rebuilds the list from stored entries and also keeps the contract each entry names.
 * Both paths give the list to the sorting helper; UpdateDisplayedList then sorts, filters and
 * sizes the object pool, and RowUpdate fills the pooled rows the pool reports for display as the
 * table scrolls.
 */
using static Kicker;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ListOrderers;

public class DailyTransfersView : InboxEntryView, IPopUp, IPopupCloseByEscape
{
    public GameObject referenceObject;
    public Button CloseBtn;
    public TextMeshProUGUI TransferCount;

    public DorlaRen.Utility.ObjectPool Pool;
    public DataTable Table;
    [SerializeField] TableSortingHelperKickers SortingHelper;
    /// <summary>
    /// Holds the sorted transfer list after each UpdateDisplayedList; FilteredKickerList is the
    /// filtered subset that the pool indexes point into.
    /// </summary>
    private List<Kicker> TransfersListRef = new List<Kicker>();
    private List<Kicker> FilteredKickerList = new List<Kicker>();

    [Header("Filters")]
    [SerializeField] Button FavoritesOnlyBtn;

    ButtonScript_Redesign btnScript;
    [SerializeField] CM_DropDown KickerPositions;
    [SerializeField] CM_DropDown KickerStrength;
    [SerializeField] CM_DropDown KickerTalent;
    [SerializeField] CM_DropDown KickerAge;
    private KickerDropdownFilter FilterHelper;
    private int DisplayedCount;

    /// <summary>
    /// Contract shown for each transferred kicker, keyed by kicker ID; only SetUpGUI fills it, from
    /// inbox entries.
    /// </summary>
    private Dictionary<int, KickerContract> oldKickerContracts = new Dictionary<int, KickerContract>();

    public PopUpManager Manager
    {
        get;
        set;
    }

    public void InitializeGUI()
    {
        Debug.Log("INITIALIZEGUI");
        // Popup path: the transfer system's list for the current day. oldKickerContracts stays
        // empty here, so each row shows the kicker's current contract.
        TransfersListRef = GameManager.Instance.TransferSys.CurrentDayTransferredKickers;

        Debug.Log("Transferred Kickers: " + TransfersListRef.Count);

        TransferCount.text = GUIUtilities.ConvertIntToStringWithoutComma(TransfersListRef.Count);
        FilterHelper = new KickerDropdownFilter();
        btnScript = FavoritesOnlyBtn.GetComponentInParent<ButtonScript_Redesign>();


        SetupFilters();

        SortingHelper.SetRawKickerList(TransfersListRef);
        SortingHelper.ListUpdater += UpdateDisplayedList;
        UpdateDisplayedList();
    }

    private void UpdateDisplayedList()
    {
        Pool.ResetObjectPool();
        Debug.Log("TransfersListRef Count Pre Clear: " + TransfersListRef.Count);
        FilteredKickerList.Clear();
        TransfersListRef = SortingHelper.GetSortedKickerList();
        Debug.Log("TransfersListRef Count: " + TransfersListRef.Count);

        if (FilterHelper != null)
        {
            FilteredKickerList = FilterHelper.ApplyFilters(TransfersListRef);
        }
        else
        {
            FilteredKickerList = TransfersListRef;
        }

        FilteredKickerList = FilterHelper.ApplyFilters(TransfersListRef);
        Debug.Log("FilteredKickerList Count: " + FilteredKickerList.Count);

        // The pool is sized to the filtered count; RowUpdate then binds only the rows it hands
        // out.
        Pool.SetUpPooling(FilteredKickerList.Count, referenceObject, Table.ScrollTable.GetComponent<RectTransform>(), Table, false);

        // Listeners are cleared before being added, so repeated calls leave exactly one scroll
        // handler and one close handler.
        Table.scrollRect.onValueChanged.RemoveAllListeners();
        Table.scrollRect.onValueChanged.AddListener((x) => RowUpdate());
        RowUpdate();

        CloseBtn.onClick.RemoveAllListeners();
        CloseBtn.onClick.AddListener(() =>
        {
            GUIManager.Instance.PopUpMgr.DespawnPopUp();
        });
    }

    /// <summary>
    /// Runs on every scroll change: the pool check comes first, then the rows it reports for
    /// display are refilled.
    /// </summary>
    private void RowUpdate()
    {
        Pool.CheckPooling();
        UpdateRows(Pool.GetPoolObjectsForDisplay());
    }

    /// <summary>
    /// Rows maps an index in FilteredKickerList to the pooled row object that currently displays
    /// it.
    /// </summary>
    private void UpdateRows(Dictionary<int, GameObject> Rows)
    {
        if (Rows.Count > 0)
        {
            foreach (var item in Rows)
            {
                Kicker kicker = FilteredKickerList[item.Key];
                DailyTransferCell cell = item.Value.GetComponent<DailyTransferCell>();

                cell.Border.color = GetColorFromKickerPosition(kicker.Position);

                Color[] colors = GetColorGradientFromKickerPosition(kicker.Position);

                // The face image is switched off before a portrait is created under its transform.
                cell.KickerFace.enabled = false;
                PortraitGenerator.instance.CreatePortrait(kicker, cell.KickerFace.transform, PortraitGenerator.PortraitSize.Small, false);
                cell.squadNumTopLight.color = colors[0];
                cell.suqdNumBG.color = colors[1];
                cell.squadNumText.text = kicker.SquadNumber.ToString();

                cell.KickerName.SetText(kicker.GetFullFormattedName());
                cell.KickerPositionMarked.SetText(SettingsService.GetLocalizedText(kicker.newPosition.GetLocalizationKey(), LocalizationManager.Category.Tokens));
                cell.KickerStrength.SetText(kicker.GetDisplayValue());
                cell.KickerAge.SetText(kicker.Age.ToString());
                // Looks for a stored old contract whose kicker is this one. When none matches,
                // FirstOrDefault returns a default pair whose Value is null, so ?? falls back to
                // the current contract.
                KickerContract shownContract = oldKickerContracts.FirstOrDefault(x => GameManager.Instance.Data.Kickers[x.Key] == kicker).Value ?? kicker.GetCurrentContract();
                cell.TransferSum.SetText(GetPaidPriceForKickerTransfer(shownContract));
                cell.TransferType.SetText(SettingsService.GetLocalizedText(shownContract.Option.GetLocalizationKey(), LocalizationManager.Category.Words));
                // With no previous club the cell shows the literal text "Scouted"; with no current
                // club it shows a dash.
                cell.OldClub.SetText(kicker.PreviousClub != null ? kicker.PreviousClub.Name : "Scouted");

                cell.NewClub.SetText(kicker.CurrentClub != null ? kicker.CurrentClub.Name : " - ");

                // Pooled cells are reused for other kickers while scrolling, so the club buttons
                // are cleared before binding. A missing club leaves its button with no listener.
                cell.OldClub.transform.parent.parent.GetComponent<Button>().onClick.RemoveAllListeners();
                if (kicker.PreviousClub != null)
                {
                    GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(FilteredKickerList[item.Key].PreviousClub, cell.OldClub.transform.parent.parent.GetComponent<Button>());
                }

                cell.NewClub.transform.parent.parent.GetComponent<Button>().onClick.RemoveAllListeners();
                if (kicker.CurrentClub != null)
                {
                    GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(FilteredKickerList[item.Key].CurrentClub, cell.NewClub.transform.parent.parent.GetComponent<Button>());
                }

                GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(FilteredKickerList, item.Key, cell.CellBtn);
                
            }
        }
    }

    /// <summary>
    /// Purchases and any unlisted option show TransferSum, while None and Loan show LeaseSum; the
    /// amount is formatted with no decimals.
    /// </summary>
    private string GetPaidPriceForKickerTransfer(KickerContract contract)
    {
        switch (contract.Option)
        {
            case Kicker.TransferOption.Purchase:
                return GUIUtilities.ConvertDecimalToString(contract.TransferSum, 0);

            case Kicker.TransferOption.None:
            case Kicker.TransferOption.Loan:
                return GUIUtilities.ConvertDecimalToString(contract.LeaseSum, 0);

            default:
                return GUIUtilities.ConvertDecimalToString(contract.TransferSum, 0);
        }
    }

    private void SetupFilters()
    {
        FilterHelper.SetUpDropdown(KickerAge, FilterHelper.AgeFilter);
        FilterHelper.SetUpDropdown(KickerTalent, FilterHelper.TalentFilter);
        FilterHelper.SetUpDropdown(KickerStrength, FilterHelper.StrengthFilter);
        FilterHelper.SetUpPositionDropdown(KickerPositions, FilterHelper.PositionFilter);

        KickerAge.onValueChanged.AddListener(x =>
        {
            FilterHelper.AgeIndex = x;
            UpdateDisplayedList();
        });

        KickerTalent.onValueChanged.AddListener(x =>
        {
            FilterHelper.TalentIndex = x;
            UpdateDisplayedList();
        });

        KickerStrength.onValueChanged.AddListener(x =>
        {
            FilterHelper.StrengthIndex = x;
            UpdateDisplayedList();
        });

        KickerPositions.onValueChanged.AddListener(x =>
        {
            FilterHelper.PositionCluster = FilterHelper.PositionFilter.FilterData[x].Position;
            // Index 0 of the position dropdown shows every position.
            FilterHelper.showAllPosition = (x != 0) ? false : true;
            UpdateDisplayedList();
        });

        // Flips the favorites filter and marks the button active while the filter is on; asking
        // for null clears the active button.
        FavoritesOnlyBtn.onClick.AddListener(() =>
        {
            FilterHelper.showOnlyFavorites = !FilterHelper.showOnlyFavorites;
            if (btnScript != null)
            {
                if (FilterHelper.showOnlyFavorites)
                {
                    btnScript.AskForActiveButton(FavoritesOnlyBtn);
                }
                else
                {
                    btnScript.AskForActiveButton(null);
                }
            }
            else
            {
                Debug.LogWarning("Yo, BtnScript is null, GetComponentInParent found nothing");
            }
            UpdateDisplayedList();
        });
    }
    private Color GetColorFromKickerPosition(Kicker.Positions pos)
    {
        switch (pos)
        {
            case Kicker.Positions.Goalkeeper: return GameDesignData.Colors.GuiBase.Goalkeeper;
            case Kicker.Positions.Defense: return GameDesignData.Colors.GuiBase.Defense;
            case Kicker.Positions.Midfield: return GameDesignData.Colors.GuiBase.Midfield;
            case Kicker.Positions.Forward: return GameDesignData.Colors.GuiBase.Forward;
        }
        return Color.black;
    }

    [System.Serializable]
    public struct PositionColors
    {
        public string Description;
        public Color LightColor;
        public Color DarkColor;
    }

    public PositionColors[] KickerPositionColors;

    /// <summary>
    /// Returns [light, dark] for the squad number top light and background. Entries 0 to 3 of
    /// KickerPositionColors belong to goalkeeper, defense, midfield and forward, so the array needs
    /// at least four entries; any other position gets black twice.
    /// </summary>
    protected Color[] GetColorGradientFromKickerPosition(Kicker.Positions pos)
    {

        switch (pos)
        {
            case Kicker.Positions.Goalkeeper:
                return new Color [2] { KickerPositionColors[0].LightColor, KickerPositionColors[0].DarkColor };        

            case Kicker.Positions.Defense:
                return new Color[2] { KickerPositionColors[1].LightColor, KickerPositionColors[1].DarkColor };

            case Kicker.Positions.Midfield:
                return new Color[2] { KickerPositionColors[2].LightColor, KickerPositionColors[2].DarkColor };

            case Kicker.Positions.Forward:
                return new Color[2] { KickerPositionColors[3].LightColor, KickerPositionColors[3].DarkColor };
        }

        return new Color[2] { Color.black, Color.black  };
    }

    private Inbox.DailyTransfersContainer inboxData;

    /// <summary>
    /// SetUpGUI reads inboxData, so this must run first; data of another container type leaves
    /// inboxData null.
    /// </summary>
    public override void ConvertInboxData(Inbox.InboxDataContainer data)
    {
        inboxData = data as Inbox.DailyTransfersContainer;
    }

    /// <summary>
    /// Builds the list from the stored inbox entries, pairing each kicker with the contract its
    /// entry names. It draws no rows; that waits for UpdateGUI.
    /// </summary>
    public override void SetUpGUI()
    {
        FilterHelper = new KickerDropdownFilter();
        TransfersListRef = new List<Kicker>();

        for (int i = 0; i < inboxData.GetEntryCount(); i++)
        {
            TransfersListRef.Add(GameManager.Instance.Data.Kickers[inboxData.GetEntry(i).KickerID]);
            // Each entry's kicker ID must be unique, since Dictionary.Add throws on a duplicate
            // key.
            oldKickerContracts.Add(inboxData.GetEntry(i).KickerID, GameManager.Instance.Data.Kickers[inboxData.GetEntry(i).KickerID].GetContractByID(inboxData.GetEntry(i).ContractID));
        }

        SetupFilters();

        SortingHelper.SetRawKickerList(TransfersListRef);
        SortingHelper.ListUpdater += UpdateDisplayedList;

        TransferCount.text = TransfersListRef.Count.ToString();

    }

    private void HideAssets()
    {
        CloseBtn.gameObject.SetActive(false);        
    }

    public override void UpdateGUI()
    {
        UpdateDisplayedList();
    }

    public override void ClearData()
    {
        
    }

    /// <summary>
    /// Orders the kicker's contracts by end date and returns the one just before oldContract,
    /// matched by reference. For contracts ending A &lt; B &lt; C, passing C returns B; passing A,
    /// or a contract not in the list, returns null.
    /// </summary>
    private KickerContract GetPreviousContractFromOldContract(KickerContract oldContract, Kicker kicker)
    {
        List<KickerContract> contracts = kicker.GetAllContracts();

        contracts = contracts.OrderBy(x => x.GetEndDate()).ToList();

        for (int i = 0; i < contracts.Count; i++)
        {
            if (contracts[i] == oldContract)
            {
                if (i - 1 >= 0)
                {
                    return contracts[i - 1];
                }
            }
        }

        return null;
    }
}
