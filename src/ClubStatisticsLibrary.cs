/*
 * Groups the TextMeshPro labels and arrow image of one club statistics display as public fields
 * that Unity serializes and can assign in the inspector; the class holds no logic of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class ClubStatisticsLibrary : MonoBehaviour
{
    public TextMeshProUGUI Name;
    public TextMeshProUGUI Strength;
    public TextMeshProUGUI LastMatches;

    public TextMeshProUGUI Position;
    public TextMeshProUGUI Games;
    public TextMeshProUGUI Goals;
    public TextMeshProUGUI Against;
    public TextMeshProUGUI Wins;
    public TextMeshProUGUI Draws;
    public TextMeshProUGUI Losses;
    public TextMeshProUGUI BestKicker;
    public Image Arrow;
}
