/*
 * Holds the club logo and text fields of one league table line: position, club, points,
 * difference, goals, wins, draws, losses and streak.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class LeagueTableLineLib : MonoBehaviour {

    #region Public Members

    public Image ClubLogo;
    public TextMeshProUGUI Position;
    public TextMeshProUGUI Club;
    public TextMeshProUGUI Points;
    public TextMeshProUGUI Difference;
    public TextMeshProUGUI Goals;
    public TextMeshProUGUI Wins;
    public TextMeshProUGUI Draws;
    public TextMeshProUGUI Losses;
    public TextMeshProUGUI Streak;

    #endregion
}
