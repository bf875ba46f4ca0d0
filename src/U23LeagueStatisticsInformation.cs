/*
 * Fills one match row of the U23 league statistics: both club names with their league positions,
 * logos, the score, buttons that open club sheets, and a highlight on the user's club.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class U23LeagueStatisticsInformation : MonoBehaviour
{
    public TextMeshProUGUI LeftClubName;
    public Image LeftClubLogo;
    public Image LeftImage;
    public TextMeshProUGUI RightClubName;
    public Image RightClubLogo;
    public Image RightImage;
    public TextMeshProUGUI ScoreText;

    public Color ClubColor;
    public Color EnemyColor;

    /// <summary>
    /// Returns without touching any field if either club is null.
    /// </summary>
    public void Init(Club left, int valueLeft, Club right, int valueRight, Club curClub)
    {
        if(left == null || right == null)
        {
            return;
        }

        // Each position comes from that club's own CurrentLeague and is shown as "(3.)" before the
        // left name and after the right name.
        LeftClubName.text = "(" + left.CurrentLeague.GetPositionOfClub(left) + ".) " + left.Name;
        LeftClubLogo.sprite = left.TeamLogo;

        RightClubName.text = right.Name + " (" + right.CurrentLeague.GetPositionOfClub(right) + ".)";
        RightClubLogo.sprite = right.TeamLogo;

        // -1 on either side marks a missing result, so both scores show as dashes.
        if(valueRight == -1 || valueLeft == -1)
        {
            ScoreText.text = "- : -";
        }
        else
        {
           ScoreText.text = valueLeft + " : " + valueRight;
        }

        var specLeft = LeftImage.GetComponent<Button>();
        GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(left, specLeft);

        var specRight = RightImage.GetComponent<Button>();
        GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(right, specRight);

        // Only a match involving curClub changes the colours and enables both parent images;
        // otherwise the earlier colours and image states stay as they were.
        if(left == curClub)
        {
            LeftClubName.color = GameDesignData.Colors.GuiBase.UserClubTextColor;
            RightClubName.color = GameDesignData.Colors.GuiBase.EnemyClubTextColor;

            LeftClubName.transform.parent.GetComponent<Image>().enabled = true;
            RightClubName.transform.parent.GetComponent<Image>().enabled = true;
        }
        else if(right == curClub)
        {
            RightClubName.color = GameDesignData.Colors.GuiBase.UserClubTextColor;
            LeftClubName.color = GameDesignData.Colors.GuiBase.EnemyClubTextColor;

            LeftClubName.transform.parent.GetComponent<Image>().enabled = true;
            RightClubName.transform.parent.GetComponent<Image>().enabled = true;
        }
    }
}
