/*
 * Builds the live league table from the match day's shared LeagueStats and keeps those stats
 * current as goals come in. SetUpLeagueTable spawns one row per club in the dictionary's
 * enumeration order, rolls back today's counted results and books a provisional draw.
 * UpdateMatchData then moves goals, wins, losses and draws on the same stats objects, using
 * TempResult so counts change only when a result flips. SetUpLeagueTable must run first, since it
 * assigns dayData and TempResult.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TacticBoard_LeagueTableGUI : MonoBehaviour
{
    public GameObject leagueHeader;
    public GameObject LeagueTableAnchor;
    public GameObject LeagueTableCell;
    private MatchDayData dayData;
    public Dictionary<Club, ResultType> TempResult;

    public enum ResultType
    {
        Tie,
        Win,
        Loss,
    }

    /// <summary>
    /// Every club of the day's matches starts the match counted as played and drawn; later score changes in
    /// UpdateMatchData move those draws to wins and losses. The day's other matches are already in the league's
    /// standings (the day's start computes them) and the live feed plays their goals again, so their clubs start
    /// from before those matches, as the live match's clubs do.
    /// </summary>
    public void SetUpLeagueTable(MatchDayData matchDayData, Club home, Club away)
        {
            this.dayData = matchDayData;
            TempResult = new Dictionary<Club, ResultType>();
            Dictionary<Club, ContenderStats> league = matchDayData.LeagueStats;
            int count = 1;
            Club clubOfCurrentUser = GameManager.Instance.GetClubOfCurrentUser();
            // The opponent of the current user's club: away when the user is home, otherwise home.
            Club club = (clubOfCurrentUser == home) ? away : home;
            var uilib = SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef;
            List<MatchData> todaysMatches = matchDayData.League.GetCurrentMatchDayResults();
            foreach (KeyValuePair<Club, ContenderStats> standing in league)
            {
                // First of today's results involving this club, or null when it has none today.
                MatchData played = todaysMatches.Find(m => m.Clubs[0] == standing.Key || m.Clubs[1] == standing.Key);
                if (played != null)
                {
                    // Example: an away side that lost 1-2 gives side 1, own 1, other 2, so Played
                    // drops by 1, GoalsFor by 1, GoalsAgainst by 2 and Losses by 1.
                    int side = played.Clubs[0] == standing.Key ? 0 : 1;
                    int own = played.Goals[side], other = played.Goals[1 - side];
                    standing.Value.Played--;
                    standing.Value.GoalsFor -= own;
                    standing.Value.GoalsAgainst -= other;
                    if (own > other) standing.Value.Wins--; else if (own < other) standing.Value.Losses--; else standing.Value.Draws--;
                }
                GameObject tableLine = GUIUtilities.SpawnGUI(this.LeagueTableCell, true, this.LeagueTableAnchor.transform, null);

                LeagueTableCell cell = tableLine.GetComponent<LeagueTableCell>();
                cell.LeaguePositionImage.color = GameDesignData.Colors.GuiBase.GetQualificationColor(standing.Key.CurrentLeague, count - 1);
                cell.ClubPosition.text = count.ToString();
                cell.ClubName.text = standing.Key.Name;
                // The user's club gets the user colour and its opponent the enemy colour; other
                // names keep the prefab colour.
                if (standing.Key == clubOfCurrentUser)
                {
                    cell.ClubName.color = GUIUtilities.GetEnemyOrUserColor(false);
                }
                else if (standing.Key == club)
                {
                    cell.ClubName.color = GUIUtilities.GetEnemyOrUserColor(true);
                }
                // These values are written before the provisional draw below is added, so rows
                // show the rolled-back counts.
                cell.ClubLeaguePoints.text = standing.Value.Points.ToString();
                cell.ClubGoalDifference.text = standing.Value.GoalDifference.ToString();
                cell.ClubGoals.text = standing.Value.GoalsFor.ToString();
                cell.ClubAgainsts.text = standing.Value.GoalsAgainst.ToString();
                cell.ClubMatchCount.text = standing.Value.Played.ToString();

                GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(standing.Key, tableLine.GetComponent<Button>());

                // Provisional draw for every club in today's results and for both live clubs;
                // UpdateMatchData reverts it once a goal breaks the tie.
                if (played != null || standing.Key == home || standing.Key == away)
                {
                    matchDayData.LeagueStats[standing.Key].Draws ++;
                    matchDayData.LeagueStats[standing.Key].Played ++;
                }
                this.UpdateLeagueCellColor(tableLine, count);
                
                // counter
                count++;

                TempResult.Add(standing.Key, ResultType.Tie);
            }
        }

    /// <summary>
    /// Call once per goal, with ClubA as the scoring club and the scores after that goal; both
    /// clubs must be keys added by SetUpLeagueTable, or the indexer throws.
    /// </summary>
    public void UpdateMatchData(int scoreA, int scoreB, Club ClubA, Club ClubB) {
        dayData.LeagueStats[ClubA].GoalsFor += 1;
        dayData.LeagueStats[ClubB].GoalsAgainst += 1;
        // Example: from 0-0, a goal for ClubA gives 1-0 while ClubA is Tie, so ClubA gains a win,
        // ClubB a loss, and both lose the provisional draw; a further goal at 2-0 finds ClubA
        // already Win and changes only the goals.
        if (scoreA > scoreB && TempResult[ClubA] != ResultType.Win) {
            // counterClub Wins
            dayData.LeagueStats[ClubA].Wins += 1;
            dayData.LeagueStats[ClubB].Losses += 1;
            //Undo Draws
            dayData.LeagueStats[ClubA].Draws -= 1;
            dayData.LeagueStats[ClubB].Draws -= 1;

            TempResult[ClubA] = ResultType.Win;
            TempResult[ClubB] = ResultType.Loss;

        } else if (scoreA == scoreB && TempResult[ClubA] != ResultType.Tie) {
            
            //Undo Wins/Loss
            if (TempResult[ClubA] == ResultType.Win) {
                // An equaliser: if the scorer had been winning, its win and the other club's loss
                // are removed; otherwise, as at 1-1 from 0-1, the other club's win and the
                // scorer's loss go.
                dayData.LeagueStats[ClubA].Wins -= 1;
                dayData.LeagueStats[ClubB].Losses -= 1;
                
            } else {
                dayData.LeagueStats[ClubB].Wins -= 1;
                dayData.LeagueStats[ClubA].Losses -= 1;
            }

            dayData.LeagueStats[ClubA].Draws += 1;
            dayData.LeagueStats[ClubB].Draws += 1;

            TempResult[ClubA] = ResultType.Tie;
            TempResult[ClubB] = ResultType.Tie;
        }
    }

    public void UpdateLeagueCellColor(GameObject clubLine, int count) {
        Image rowImage = clubLine.GetComponent<Image>();
        // Rows alternate by count: odd counts, starting with the first row at 1, get light grey,
        // and even counts get white.
        if (count % 2 == 0) {
            rowImage.color = Color.white;
            return;
        }
        rowImage.color = new Color(0.9f, 0.9f, 0.9f, 1);
    }
}
