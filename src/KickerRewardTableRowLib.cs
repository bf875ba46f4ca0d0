/*
 * Holds the UI references for one row of the reward table, which KickerRewardTableGUI fills per
 * player.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class KickerRewardTableRowLib : MonoBehaviour
{
   public TextMeshProUGUI MainPosition;
   public TextMeshProUGUI Name;
   public GameObject Face;
   public TextMeshProUGUI Participation;
   public TextMeshProUGUI Points;
   public TextMeshProUGUI Goals;
   public TextMeshProUGUI Championship;
   public TextMeshProUGUI InternationalCompetition;
   public TextMeshProUGUI LeagueStay;
   public TextMeshProUGUI Total;
   public Image Border;
   public Button RowButton;
}
