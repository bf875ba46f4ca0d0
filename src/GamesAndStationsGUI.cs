/*
 * Fills the games and stations statistics panel from a Coach, writing each counter as its ToString
 * text into its serialized label.
 */
using TMPro;
using UnityEngine;

public class GamesAndStationsGUI : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI leagueGames;
    [SerializeField] private TextMeshProUGUI cupMatches;
    [SerializeField] private TextMeshProUGUI internationalCupMatches;
    [SerializeField] private TextMeshProUGUI internationalMatches;
    [SerializeField] private TextMeshProUGUI trainedClubs;
    [SerializeField] private TextMeshProUGUI wonGames;
    [SerializeField] private TextMeshProUGUI wasDismissed;
    [SerializeField] private TextMeshProUGUI quitYourself;

    /// <summary>
    /// Calling this again with another coach overwrites every label. All eight labels must be
    /// assigned in the Inspector, since each one is written unconditionally.
    /// </summary>
    public void InitializeGUI(Coach coach)
    {
        leagueGames.text = coach.leagueGames.ToString();
        cupMatches.text = coach.cupMatches.ToString();
        internationalCupMatches.text = coach.internationalCupMatches.ToString();
        internationalMatches.text = coach.internationalMatches.ToString();
        trainedClubs.text = coach.trainedClubs.ToString();
        wonGames.text = coach.wonGames.ToString();
        wasDismissed.text = coach.dismissed.ToString();
        quitYourself.text = coach.quit.ToString();
    }
}
