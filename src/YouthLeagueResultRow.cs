/*
 * Fills one youth league match-result row with the crest, name and goal count of each club, all
 * set in a single Init call.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class YouthLeagueResultRow : MonoBehaviour
{
   

    [Header("Left")]
    [SerializeField]
    private Image leftCrest;
    [SerializeField]
    private TextMeshProUGUI leftClubName;
    [SerializeField]
    private TextMeshProUGUI leftGoals;
    [Header("Right")]
    [SerializeField]
    private Image rightCrest;
    [SerializeField]
    private TextMeshProUGUI rightClubName;
    [SerializeField]
    private TextMeshProUGUI rightGoals;


    public void Init(Club leftClub, int leftClubGoals, Club rightClub, int rightClubGoals) {
        // overrideSprite changes the displayed image without replacing the Image's assigned
        // sprite.
        leftCrest.overrideSprite = leftClub.TeamLogo;
        leftClubName.text = leftClub.Name;
        // Appending an empty string converts the goal count to text.
        leftGoals.text = leftClubGoals+"";

        rightCrest.overrideSprite = rightClub.TeamLogo;
        rightClubName.text = rightClub.Name;
        rightGoals.text = rightClubGoals + "";
    }

}
