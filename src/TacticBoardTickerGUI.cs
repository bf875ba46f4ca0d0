/*
 * Defines a holder for text fade speed levels, the field set of one goal ticker entry, and a
 * ticker that spawns an entry per goal. Each entry shows the club names and the score line and
 * marks the scoring side. After spawning, the ticker rescales its data table and scrolls to the
 * new line.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TacticsBoardConfig : MonoBehaviour
{
    public float[] TextFadeSpeedLevels;
}

public class TacticBoard_TickerEntryLib : MonoBehaviour
{
    public TextMeshProUGUI HomeClubName;
    public TextMeshProUGUI AwayClubName;
    public TextMeshProUGUI Text;
    public GameObject HomeGoalImage;
    public GameObject AwayGoalImage;
}


public class TacticBoard_TickerGUI : MonoBehaviour
{
    // TICKER ANCHOR
    public DataTable DataTable;
    public Transform Anchor;
    public GameObject TickerEntryPrefab;

    public void SpawnTickerEntry(Club homeClub, Club awayClub, int homeScore, int awayScore, Kicker scorer, int minute)
    {
        TacticBoard_TickerEntryLib _tickerEntryLib = Instantiate(TickerEntryPrefab, Anchor).GetComponent<TacticBoard_TickerEntryLib>();

        // Update entry text'
        _tickerEntryLib.HomeClubName.text = homeClub.Name;
        _tickerEntryLib.AwayClubName.text = awayClub.Name;
        // Clubs are compared by reference; any scorer whose current club is not the home club
        // marks the away side.
        if (scorer.CurrentClub == homeClub)
        {
            _tickerEntryLib.HomeGoalImage.SetActive(true);
        }
        else
        {
            _tickerEntryLib.AwayGoalImage.SetActive(true);
        }
        // For example, score 2 and 1, a scorer, and minute 67 give "2 : 1 <scorer name> (67.)".
        _tickerEntryLib.Text.text = homeScore.ToString()+ " : " + awayScore.ToString()+ " "+ scorer.GetFullFormattedName(false)+" ("+ minute.ToString() +".)";


        // AutoScroll
        DataTable.ScaleScrollTable(null, 0, RectTransform.Axis.Vertical, false, false);
        // Rescales the table first so that the snap target sits at its final position.
        DataTable.SnapTo(_tickerEntryLib.Text.rectTransform);

        // When the table is shorter than its scroll view, the vertical scroll position is reset to
        // 0, which is the bottom.
        if (DataTable.GetComponent<RectTransform>().sizeDelta.y < DataTable.scrollRect.GetComponent<RectTransform>().sizeDelta.y)
        {
            DataTable.scrollRect.verticalNormalizedPosition = 0;
        }

    }
}
