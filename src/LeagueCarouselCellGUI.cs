/*
 * Fills a league cell on start from LeagueSelectGUI's parallel lists, using the enclosing cell's
 * ID as the index.
 */
using Assets.Utilities;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LeagueCarouselCellGUI : MonoBehaviour
{
    public Image Image;
    public TextMeshProUGUI Title, Description, LeagueID;
    public LeagueSelectGUI GUIRef;

    private void Start()
    {
        var CellID = GetComponentInParent<CMScrollViewCell>().CurrentCellID;
     
        Title.text = GUIRef.LeagueNames[CellID];
        // Shows a one-based number, so cell 0 reads 1.
        LeagueID.text = (CellID+1).ToString();
        // Three lines: club count, market worth, strength range.
        Description.text = GUIRef.LeagueClubCount[CellID] + System.Environment.NewLine +
            GUIRef.LeagueMarketWorth[CellID] + System.Environment.NewLine +
            GUIRef.LeagueStrengthRange[CellID];
    }
}
