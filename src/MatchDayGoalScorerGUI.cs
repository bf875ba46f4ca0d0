/*
 * Builds the match-day goal-scorer table. For each scorer with a non-zero value, it spawns a row
 * from the prefab under the scroll table, fills in name, club, goals, assists and their sum, and
 * wires the kicker and club spec-sheet buttons. A shared pair holding the previous row's goals and
 * assists decides whether the rank number advances. Rows of the current user's club, and of its
 * opponent (looked up first from the match results), are recoloured. The scroll table is rescaled
 * once at the end.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MatchDayGoalScorerGUI : MonoBehaviour
{
    public GameObject GoalScorerLinePrefab;
    public DataTable GoalScorerScrollwindow;
    public TextMeshProUGUI HeaderText;
    public LegendMarkerKickers RankingSortButton;
    public TableSortingHelperKickers SortingHelper;

    public List<MatchEndGoalScorerTableRow> scorerObjects;
    /// <summary>
    /// Recreated on every InitGUI call, together with scorerObjects, so neither list nor map
    /// carries rows from an earlier call.
    /// </summary>
    public Dictionary<Kicker, MatchEndGoalScorerTableRow> kickerToScorerRow;

    /// <summary>
    /// Opponent of the user's club, set by GetEnemyClub; it keeps its earlier value when no result
    /// includes the user's club.
    /// </summary>
    private Club _enemyClub;

    /// <summary>
    /// sortedScorers sets the loop count and is passed with the index to the kicker spec-sheet
    /// button, while scorers supplies each row's kicker and value at the same index, so the two
    /// lists are read in parallel.
    /// </summary>
    public void InitGUI(List<Kicker> sortedScorers, List<KeyValuePair<Kicker, int>> scorers, List<MatchData> results)
    {
        int placing = 1;
        // Holds the goals and assists of the last row shown; starting both at -1 makes the sum -2,
        // so the first row with a positive value keeps rank 1.
        int[] scorerPoints = new int[] { -1, -1 };
        scorerObjects = new List<MatchEndGoalScorerTableRow>();
        kickerToScorerRow = new Dictionary<Kicker, MatchEndGoalScorerTableRow>();
        GetEnemyClub(results);

        for (int i = 0; i < sortedScorers.Count; i++)
        {
            KeyValuePair<Kicker, int> kicker = scorers[i];
            int kickerIndex = i;

            // A kicker with value zero gets no row and leaves placing and scorerPoints untouched.
            if (kicker.Value != 0)
            {
                GameObject kickerGO = GUIUtilities.SpawnGUI(GoalScorerLinePrefab, true, GoalScorerScrollwindow.ScrollTable.transform);
                MatchEndGoalScorerTableRow tableEntry = kickerGO.GetComponent<MatchEndGoalScorerTableRow>();
                scorerObjects.Add(tableEntry);
                // Dictionary.Add throws ArgumentException if the same kicker appears twice in
                // scorers.
                kickerToScorerRow.Add(kicker.Key, tableEntry); // For kicker button refreshing

                GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(sortedScorers, kickerIndex, kickerGO.GetComponent<Button>());

                // Increment placing if the player has fewer scorer points, or the same total but fewer goals.
                if ((kicker.Value < (scorerPoints[0] + scorerPoints[1])) ||
                    ((kicker.Value == (scorerPoints[0] + scorerPoints[1])) && (kicker.Key.MatchKicker.Goals < (scorerPoints[0]))))
                {
                    // Example: the previous row had 3 goals and 1 assist (sum 4); a kicker with
                    // value 4 but only 2 goals has fewer than 3 goals, so placing goes from 1 to
                    // 2. Equal on both keeps the same number, and each step adds exactly one, so
                    // no ranks are skipped after ties.
                    placing++;
                    tableEntry.Position.SetText(placing.ToString() + ".");
                }
                else
                {
                    tableEntry.Position.SetText(placing.ToString() + ".");
                }

                tableEntry.KickerName.SetText(kicker.Key.GetFullFormattedName());
                tableEntry.ClubName.SetText(kicker.Key.CurrentClub.Name);
                tableEntry.Goals.SetText(kicker.Key.MatchKicker.Goals);
                tableEntry.Assists.SetText(kicker.Key.MatchKicker.Assists);

                // Logs a row whose value is non-zero while goals and assists are both zero, with
                // its own-goal count; the row is still shown.
                if (kicker.Key.MatchKicker.Assists == 0 && kicker.Key.MatchKicker.Goals == 0)
                {
                    Debug.LogError("Kicker is: " + kicker.Key.LastName + " with Scorerpoints: " + kicker.Value.ToString() + " Has no Assists nor Goals");
                    Debug.LogError("OwnGoalCount: " + kicker.Key.MatchKicker.OwnGoals.ToString());
                }
                tableEntry.Scorer.SetText(kicker.Key.MatchKicker.Assists + kicker.Key.MatchKicker.Goals);
                // The user's club is checked first, so the opponent colour applies only to a club
                // that is not the user's.
                if (kicker.Key.CurrentClub == GameManager.Instance.GetClubOfCurrentUser())
                {
                    MarkTextObjects(tableEntry, GameDesignData.Colors.GuiBase.UserClubTextColor);
                }
                else if (kicker.Key.CurrentClub == _enemyClub)
                {
                    MarkTextObjects(tableEntry, GameDesignData.Colors.GuiBase.EnemyClubTextColor);
                }

                tableEntry.KickerName.SetText(kicker.Key.GetFullFormattedName());
                tableEntry.ClubLogo.SetImage(kicker.Key.CurrentClub.TeamLogo);

                GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(kicker.Key.CurrentClub, tableEntry.ClubButton);

                // Remembered for the next row's rank comparison.
                scorerPoints[0] = kicker.Key.MatchKicker.Goals;
                scorerPoints[1] = kicker.Key.MatchKicker.Assists;  
            }
        }

        // Called once after the loop, when every row is already in the table.
        GoalScorerScrollwindow.GetComponent<DataTable>().ScaleScrollTable(null, 0f);
    }

    private void MarkTextObjects(MatchEndGoalScorerTableRow row, Color color)
    {
        // Recolours every TextMeshProUGUI anywhere under the row, not only the cells assigned on
        // it.
        var texts = row.GetComponentsInChildren<TextMeshProUGUI>();
        foreach (TextMeshProUGUI text in texts)
        {
            text.color = color;
        }
    }

    private void GetEnemyClub(List<MatchData> results)
    {
        // Scans every result; if several include the user's club, the last one decides the
        // opponent.
        foreach(var match in results)
        {
            if(match.Clubs[0] == GameManager.Instance.GetClubOfCurrentUser() ||
                match.Clubs[1] == GameManager.Instance.GetClubOfCurrentUser())
            {
                _enemyClub = (match.Clubs[0] == GameManager.Instance.GetClubOfCurrentUser()) ? match.Clubs[1] : match.Clubs[0];
            }
        }
    }
}
