/*
 * Draws one home-versus-away bar for the stat picked in Task, using the user's match data.
 * Attribute stats are summed over the kickers currently on the field of MatchTeams[0] and
 * MatchTeams[1]. Cards use each team's yellow card count. Tackles and goals come from scanning
 * match events and comparing clubs by reference with Clubs[0] and Clubs[1]. Fouls and FreeKick
 * fall into the default case, which shows 0 and 0 with a half-filled bar.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class MatchboardTeamValue : MonoBehaviour, IMatchboardItem
{
    public MatchboardStastisticsTable.ETask Task;
    public Image BarImage;
    public TextMeshProUGUI HomeText;
    public TextMeshProUGUI AwayText;
    
    public void CalculateGUI()
    {
        MatchData userData = GameManager.Instance.MatchMgr.UserMatchData;
        int ours = 0;
        int enemy = 0;
        // Index 0 feeds HomeText and the filled part of the bar, and index 1 feeds AwayText.
        Club homeClub = userData.Clubs[0];
        Club awayClub = userData.Clubs[1];

        switch (Task)
        {
            case MatchboardStastisticsTable.ETask.Motivation:
                foreach (MatchKickerCache k in userData.MatchTeams[0].KickersOnField.Values)
                {
                    ours += k.Kicker.Motivation;
                }

                foreach (MatchKickerCache k in userData.MatchTeams[1].KickersOnField.Values)
                {
                    enemy += k.Kicker.Motivation;
                }
                break;
            case MatchboardStastisticsTable.ETask.Freshness:
                foreach (MatchKickerCache k in userData.MatchTeams[0].KickersOnField.Values)
                {
                    ours += k.Kicker.Freshness;
                }

                foreach (MatchKickerCache k in userData.MatchTeams[1].KickersOnField.Values)
                {
                    enemy += k.Kicker.Freshness;
                }
                break;
            case MatchboardStastisticsTable.ETask.Strength:
                foreach (MatchKickerCache k in userData.MatchTeams[0].KickersOnField.Values)
                {
                    ours += k.Kicker.Strength;
                }

                foreach (MatchKickerCache k in userData.MatchTeams[1].KickersOnField.Values)
                {
                    enemy += k.Kicker.Strength;
                }
                break;
            case MatchboardStastisticsTable.ETask.Stamina:
                foreach (MatchKickerCache k in userData.MatchTeams[0].KickersOnField.Values)
                {
                    ours += k.Kicker.Stamina;
                }

                foreach (MatchKickerCache k in userData.MatchTeams[1].KickersOnField.Values)
                {
                    enemy += k.Kicker.Stamina;
                }
                break;
            // Only the sizes of the yellow card lists are compared.
            case MatchboardStastisticsTable.ETask.Card:
                ours = userData.MatchTeams[0].YellowCards.Count;
                enemy = userData.MatchTeams[1].YellowCards.Count;
                break;
            case MatchboardStastisticsTable.ETask.Tackles:
                foreach (MatchData.Tackle tackle in userData.Tackles)
                {
                    // A tackle whose winner's club matches neither club is counted for no side.
                    if (tackle.ClubOfWinner == homeClub)
                        ours++;
                    else if (tackle.ClubOfWinner == awayClub)
                        enemy++;
                }
                break;
            case MatchboardStastisticsTable.ETask.Goals:
                foreach (MatchData.Shot shot in userData.Shots)
                {
                    // Only shots with a Goal result count. They are assigned by the shooter's
                    // CurrentClub when the bar is drawn.
                    if (shot.ResultType == MatchData.Shot.Result.Goal)
                    {
                        if (shot.Shooter.CurrentClub == homeClub)
                            ours++;
                        else
                        if (shot.Shooter.CurrentClub == awayClub)
                            enemy++;
                    }
                }
                break;
            case MatchboardStastisticsTable.ETask.None:
            default:
                break;
        }

        int total = ours + enemy;
        // The fill is the home share of the total. For example, 3 against 1 gives 1/4 × 3 = 0.75.
        // With a total of zero the bar sits at 0.5 and avoids dividing by zero.
        BarImage.fillAmount = total == 0 ? 0.5f : (1.0f / total) * ours;
        HomeText.text = ours.ToString();
        AwayText.text = enemy.ToString();
    }

    /// <summary>
    /// Empty here: team bars are refreshed only through CalculateGUI, which is called by the team
    /// view or by the table.
    /// </summary>
    public void UpdateKickers()
    {
    }
}
