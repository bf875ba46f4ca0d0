/*
 * Holds the text fields and background image of one kicker stat row, which MatchReportGUI fills
 * and stripes for each team member.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MatchReportKickerStatsRowLib : MonoBehaviour
{
    public TextMeshProUGUI Position;
    public TextMeshProUGUI Name;
    public TextMeshProUGUI SubstitutionsIn;
    public TextMeshProUGUI SubstitutionsOut;
    public TextMeshProUGUI Goals;
    public TextMeshProUGUI Assists;
    public TextMeshProUGUI Grade;
    public Image Background;
}
