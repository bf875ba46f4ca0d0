/*
 * On Awake, reads the coach of the current user's current club and passes it to each section of
 * the trainer achievements page; the previous achievements section takes no coach.
 */
using UnityEngine;

public class TrainerAchievementsGUI : MonoBehaviour
{
    [SerializeField] private PreviousClubGUI previousClubs;
    [SerializeField] private PreviousAchievementsGUI previousAchievements;
    [SerializeField] private InformationsGUI informations;
    [SerializeField] private GamesAndStationsGUI gamesAndStations;
    [SerializeField] private TitlesAndHonorsGUI titlesAndHonors;

    private void Awake()
    {
        // Awake needs GameManager to have a current user whose current club has a coach.
        Coach coach = GameManager.Instance.GetCurrentUser().currentClub.Coach;

        previousClubs.InitializeTable(coach);
        previousAchievements.InitializeTable();
        informations.InitializeGUI(coach);
        gamesAndStations.InitializeGUI(coach);
        titlesAndHonors.InitializeGUI(coach);
    }
}
