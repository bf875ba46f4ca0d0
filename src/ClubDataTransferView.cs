/*
 * Builds one tab of a club's transfer table, either incoming or outgoing depending on fromOther.
 * InitializeView turns each kicker's contract history into TransferData records, pairing each
 * contract with the one before it. SetCellData clears the rows, keeps only the records for the
 * selected season and this tab's direction, and spawns a row for each. It then reports the summed
 * fees to the ClubDataTransferParent on its transform parent: positive for incoming, negated for
 * outgoing. UpdateSeason stores the season offset and rebuilds the rows.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ClubDataTransferTab : MonoBehaviour
{
    [Header("Table Content")]
    [SerializeField] private DataTable Table;
    [SerializeField] private Transform ScrollContent;
    [SerializeField] private GameObject Row;

    /// <summary>
    /// Receives every row cell spawned by SetCellData.
    /// </summary>
    List<KickerDataTransferDataCell> _cells;

    Club _club;
    /// <summary>
    /// true reads club.Kickers and lists arrivals from other clubs. false reads club.FormerKickers
    /// and lists departures to other clubs.
    /// </summary>
    [SerializeField] private bool fromOther = true;

    /// <summary>
    /// Holds every contract-to-contract step found by InitializeView. SetCellData filters it by
    /// season and direction.
    /// </summary>
    List<TransferData> allTransfers = new List<TransferData>();

    [Space]
    [SerializeField] private GameObject noHistoryObject;
    /// <summary>
    /// Season offset from the current year. It stays 0, meaning the current season, until
    /// UpdateSeason sets it.
    /// </summary>
    private int currentYear;

    [SerializeField] private TextMeshProUGUI overallTransferSum;
    [SerializeField] private TextMeshProUGUI numberOfTransfers;

    public void InitializeView(Club club)
    {
        _cells = new List<KickerDataTransferDataCell>();
        _club = club;

        // check holds the previous contract in the order GetAllContracts returns. Contracts A, B,
        // C yield the steps A→B and B→C. A single contract yields none.
        KickerContract check;
        if (fromOther)
        {
            foreach (var kicker in club.Kickers)
            {
                // Reset for each kicker so a pair never joins contracts of two different kickers.
                check = null;

                foreach (var contract in kicker.GetAllContracts())
                {
                    if (check == null)
                    {
                        check = contract;
                    }
                    else
                    {
                        // A local that is assigned field by field like this has to be a struct.
                        // All five fields are set before it is added to the list.
                        TransferData data;
                        data.kicker = kicker;
                        data.fromClub = check.CurrentClub;
                        data.toClub = contract.CurrentClub;
                        data.prevContract = check;
                        data.currContract = contract;

                        allTransfers.Add(data);

                        check = contract;
                    }
                }
            }
        }
        else
        {
            // Same pairing as above, run over the club's former kickers for the outgoing tab.
            foreach (var kicker in club.FormerKickers)
            {
                check = null;

                foreach (var contract in kicker.GetAllContracts())
                {
                    if (check == null)
                    {
                        check = contract;
                    }
                    else
                    {
                        TransferData data;
                        data.kicker = kicker;
                        data.fromClub = check.CurrentClub;
                        data.toClub = contract.CurrentClub;
                        data.prevContract = check;
                        data.currContract = contract;

                        allTransfers.Add(data);

                        check = contract;
                    }
                }
            }
        }

        // The first build uses the current season, because currentYear is still 0 unless
        // UpdateSeason ran before.
        SetCellData();
    }

    public void UpdateSeason(int year)
    {
        currentYear = year;
        SetCellData();
    }

    /// <summary>
    /// Rebuilds the visible rows and the totals for the current season offset and this tab's
    /// direction. It also pushes the signed fee total to the parent's balance.
    /// </summary>
    private void SetCellData()
    {
        // Clean list
        foreach (Transform child in ScrollContent.transform)
        {
            Pool.Destroy(child.gameObject);
        }
        // Detaching takes the old rows off ScrollContent immediately, so only the rows spawned
        // below remain under it.
        ScrollContent.transform.DetachChildren();

        // Reset Scrollbar
        Table.ScaleScrollTable(null);

        if (allTransfers.Count > 0)
        {
            noHistoryObject.SetActive(false);

            decimal transferSum = 0;
            int counter = 0;

            // Reverses allTransfers in place, so the stored list itself is reordered on each call.
            allTransfers.Reverse();

            // AllTransfers is a full list of transfers in all amounts of data
            // Fill Rows with all check kickers
            for (int i = 0; i < allTransfers.Count; i++)
            {
                var transfer = allTransfers[i];

                // With current year Y and offset 2, only steps whose new contract starts in Y-2
                // are kept. That matches the dropdown label "Y-2/Y-1".
                if (transfer.currContract.StartDate.GetYear() != GameManager.Instance.Calendar.GetCurrentYear() - currentYear) // Not the selected season.
                {
                    continue;
                }

                // Incoming tab: lists transfers into this club from another club, shown with
                // the previous contract's worth and fee.
                if (fromOther && transfer.toClub == _club && transfer.fromClub != _club)
                {
                    // This tab is FROM
                    KickerDataTransferDataCell cell = GUIUtilities.SpawnGUI(Row, true, ScrollContent).GetComponent<KickerDataTransferDataCell>();

                    // The cell's field names do not match what they show: TxtSeason gets the
                    // kicker's name, TxtFromClub the position, and TxtToClub the club he came
                    // from.
                    cell.TxtSeason.text = transfer.kicker.GetFullFormattedName();
                    cell.TxtFromClub.text = transfer.kicker.Position.ToString();
                    cell.TxtToClub.text = transfer.fromClub.Name;
                    cell.TxtMarketWorth.text = GUIUtilities.ConvertDecimalToStringNoCents(transfer.prevContract.CurrentMarketWorth);
                    cell.TxtTransferCost.text = GUIUtilities.ConvertDecimalToStringNoCents(transfer.prevContract.TransferSum);

                    // The crest image is hidden and its transform is used as the parent for the
                    // kicker's portrait.
                    cell.FromClubCrest.enabled = false;
                    PortraitGenerator.instance.CreatePortrait(transfer.kicker, cell.FromClubCrest.transform, PortraitGenerator.PortraitSize.Small);
                    cell.FromClubFlag.sprite = GameDesignData.Flags.GetFlag(transfer.kicker.NativeCountry.ID);
                    cell.ToClubCrest.sprite = transfer.prevContract.CurrentClub.TeamLogo;
                    cell.ToClubFlag.sprite = GameDesignData.Flags.GetFlag(transfer.prevContract.CurrentClub.NationID);

                    _cells.Add(cell);
                    // Incoming fees are taken from the contract with the selling club.
                    transferSum += allTransfers[i].prevContract.TransferSum;
                    counter++;
                }
                else if (!fromOther && transfer.fromClub == _club && transfer.toClub != _club)
                {
                    // This tab is TO
                    KickerDataTransferDataCell cell = GUIUtilities.SpawnGUI(Row, true, ScrollContent).GetComponent<KickerDataTransferDataCell>();

                    // For departures, the destination club and the new contract's worth and fee
                    // are shown instead.
                    cell.TxtSeason.text = transfer.kicker.GetFullFormattedName();
                    cell.TxtFromClub.text = transfer.kicker.Position.ToString();
                    cell.TxtToClub.text = transfer.toClub.Name;
                    cell.TxtMarketWorth.text = GUIUtilities.ConvertDecimalToStringNoCents(transfer.currContract.CurrentMarketWorth);
                    cell.TxtTransferCost.text = GUIUtilities.ConvertDecimalToStringNoCents(transfer.currContract.TransferSum);

                    cell.FromClubCrest.enabled = false;
                    PortraitGenerator.instance.CreatePortrait(transfer.kicker, cell.FromClubCrest.transform, PortraitGenerator.PortraitSize.Small);
                    cell.FromClubFlag.sprite = GameDesignData.Flags.GetFlag(transfer.kicker.NativeCountry.ID);
                    cell.ToClubCrest.sprite = transfer.currContract.CurrentClub.TeamLogo;
                    cell.ToClubFlag.sprite = GameDesignData.Flags.GetFlag(transfer.currContract.CurrentClub.NationID);

                    _cells.Add(cell);
                    transferSum += allTransfers[i].currContract.TransferSum;
                    counter++;
                }
                else
                {
                    // Skips steps in the other direction and steps where both contracts belong to
                    // the same club.
                    continue;
                }
            }

            // Incoming totals are added to the parent balance and outgoing totals are subtracted.
            // For example, 3 million in and 2 million out leave the parent's balance at 1 million.
            // This needs a ClubDataTransferParent on the direct parent object.
            this.transform.parent.gameObject.GetComponent<ClubDataTransferParent>().UpdateOverallBalance(transferSum * (fromOther ? 1 : -1));

            overallTransferSum.text = GUIUtilities.ConvertDecimalToStringNoCents(transferSum);
            numberOfTransfers.text = counter.ToString();

            // counter is 0 when records exist but none fall in the selected season and direction.
            if (counter <= 0)
            {
                // In case the received transfer history has no transfers for the selected season, show no transfers.
                noHistoryObject.SetActive(true);
            }
        }
        else
        {
            // With no records at all, the labels show zero and the parent balance is not updated.
            overallTransferSum.text = GUIUtilities.ConvertDecimalToStringNoCents(0);
            numberOfTransfers.text = 0.ToString();
            noHistoryObject.SetActive(true);
        }
    }
}
