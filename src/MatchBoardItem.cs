/*
 * Shows one row of a match statistics board: a name label and a numeric value for one kicker.
 * SetMatchBoardItem fills the row and binds the kicker. UpdateKicker then recomputes the value for
 * a chosen statistic, reading either the kicker's own attributes or event lists from the user's
 * current match. Amount and the value label are kept in step by every method that changes them.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MatchBoardItem : MonoBehaviour
{
    public TextMeshProUGUI Name;
    public TextMeshProUGUI Value;
    /// <summary>
    /// Number shown in Value; SetMatchBoardItem, IncreaseAmount and UpdateValue each rewrite the
    /// label together with it, so the two stay equal.
    /// </summary>
    public int Amount;


    /// <summary>
    /// Kicker whose statistics this row reports; UpdateKicker compares it with == against the
    /// kickers stored in match events.
    /// </summary>
    public Kicker _myKicker;

   


    public void SetMatchBoardItem(Kicker kicker, string name,int value)
    {
        _myKicker = kicker;
        Name.text = name;
        Amount = value;
        Value.text = value.ToString();
    }

    internal void IncreaseAmount()
    {
        Amount++;
        Value.text = Amount.ToString();
    }

    /// <summary>
    /// Card, Tackles and Goals only write a new value when their count is above zero, so a zero
    /// count leaves the previous Amount and label in place. None, Fouls, FreeKick and any other
    /// task change nothing.
    /// </summary>
    public void UpdateKicker(MatchboardStastisticsTable.ETask task)
    {
        switch (task)
        {
            case MatchboardStastisticsTable.ETask.None:
                break;
            case MatchboardStastisticsTable.ETask.Motivation:
                this.UpdateValue(this._myKicker.Motivation);
                break;
            case MatchboardStastisticsTable.ETask.Freshness:
                this.UpdateValue(this._myKicker.Freshness);
                break;
            case MatchboardStastisticsTable.ETask.Strength:
                this.UpdateValue(this._myKicker.Strength);
                break;
            case MatchboardStastisticsTable.ETask.Stamina:
                this.UpdateValue(this._myKicker.Stamina);
                break;
            case MatchboardStastisticsTable.ETask.Card:
                // Counts how often this kicker appears in both teams' yellow-card lists. For
                // example, a kicker listed twice for team 0 and not at all for team 1 shows 2.
                var otherTeamCards = GameManager.Instance.MatchMgr.UserMatchData.MatchTeams[1].YellowCards;
                var usertTeamCards = GameManager.Instance.MatchMgr.UserMatchData.MatchTeams[0].YellowCards;
                int count = 0;
                foreach (var kicker in otherTeamCards)
                {
                    if (this._myKicker == kicker)
                    {
                        count++;
                    }
                }

                foreach (var kicker in usertTeamCards)
                {
                    if (this._myKicker == kicker)
                    {
                        count++;
                    }
                }

                if (count > 0)
                {
                    this.UpdateValue(count);
                }
                break;
            case MatchboardStastisticsTable.ETask.Tackles:
                // A tackle counts only when this kicker is its winner, not when the kicker lost
                // it.
                var tackles = GameManager.Instance.MatchMgr.UserMatchData.Tackles;
                int counter = 0;
                foreach (var kicker in tackles)
                {
                    if (this._myKicker == kicker.Winner)
                    {
                        counter++;
                    }
                }

                if (counter > 0)
                {
                    this.UpdateValue(counter);
                }
                break;
            case MatchboardStastisticsTable.ETask.Goals:
                var shots = GameManager.Instance.MatchMgr.UserMatchData.Shots;
                int goalCount = 0;
                foreach (var kicker in shots)
                {
                    // Only shots by this kicker that ended in a goal count; every other shot
                    // result is skipped.
                    if (this._myKicker == kicker.Shooter && kicker.ResultType == MatchData.Shot.Result.Goal)
                    {
                        goalCount++;
                    }
                }

                if (goalCount > 0)
                {
                    this.UpdateValue(goalCount);
                }
                break;
            case MatchboardStastisticsTable.ETask.Fouls:
                break;
            case MatchboardStastisticsTable.ETask.FreeKick:
                break;
            default:
                break;
        }
    }

    private void UpdateValue(int value)
    {
        this.Amount = value;
        this.Value.text = this.Amount.ToString();
    }
}
