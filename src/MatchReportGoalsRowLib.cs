/*
 * Holds a row's score, name and minute text fields plus background image.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MatchReportGoalsRowLib : MonoBehaviour
{
    public TextMeshProUGUI Score;
    public TextMeshProUGUI Name;
    public TextMeshProUGUI Minute;
    public Image Background;
}
