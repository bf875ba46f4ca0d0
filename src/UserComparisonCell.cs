/*
 * Shows one user's coach in the comparison table: name, manager level, and the overall score with
 * its breakdown into sport, finance, stadium, squad and personal scores. Each value is written as
 * its ToString text into the label under the matching Inspector header.
 */
using TMPro;
using UnityEngine;

public class UserComparisonCell : MonoBehaviour
{
    [Header("User Data")]
    [SerializeField] private TextMeshProUGUI userName;
    [SerializeField] private TextMeshProUGUI managerLevel;
    [Header("Sportly")]
    [SerializeField] private TextMeshProUGUI sportly;
    [SerializeField] private TextMeshProUGUI seasonGoals;
    [SerializeField] private TextMeshProUGUI wonTitles;
    [SerializeField] private TextMeshProUGUI riseFall;
    [SerializeField] private TextMeshProUGUI topScorer;
    [Header("Finances")]
    [SerializeField] private TextMeshProUGUI finances;
    [Header("Stadium")]
    [SerializeField] private TextMeshProUGUI stadium;
    [Header("Squad")]
    [SerializeField] private TextMeshProUGUI squad;
    [Header("Personal")]
    [SerializeField] private TextMeshProUGUI personal;
    [SerializeField] private TextMeshProUGUI seasonGoalsP;
    [SerializeField] private TextMeshProUGUI wonTitlesP;
    [SerializeField] private TextMeshProUGUI riseFallP;
    [Header("Overall")]
    [SerializeField] private TextMeshProUGUI overall;
   
    /// <summary>
    /// The sport and personal groups each show a total, then season goals, won titles and rise or
    /// fall parts; the sport group also shows the top scorer score. Fields ending in P belong to
    /// the personal group, and every label is overwritten on each call.
    /// </summary>
    public void InitializeGUI(Coach coach)
    {
        userName.text = coach.FirstName + " " + coach.LastName;
        managerLevel.text = "Managerlevel " + coach.Level;
        sportly.text = coach.SportlyScore.ToString();
        seasonGoals.text = coach.SeasongoalsSportlyScore.ToString();
        wonTitles.text = coach.WonTitlesSportlyScore.ToString();
        riseFall.text = coach.RiseFallSportlyScore.ToString();
        topScorer.text = coach.TopScorerScore.ToString();
        finances.text = coach.FinancesScore.ToString();
        stadium.text = coach.StadiumAndInfrastructureScore.ToString();
        squad.text = coach.SquadAndYouthScore.ToString();
        personal.text = coach.PersonalScore.ToString();
        seasonGoalsP.text = coach.SeasongoalsPersonalScore.ToString();
        wonTitlesP.text = coach.WonTitlesPersonalScore.ToString();
        riseFallP.text = coach.RiseFallPersonalScore.ToString();
        overall.text = coach.OverallScore.ToString();
    }
}
