/*
 * Shows one pairing as a panel. Each side gets the club's name with its position in its own
 * current league, its logo, a score value and a button that opens the club's spec sheet. The
 * user's club gets the user name color and its opponent gets the enemy color.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CWLeagueStatisticsInformation : MonoBehaviour {
    public TextMeshProUGUI LeftClubName;
    public Image LeftClubLogo;
    public TextMeshProUGUI LeftClubValue;
    public Image LeftImage;
    public Image LeftScoreImage;
    public TextMeshProUGUI RightClubName;
    public Image RightClubLogo;
    public TextMeshProUGUI RightClubValue;
    public Image RightImage;
    public Image RightScoreImage;
    public Color ClubColor;
    public Color EnemyColor;


    public void Init(Club left, int valueLeft, Club right, int valueRight, Club curClub) {
        // Position sits on the outer side: "(3.) Name" on the left and "Name (3.)" on the right.
        LeftClubName.text = "(" + left.CurrentLeague.GetPositionOfClub(left) + ".) " + left.Name;
        LeftClubLogo.sprite = left.TeamLogo;

        RightClubName.text = right.Name + " (" + right.CurrentLeague.GetPositionOfClub(right) + ".)";
        RightClubLogo.sprite = right.TeamLogo;

        // -1 marks a match with no score yet. If either side is -1, both sides show "-".
        if (valueRight == -1 || valueLeft == -1) {
            RightClubValue.text = "-";
            LeftClubValue.text = "-";
        } else {
            RightClubValue.text = valueRight.ToString();
            LeftClubValue.text = valueLeft.ToString();
        }

        GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(left, LeftImage.GetComponent<Button>());
        GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(right, RightImage.GetComponent<Button>());
        // If neither club is curClub, the name colors are left as they were.
        if (left == curClub) {
            LeftClubName.color = GameDesignData.Colors.GuiBase.UserClubTextColor;
            RightClubName.color = GameDesignData.Colors.GuiBase.EnemyClubTextColor;
        } else if (right == curClub) {
            RightClubName.color = GameDesignData.Colors.GuiBase.UserClubTextColor;
            LeftClubName.color = GameDesignData.Colors.GuiBase.EnemyClubTextColor;
        }
    }
}
