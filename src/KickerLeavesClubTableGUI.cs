/*
 * Builds a table for the user's club that shows the kicker whose contract ends on the current
 * calendar date. The row holds the kicker's portrait, stats and contract data, plus a button that
 * opens the contract spec sheet. InitializeGUI loads the kickers from all squads, hands them to
 * the sorting helper, subscribes Sort to its updates and then spawns the row. Sort later reorders
 * the existing row objects to follow the helper's sorted list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class KickerLeavesClubTableGUI : MonoBehaviour
{
    [SerializeField]
    private DataTable _dataTable;

    [SerializeField]
    private Transform _tableAnchor;

    [SerializeField]
    private GameObject _rowPrefab;

    [SerializeField]
    private TableSortingHelperKickers _sortingHelper;

    private Club _userClub;

    private List<Kicker> _sortedKickers;

    /// <summary>
    /// Maps each spawned kicker to its row object; Sort uses it to find rows and skips kickers that
    /// have none.
    /// </summary>
    private Dictionary<Kicker, GameObject> _kickerToRow = new Dictionary<Kicker, GameObject>();

    public void InitializeGUI()
    {
        _userClub = GameManager.Instance.GetClubOfCurrentUser();
        _sortedKickers = _userClub.GetKickersFromAllSquads();

        InitKickers(_sortedKickers);

        SpawnCells();
    }

    private void SpawnCells()
    {
        // Contract end dates are compared with this date, so only a contract ending today
        // qualifies.
        CalDate date = GameManager.Instance.Calendar.GetCurrentDate();

        foreach (var kicker in _sortedKickers)
        {
            KickerContract contract = kicker.GetCurrentContract();

            if (kicker.HasContract && contract.GetEndDate() == date)
            {
                GameObject rowObject = Instantiate<GameObject>(_rowPrefab, _tableAnchor);
                // Registering the row here lets Sort move it later.
                _kickerToRow[kicker] = rowObject;

                KickerLeavesClubTableRowLib table = rowObject.GetComponent<KickerLeavesClubTableRowLib>();

                //SetUp
                #region Kicker Data

                //Set Border Color
                table.Border.color = GUIUtilities.GetColorPositionClusterSpecific(kicker.Position);

                //Main Position
                table.MainPosition.SetText(SettingsService.GetLocalizedToken(kicker.Position.GetLocalizationKey()));

                //Set Kicker Face using PortraitElement
                PortraitGenerator.instance.CreatePortrait(kicker, table.Face.transform, PortraitGenerator.PortraitSize.Small, false);

                //Set Name
                table.Name.SetText(kicker.GetFullFormattedName(false));

                //Set Age
                table.Age.SetText(kicker.Age);

                //Set National
                table.National.SetFlag(kicker.NativeCountry);

                //Set Overall Strength
                table.Strength.SetText(kicker.Strength);
                #endregion

                #region Contract Data
                //Contract Status Reason
                table.Reason.SetText(SettingsService.GetLocalizedWord(contract.ExpiringType.GetLocalizationKey()));

                //Player Perspective Salary 
                table.Salary.SetText(contract.Salary);

                //Player Perspective market worth
                table.Marketworth.SetText(contract.CurrentMarketWorth);

                #endregion

                //Adding PopUp functionality
                GUIManager.Instance.PopUpMgr.SetupContractKickerSpecSheetButton(_sortedKickers, _sortedKickers.IndexOf(kicker), table.RowButton);

                // theres actually just one, so one is enough
                break;
            }
        }

        // Runs after spawning, so the scroll table is sized to the rows actually added, including
        // the case where none matched.
        _dataTable.ScaleScrollTable();
    }

    public void InitKickers(List<Kicker> kickersList)
    {
        _sortingHelper.SetRawKickerList(kickersList);
        // Sort runs whenever the helper raises ListUpdater with a new ordering.
        _sortingHelper.ListUpdater += Sort;
    }

    private void Sort()
    {
        // get the new list from DataTable
        List<Kicker> sortedList = _sortingHelper.GetSortedKickerList();
        _sortedKickers = sortedList;

        //Sort the gameobjects according to the List
        for (int i = 0, row = 0; i < sortedList.Count; i++)
        {
            // row advances only for kickers that have a row, so sibling indices stay contiguous.
            // For a sorted list [A, B, C] with rows only for A and C, A gets index 0 and C gets
            // index 1.
            if (_kickerToRow.TryGetValue(sortedList[i], out GameObject rowObject))
                rowObject.transform.SetSiblingIndex(row++);
        }
    }
}
