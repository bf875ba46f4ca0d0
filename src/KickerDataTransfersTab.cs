/*
 * Lists a kicker's transfers as table rows. InitializeView takes the kicker's contracts and calls
 * SetCellData, which clears the previous rows. It then spawns one row for each consecutive pair of
 * contracts, newest first, and totals their transfer fees. With one contract or none, no rows are
 * added, the no-history object is shown and the total reads zero.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class KickerDataTransfersTab : MonoBehaviour
{
    [Header("Table Content")]
    [SerializeField]
    private DataTable Table;
    [SerializeField]
    private Transform ScrollContent;
    [SerializeField]
    private GameObject Row;
    /// <summary>
    /// Collects the rows spawned by the latest SetCellData call; InitializeView starts it afresh.
    /// </summary>
    private List<KickerDataTransferDataCell> _cells;
    private Kicker _kicker;

    [HideInInspector]
    public KickerDataTransfersTab_DetailRow[] DetailRows;
    
    [Space]
    [SerializeField]
    private GameObject noHistoryObject;
    [SerializeField]
    private TextMeshProUGUI overallTransferSum;

    List<KickerContract> allContracts;
    public void InitializeView(Kicker kicker)
    {
        _cells = new List<KickerDataTransferDataCell>();
        _kicker = kicker;
        allContracts = _kicker.GetAllContracts();
        SetCellData();
    }

    private void SetCellData()
    {
        // Old rows are handed to Pool.Destroy and then detached, so they leave ScrollContent at
        // once, before new rows are added.
        foreach (Transform child in ScrollContent.transform)
        {
            Pool.Destroy(child.gameObject);
        }
        ScrollContent.transform.DetachChildren();

        Table.ScaleScrollTable(null, 0, RectTransform.Axis.Vertical, false, false);

        if (allContracts.Count > 1)
        {
            noHistoryObject.SetActive(false);
            decimal transferSum = 0;
            // Each row pairs contract i with the one before it in the list, running from the last
            // index down to 1. Index 0 therefore only ever appears as a from-club. With contracts
            // A, B and C, this spawns C from B, then B from A.
            for (int i = allContracts.Count - 1; i > 0; i--)
            {
                KickerContract contract = allContracts[i];
                KickerContract lastContract = i > 0 ? allContracts[i-1] : null;
                if(lastContract != null)
                {
                    KickerDataTransferDataCell cell = GUIUtilities.SpawnGUI(Row, true, ScrollContent).GetComponent<KickerDataTransferDataCell>();
                    // The season label spans the start year and the next one, so year N gives
                    // "N/N+1".
                    cell.TxtSeason.text = contract.StartDate.GetYear() + "/" + (contract.StartDate.GetYear() + 1);
                    cell.TxtFromClub.text = lastContract.CurrentClub.Name;
                    cell.TxtToClub.text = contract.CurrentClub.Name + " | " + contract.StartDate.ToString("d");
                    cell.TxtMarketWorth.text = contract.CurrentMarketWorth.ConvertDecimalToStringNoCents();
                    // The cost shown on each row includes the signing bonus, while the running
                    // total only adds TransferSum.
                    cell.TxtTransferCost.text = (contract.TransferSum + contract.SigningBonus).ConvertDecimalToStringNoCents();
                    cell.FromClubCrest.sprite = lastContract.CurrentClub.TeamLogo;
                    cell.FromClubFlag.sprite = GameDesignData.Flags.GetFlag(lastContract.CurrentClub.Nation.ID);
                    cell.ToClubCrest.sprite = contract.CurrentClub.TeamLogo;
                    cell.ToClubFlag.sprite = GameDesignData.Flags.GetFlag(contract.CurrentClub.Nation.ID);
                    _cells.Add(cell);
                    transferSum += contract.TransferSum;
                    lastContract = contract;
                }
            }
            overallTransferSum.text = transferSum.ConvertDecimalToStringNoCents();
        }
        else
        {
            overallTransferSum.text = decimal.Zero.ConvertDecimalToStringNoCents();
            noHistoryObject.SetActive(true);
        }
    }

    /// <summary>
    /// Picks a club from the current user's league group using UnityEngine.Random.
    /// </summary>
    Club GetRandomClub()
    {
        List<Club> group = GameManager.Instance.GetCurrentUser().currentClub.CurrentLeague.Group;
        return group[Random.Range(0, group.Count - 1)];
    }
}
