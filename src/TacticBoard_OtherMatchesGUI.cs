/*
 * Fills the other-matches panel of the live match screen with the rest of the current match day's
 * fixtures. Start sets the header text and loads the matches. It then prepares one goal bucket per
 * minute from 0 to 120, and only then builds the rows, because row setup writes into those
 * buckets. Each row starts at 0 to 0 with clickable club names; goals are collected by minute in
 * Shots rather than written into the row scores here.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TacticBoard_OtherMatchesGUI : MonoBehaviour
{
    public Transform Anchor;
    public DataTable DataTable;
    public GameObject RowPrefab;
    public TextMeshProUGUI HeaderText;

    /// <summary>
    /// Other matches of the current day, with the user's own match removed.
    /// </summary>
    public List<MatchData> TodaysMatches;
    /// <summary>
    /// Goals of the other matches, bucketed by minute: Shots[m] holds the goals scored at minute m.
    /// </summary>
    public List<List<MatchData.Shot>> Shots;

    void Start()
    {
        InitContentWindowHeader();
        TodaysMatches = GetTodaysMatches();

        Shots = new List<List<MatchData.Shot>>();
        for (int minute = 0; minute <= 120; minute++)
        {
            Shots.Add(new List<MatchData.Shot>());
        }

        SetUpOtherMatches();
    }

    /// <summary>
    /// League, AmCup and NatCup days return that competition's current results without the user's
    /// match. Every other event, such as a friendly, returns an empty list, so no rows are built.
    /// </summary>
    private List<MatchData> GetTodaysMatches()
    {
        List<MatchData> matches = new List<MatchData>();
        CalDate currentDate = GameManager.Instance.Calendar.GetCurrentDate();

        if (currentDate.Event == EventDefinitions.Season.MatchLeague)
        {
            matches = GameManager.Instance.GetClubOfCurrentUser().CurrentLeague.GetCurrentMatchDayResults();
            matches.Remove(GameManager.Instance.MatchMgr.UserMatchData);
        }
        else if (currentDate.Event == EventDefinitions.Season.MatchAmCup)
        {
            matches = GameManager.Instance.GetClubOfCurrentUser().CurrentAMCup.GetCurrentMatchDayResults();
            matches.Remove(GameManager.Instance.MatchMgr.UserMatchData);
        }
        else if (currentDate.Event == EventDefinitions.Season.MatchNatCup)
        {
            matches = GameManager.Instance.GetClubOfCurrentUser().CurrentNatCup.GetCurrentMatchDayResults();
            matches.Remove(GameManager.Instance.MatchMgr.UserMatchData);
        }

        return matches;
    }

    private void InitContentWindowHeader()
    {
        MatchData matchData = GameManager.Instance.MatchMgr.UserMatchData;
        CalDate currentDate = GameManager.Instance.Calendar.GetCurrentDate();

        if (currentDate.Event == EventDefinitions.Season.MatchAmCup)
        {
            // For example, a last match day count of 5 gives "5. " followed by the localized word
            // for Matchday. The competition is always read from Clubs[0].
            HeaderText.text = matchData.Clubs[0].CurrentAMCup.GetLastMatchDayCount().ToString() + ". " + SettingsService.GetLocalizedWord("Matchday");
        }
        else if (currentDate.Event == EventDefinitions.Season.MatchNatCup)
        {
            HeaderText.text = NatCupRoundWordingUtil.GetNatCupRoundName(matchData.Clubs[0].CurrentNatCup.GetLastMatchDayCount(), matchData.Clubs[0].Nation.ID);
        }
        else if (currentDate.Event == EventDefinitions.Season.MatchFriendly)
        {
            HeaderText.text = SettingsService.GetLocalizedWord("FriendlyMatch");
        }
        else if (currentDate.Event == EventDefinitions.Season.MatchRelegation)
        {
            HeaderText.text = SettingsService.GetLocalizedWord("Relegation");
        }
        else
        {
            HeaderText.text = matchData.Clubs[0].CurrentLeague.GetLastMatchDayCount().ToString() + ". " + SettingsService.GetLocalizedWord("Matchday");
        }

        // Forces both the text and its parent to lay out now, so the header's size reflects the
        // new text without waiting for Unity's next layout pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(HeaderText.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(HeaderText.transform.parent.GetComponent<RectTransform>());
    }

    private void SetUpOtherMatches()
    {
        int rowIndex = 0;
        foreach (MatchData match in TodaysMatches)
        {
            GameObject row = Instantiate(RowPrefab, Anchor.transform);
            MatchStatusCell cell = row.GetComponent<MatchStatusCell>();

            cell.MatchScoreHomeTeam.text = "0";
            cell.MatchScoreAwayTeam.text = "0";
            cell.MatchClubAName.text = match.Clubs[0].Name;
            cell.MatchClubBName.text = match.Clubs[1].Name;

            GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(match.Clubs[0], cell.MatchClubAName.GetComponent<Button>());
            GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(match.Clubs[1], cell.MatchClubBName.GetComponent<Button>());

            // Only odd-numbered rows get a new colour, which stripes the table.
            if (rowIndex % 2 != 0)
            {
                row.GetComponent<Image>().color = new Color(255f, 255f, 255f, 1f);
            }

            foreach (MatchData.Shot shot in match.Shots)
            {
                if (shot.ResultType == MatchData.Shot.Result.Goal)
                {
                    // CurrentPlayTime is used directly as the bucket index, so it has to lie
                    // between 0 and 120.
                    Shots[shot.CurrentPlayTime].Add(shot);
                }
            }

            rowIndex++;
        }

        // Called once, after every row has been instantiated.
        DataTable.ScaleScrollTable(null, 0f, RectTransform.Axis.Vertical, false, false);
    }
}
