/*
 * Shows one scouting-report inbox entry as a popup. ConvertInboxData must run first, since
 * SetUpGUI and UpdateGUI both read the container it stores. SetUpGUI fills the title and message
 * from the first entry's scout and the entry count, and wires the close and okay buttons.
 * UpdateGUI rebuilds the table with one pooled row per scouted kicker. The okay button closes the
 * popup and opens the transfer menu on its scouting screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using StateMachines;
using CoreSystem;
using StateMachines.GameMenuStates;
using static LocalizationManager;
using StateMachines.GameMenuStates.TransferStates;
using Inbox;

public class InboxScoutingView : InboxEntryView
{
    /// <summary>
    /// Set by ConvertInboxData. The `as` cast leaves it null when the container is of any other
    /// type.
    /// </summary>
    ScoutingContainer viewData;

    #region Inspector
    [SerializeField]
    private GameObject Row;
    [SerializeField]
    private DataTable TableHelper;
    [SerializeField]
    private TextMeshProUGUI Title;
    [SerializeField]
    private TextMeshProUGUI Description;
    [SerializeField]
    private Button closeButton;
    [SerializeField]
    private Button okayButton;
    [SerializeField]
    private GameObject deleteButton;
    [SerializeField]
    private LocalizedText okayButtonText;

    #endregion

    /// <summary>
    /// Tracks every row spawned by SpawnRow so that ClearData can hand each one back to the pool.
    /// </summary>
    List<GameObject> rows = new List<GameObject>();
    /// <summary>
    /// Kickers in the order their rows were spawned. Each row's spec-sheet button gets this list
    /// together with its own index.
    /// </summary>
    List<Kicker> scoutedKickers = new List<Kicker>();
    Kicker kicker;
    Scout reusableScout;
    
    public PopUpManager Manager
    {
        get;
        set;
    }

    public override void ClearData()
    {
        // Unparents every child of the scroll table at once, including anything not tracked in
        // rows, before the tracked rows are released.
        TableHelper.ScrollTable.transform.DetachChildren();
        for (int i = rows.Count-1; i >= 0 ; i--)
        {
            Pool.Destroy(rows[i]);
        }
        rows.Clear();
    }

    public override void ConvertInboxData(InboxDataContainer data)
    {
        viewData = data as ScoutingContainer;
    }

    public override void SetUpGUI()
    {
        Manager = GUIManager.Instance.PopUpMgr;
        // The whole report is credited to the scout of entry 0, so the container needs at least
        // one entry.
        reusableScout = GameManager.Instance.StaffMgr.GetScout(viewData.GetEntry(0).ScoutID);

        // XXX becomes the scout's full name and YYY the entry count; with three entries, YYY
        // becomes "3".
        Title.text = SettingsService.GetLocalizedText("ScoutingReport_PopUpTitle", LocalizationManager.Category.Phrases)
            .Replace("XXX", reusableScout.FirstName + " " + reusableScout.LastName)
            .Replace("YYY", viewData.GetEntryCount().ToString());

        Description.text = SettingsService.GetLocalizedText("ScoutingReport_ScoutMessage", LocalizationManager.Category.Phrases)
            .Replace("XXX", reusableScout.FirstName + " " + reusableScout.LastName)
            .Replace("YYY", viewData.GetEntryCount().ToString());

        closeButton.onClick.AddListener(() => Manager.DespawnPopUp(PopUpManager.DisplayOption.None));

        // Sets the localization key for the okay button label rather than the text itself.
        okayButtonText.key = "Reports";        
        okayButton.onClick.AddListener(() =>
        {
            Manager.DespawnPopUp(PopUpManager.DisplayOption.None);
            // The popup is despawned before the menu state changes.
            SwitchToScoutingResultView();
        });

        deleteButton.SetActive(false);
    }

    public override void UpdateGUI()
    {
        ClearData();
        for (int i = 0; i < viewData.GetEntryCount(); i++)
        {
            SpawnRow(viewData.GetEntry(i), i);
        }

        TableHelper.ScaleScrollTable();
    }

    private void SwitchToScoutingResultView()
    {
        // Clears the scouting substate and makes ShowScouting the state the transfer processor
        // resumes. Both happen before the switch to ShowTransfer, so the transfer menu opens on
        // the scouting screen.
        ShowTransfer.Instance.ScoutingSubMenuState = ShowTransfer.SubstateMenu.None;
        SMUtils.Select<TransferGUIProcessor>().OverrideLastState(StateMachines.GameMenuStates.TransferStates.ShowScouting.Instance);

        StateControl.Switch(SMUtils.Select<GameGUIProcessor>(), ShowTransfer.Instance, true, true);
    }

    void SpawnRow(ScoutingData rowData, int index)
    {
        // Instantiates the Row prefab under the scroll table and takes its cell component.
        var view = GUIUtilities.SpawnGUI(Row, true, TableHelper.ScrollTable.transform).GetComponent<ScoutingReportPlayerCell>();

        // Looks up the kicker by the row's KickerID. The cached field is overwritten on every row.
        kicker = GameManager.Instance.Data.Kickers[rowData.KickerID];
        scoutedKickers.Add(kicker);
        // The border color comes from the Position enum, while the position text below uses
        // newPosition.
        view.Border.color = GetColorFromKickerPosition(kicker.Position);
        view.Age.SetText(kicker.Age);
        view.Flag.SetFlag(kicker.NativeCountry);
        view.Name.SetText(kicker.GetFullFormattedName());
        view.Strength.SetText(kicker.GetDisplayValue(StrengthTypes.DefaultStrength));
        view.Talent.SetTalent(kicker.Talent, kicker.IsLegendary);
        view.Position.SetText(SettingsService.GetLocalizedText(Kicker.NewPositionToNewPositionLocaKey(kicker.newPosition),
            LocalizationManager.Category.Tokens));
        view.SidePosition.SetText(GetSidePosDisplayString(kicker));
        // The index must match the kicker's place in scoutedKickers so the spec sheet opens on the
        // right kicker.
        GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(scoutedKickers, index, view.GetComponent<Button>());

        rows.Add(view.gameObject);
    }

    /// <summary>
    /// Returns "-" when no side positions are learned. Otherwise it localizes both side positions
    /// and drops any that are None. For example, Item1 = None with a set Item2 gives " | X", where
    /// X is Item2's localized name. If both are None, the result is an empty string.
    /// </summary>
    private string GetSidePosDisplayString(Kicker k)
    {
        string s = "-";

        if (k.LearnedSidePositions != null && k.LearnedSidePositions.Count > 0)
        {
            var sidePositions = k.GetSidePositions();
            s = (sidePositions.Item1 == Kicker.NewPositions.None ? "" : SettingsService.GetLocalizedText(Kicker.NewPositionToNewPositionLocaKey(sidePositions.Item1), LocalizationManager.Category.Tokens))
                + (sidePositions.Item2 == Kicker.NewPositions.None ? "" : " | " + SettingsService.GetLocalizedText(Kicker.NewPositionToNewPositionLocaKey(sidePositions.Item2), LocalizationManager.Category.Tokens));
        }

        return s;
    }

    /// <summary>
    /// Maps the four main positions to the design colors. Any other value gives black.
    /// </summary>
    Color GetColorFromKickerPosition(Kicker.Positions pos)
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
}
