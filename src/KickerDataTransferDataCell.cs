/*
 * Holds the labels and images of one transfer-history row, which KickerDataTransfersTab spawns and
 * fills for each transfer.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class KickerDataTransferDataCell : MonoBehaviour
{
    public TextMeshProUGUI TxtSeason;
    public TextMeshProUGUI TxtFromClub;
    public Image FromClubCrest;
    public Image FromClubFlag;
    public TextMeshProUGUI TxtToClub;
    public Image ToClubCrest;
    public Image ToClubFlag;
    public TextMeshProUGUI TxtMarketWorth;
    public TextMeshProUGUI TxtTransferCost;
}
