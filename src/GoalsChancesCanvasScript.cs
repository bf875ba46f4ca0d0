/*
 * Turns statistics from many simulated matches into text on UI panels: totals and exact scores,
 * draws and wins split by which side was stronger, and goals and chances per phase and per half.
 * InitiateUI has to run first to create the three rows of StrengthWinDistribution.
 * UIChecksAndDistribution and UICheckForGoalAndChancePhaseDistribution are then called per match
 * or per event, and UICallSetterMethods reads the public totals and counters and writes every
 * panel. Some counters live only in panel text, so ResetAmounts has to run before a new batch.
 * Most ratio panels show a count, then " || ", then a two-decimal share.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GoalsChancesCanvasScript : MonoBehaviour
{
    /// <summary>
    /// Each entry is read as a score pair: the sum of its first two elements picks a ScorePanels
    /// slot, and the pair itself picks a ResultPanels slot.
    /// </summary>
    public List<int[]> Results = new List<int[]>();

    /// <summary>
    /// Holds three rows after InitiateUI: row 0 for matches with equal sides, row 1 for a stronger
    /// home side and row 2 for a stronger away side. Columns follow SetResult: 0 draw, 1 home win,
    /// 2 away win.
    /// </summary>
    public List<int[]> StrengthWinDistribution = new List<int[]>();

    /// <summary>
    /// These totals are the denominators for the phase and half shares, and the base from which
    /// second-half totals are derived by subtraction.
    /// </summary>
    public int TotalGoals;
    public int TotalGoalChances;

    public int TotalGoalsFirstHalf;
    public int TotalChancesFirstHalf;

    /// <summary>
    /// Indexed by phase, as filled by UICheckForGoalAndChancePhaseDistribution, which reaches
    /// indices 0 to 5. The panel setters read one entry per panel, so each array must be at least
    /// as long as its panel array.
    /// </summary>
    public int[] AmountOfGoalsPerPhase = new int[8];
    public int[] AmountOfGoalChancesPerPhase = new int[8];

    //Texts
    public Text[] ScorePanels = new Text[7];
    /// <summary>
    /// Exact-score counters, one for each score with six goals or fewer; SetResultDistribution
    /// fixes the order of the slots.
    /// </summary>
    public Text[] ResultPanels = new Text[28];

    /// <summary>
    /// Three panels for each strength group, indexed like the columns of StrengthWinDistribution:
    /// draw, home win, away win.
    /// </summary>
    public Text[] CounterPanelsEqual = new Text[3];
    public Text[] CounterPanelsHomeStrong = new Text[3];
    public Text[] CounterPanelsAwayStrong = new Text[3];

    /// <summary>
    /// Index 0 is equal, 1 home stronger and 2 away stronger; each shows how many matches fell in
    /// that group and their share of Results.Count.
    /// </summary>
    public Text[] StrongTeamPanels = new Text[3];

    public Text[] PhaseGoalDistributionPanels = new Text[8];
    public Text[] PhaseGoalChanceDistributionPanels = new Text[8];

    /// <summary>
    /// Index 0 shows goals and index 1 shows chances for the half, as written by
    /// SetHalfTimeDistributionPnels.
    /// </summary>
    public Text[] FirstHalfDistributionPanel = new Text[2];
    public Text[] SecondHalfDistributionPanel = new Text[2];

    /// <summary>
    /// Index 0 is the first half and index 1 the second half, as written by
    /// SetAverageGoalsAndChancesOfStrongTeam.
    /// </summary>
    public Text[] StrongWeakGoalsHalfsPanel = new Text[2];
    public Text[] StrongWeakChancesHalfsPanel = new Text[2];

    public Text TotalScroedGoalsPanel;

    /// <summary>
    /// Scratch buffer shared by every panel setter; each block clears or reassigns it before
    /// building its text.
    /// </summary>
    private string _panelText = "";
    /// <summary>
    /// Receives each parsed panel value. int.TryParse sets it to 0 when the text is not a number,
    /// so such a panel starts counting again from 1.
    /// </summary>
    private int _parsedAmount = 0;

    /// <summary>
    /// UICallSetterMethods passes the first-half totals to SetAverageGoalsAndChancesOfStrongTeam as
    /// arguments, while that method reads the second-half counterparts from these fields directly.
    /// </summary>
    public int TotalStrongTeamGoalsFirstHalf;
    public int TotalStrongTeamGoalChancesFirstHalf;

    public int TotalEqualGoalsFirstHalf;
    public int TotalEqualChancesFirstHalf;

    public int TotalStrongTeamGoalsSecondHalf;
    public int TotalStrongTeamChancesSecondHalf;

    public int TotalEqualGoalsSecondHalf;
    public int TotalEqualChancesSecondHalf;

    /// <summary>
    /// Match counts per strength group, raised by UIChecksAndDistribution. They are the
    /// denominators for the counter panels and the numerators for StrongTeamPanels.
    /// </summary>
    private int _equalStrong = 0;
    private int _homeStrong = 0;
    private int _awayStrong = 0;

    /// <summary>
    /// Set by UISetGoalChanceHalfDistribution and shown by SetHalfTimeDistributionPnels. They are
    /// kept apart from TotalGoalsFirstHalf, which feeds the strong and weak panels.
    /// </summary>
    public int GoalsFirstHalf = 0;
    public int GoalsSecondHalf = 0;

    public int ChancesFirstHalf = 0;
    public int ChancesSecondHalf = 0;

    /// <summary>
    /// Must run before UIChecksAndDistribution, which indexes rows 0 to 2. Each call appends three
    /// more rows, and ResetAmounts zeroes the rows in place rather than removing them, so one call
    /// is enough.
    /// </summary>
    public void InitiateUI()
    {
        StrengthWinDistribution.Add(new int[3]);
        StrengthWinDistribution.Add(new int[3]);
        StrengthWinDistribution.Add(new int[3]);
    }
    /// <summary>
    /// Adds one to the ScorePanels slot equal to each result's total goals, reading the current
    /// count back from the panel text; totals above 6 match no case and are not counted. Because
    /// the count builds on the existing text, running this twice over the same Results without
    /// ResetAmounts counts each match twice.
    /// </summary>
    void SetAmountsOfResults()
    {
        int total;
        foreach (int[] result in Results)
        {
            total = result[0] + result[1];
            switch (total)
            {
                case 0:
                    int.TryParse(ScorePanels[0].text, out _parsedAmount);
                    ScorePanels[0].text = (_parsedAmount + 1).ToString();
                    break;
                case 1:
                    int.TryParse(ScorePanels[1].text, out _parsedAmount);
                    ScorePanels[1].text = (_parsedAmount + 1).ToString();
                    break;
                case 2:
                    int.TryParse(ScorePanels[2].text, out _parsedAmount);
                    ScorePanels[2].text = (_parsedAmount + 1).ToString();
                    break;
                case 3:
                    int.TryParse(ScorePanels[3].text, out _parsedAmount);
                    ScorePanels[3].text = (_parsedAmount + 1).ToString();
                    break;
                case 4:
                    int.TryParse(ScorePanels[4].text, out _parsedAmount);
                    ScorePanels[4].text = (_parsedAmount + 1).ToString();
                    break;
                case 5:
                    int.TryParse(ScorePanels[5].text, out _parsedAmount);
                    ScorePanels[5].text = (_parsedAmount + 1).ToString();
                    break;
                case 6:
                    int.TryParse(ScorePanels[6].text, out _parsedAmount);
                    ScorePanels[6].text = (_parsedAmount + 1).ToString();
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Adds one to the ResultPanels slot of each exact score, using the same read-and-increment on
    /// the panel text. Slots run by total goals, then from the highest first element down. For a
    /// score a-b with t = a + b, the slot is t(t+1)/2 + (t - a), so 2-1 gives 6 + 1 = 7 and 0-6
    /// gives 21 + 6 = 27. A score with more than six goals matches no branch.
    /// </summary>
    void SetResultDistribution()
    {
        foreach (int[] result in Results)
        {
            if ((result[0] == 0 && result[1] == 0))
            {
                int.TryParse(ResultPanels[0].text, out _parsedAmount);
                ResultPanels[0].text = (_parsedAmount + 1).ToString();
                // continue skips the remaining comparisons once the score's slot has been found.
                continue;
            }
            if ((result[0] == 1 && result[1] == 0))
            {
                int.TryParse(ResultPanels[1].text, out _parsedAmount);
                ResultPanels[1].text = (_parsedAmount + 1).ToString();
                continue;
            }
            if ((result[0] == 0 && result[1] == 1))
            {
                int.TryParse(ResultPanels[2].text, out _parsedAmount);
                ResultPanels[2].text = (_parsedAmount + 1).ToString();
                continue;
            }
            if ((result[0] == 2 && result[1] == 0))
            {
                int.TryParse(ResultPanels[3].text, out _parsedAmount);
                ResultPanels[3].text = (_parsedAmount + 1).ToString();
                continue;
            }
            if ((result[0] == 1 && result[1] == 1))
            {
                int.TryParse(ResultPanels[4].text, out _parsedAmount);
                ResultPanels[4].text = (_parsedAmount + 1).ToString();
                continue;
            }
            if ((result[0] == 0 && result[1] == 2))
            {
                int.TryParse(ResultPanels[5].text, out _parsedAmount);
                ResultPanels[5].text = (_parsedAmount + 1).ToString();
                continue;
            }
            if ((result[0] == 3 && result[1] == 0))
            {
                int.TryParse(ResultPanels[6].text, out _parsedAmount);
                ResultPanels[6].text = (_parsedAmount + 1).ToString();
                continue;
            }
            if ((result[0] == 2 && result[1] == 1))
            {
                int.TryParse(ResultPanels[7].text, out _parsedAmount);
                ResultPanels[7].text = (_parsedAmount + 1).ToString();
                continue;
            }
            if ((result[0] == 1 && result[1] == 2))
            {
                int.TryParse(ResultPanels[8].text, out _parsedAmount);
                ResultPanels[8].text = (_parsedAmount + 1).ToString();
                continue;
            }
            if ((result[0] == 0 && result[1] == 3))
            {
                int.TryParse(ResultPanels[9].text, out _parsedAmount);
                ResultPanels[9].text = (_parsedAmount + 1).ToString();
                continue;
            }
            if ((result[0] == 4 && result[1] == 0))
            {
                int.TryParse(ResultPanels[10].text, out _parsedAmount);
                ResultPanels[10].text = (_parsedAmount + 1).ToString();
                continue;
            }
            if ((result[0] == 3 && result[1] == 1))
            {
                int.TryParse(ResultPanels[11].text, out _parsedAmount);
                ResultPanels[11].text = (_parsedAmount + 1).ToString();
                continue;
            }
            if ((result[0] == 2 && result[1] == 2))
            {
                int.TryParse(ResultPanels[12].text, out _parsedAmount);
                ResultPanels[12].text = (_parsedAmount + 1).ToString();
                continue;
            }
            if ((result[0] == 1 && result[1] == 3))
            {
                int.TryParse(ResultPanels[13].text, out _parsedAmount);
                ResultPanels[13].text = (_parsedAmount + 1).ToString();
                continue;
            }
            if ((result[0] == 0 && result[1] == 4))
            {
                int.TryParse(ResultPanels[14].text, out _parsedAmount);
                ResultPanels[14].text = (_parsedAmount + 1).ToString();
                continue;
            }
            if ((result[0] == 5 && result[1] == 0))
            {
                int.TryParse(ResultPanels[15].text, out _parsedAmount);
                ResultPanels[15].text = (_parsedAmount + 1).ToString();
                continue;
            }
            if ((result[0] == 4 && result[1] == 1))
            {
                int.TryParse(ResultPanels[16].text, out _parsedAmount);
                ResultPanels[16].text = (_parsedAmount + 1).ToString();
                continue;
            }
            if ((result[0] == 3 && result[1] == 2))
            {
                int.TryParse(ResultPanels[17].text, out _parsedAmount);
                ResultPanels[17].text = (_parsedAmount + 1).ToString();
                continue;
            }
            if ((result[0] == 2 && result[1] == 3))
            {
                int.TryParse(ResultPanels[18].text, out _parsedAmount);
                ResultPanels[18].text = (_parsedAmount + 1).ToString();
                continue;
            }
            if ((result[0] == 1 && result[1] == 4))
            {
                int.TryParse(ResultPanels[19].text, out _parsedAmount);
                ResultPanels[19].text = (_parsedAmount + 1).ToString();
                continue;
            }
            if ((result[0] == 0 && result[1] == 5))
            {
                int.TryParse(ResultPanels[20].text, out _parsedAmount);
                ResultPanels[20].text = (_parsedAmount + 1).ToString();
                continue;
            }
            if ((result[0] == 6 && result[1] == 0))
            {
                int.TryParse(ResultPanels[21].text, out _parsedAmount);
                ResultPanels[21].text = (_parsedAmount + 1).ToString();
                continue;
            }
            if ((result[0] == 5 && result[1] == 1))
            {
                int.TryParse(ResultPanels[22].text, out _parsedAmount);
                ResultPanels[22].text = (_parsedAmount + 1).ToString();
                continue;
            }
            if ((result[0] == 4 && result[1] == 2))
            {
                int.TryParse(ResultPanels[23].text, out _parsedAmount);
                ResultPanels[23].text = (_parsedAmount + 1).ToString();
                continue;
            }
            if ((result[0] == 3 && result[1] == 3))
            {
                int.TryParse(ResultPanels[24].text, out _parsedAmount);
                ResultPanels[24].text = (_parsedAmount + 1).ToString();
                continue;
            }
            if ((result[0] == 2 && result[1] == 4))
            {
                int.TryParse(ResultPanels[25].text, out _parsedAmount);
                ResultPanels[25].text = (_parsedAmount + 1).ToString();
                continue;
            }
            if ((result[0] == 1 && result[1] == 5))
            {
                int.TryParse(ResultPanels[26].text, out _parsedAmount);
                ResultPanels[26].text = (_parsedAmount + 1).ToString();
                continue;
            }
            if ((result[0] == 0 && result[1] == 6))
            {
                int.TryParse(ResultPanels[27].text, out _parsedAmount);
                ResultPanels[27].text = (_parsedAmount + 1).ToString();
                continue;
            }
        }
    }    

    /// <summary>
    /// Writes, for each strength group, the number of draws, home wins and away wins, each with its
    /// share of that group's matches; for example, 4 home wins out of 10 home-strong matches shows
    /// "4 || 0.40". A group with no matches is skipped, which avoids dividing by zero and leaves
    /// that group's panels at their previous text.
    /// </summary>
    void SetHomeAwayDrawCounter()
    {
        if (_equalStrong != 0)
        {
            _panelText = "";
            _panelText += StrengthWinDistribution[0][0].ToString();
            _panelText += " || ";
            _panelText += string.Format("{0:0.00}", (float)StrengthWinDistribution[0][0] / (float)_equalStrong);
            CounterPanelsEqual[0].text = _panelText;

            _panelText = "";
            _panelText += StrengthWinDistribution[0][1].ToString();
            _panelText += " || ";
            _panelText += string.Format("{0:0.00}", (float)StrengthWinDistribution[0][1] / (float)_equalStrong);
            CounterPanelsEqual[1].text = _panelText;

            _panelText = "";
            _panelText += StrengthWinDistribution[0][2].ToString();
            _panelText += " || ";
            _panelText += string.Format("{0:0.00}", (float)StrengthWinDistribution[0][2] / (float)_equalStrong);
            CounterPanelsEqual[2].text = _panelText;
        }

        if (_homeStrong != 0)
        {
            _panelText = "";
            _panelText += StrengthWinDistribution[1][0].ToString();
            _panelText += " || ";
            _panelText += string.Format("{0:0.00}", (float)StrengthWinDistribution[1][0] / (float)_homeStrong);
            CounterPanelsHomeStrong[0].text = _panelText;

            _panelText = "";
            _panelText += StrengthWinDistribution[1][1].ToString();
            _panelText += " || ";
            _panelText += string.Format("{0:0.00}", (float)StrengthWinDistribution[1][1] / (float)_homeStrong);
            CounterPanelsHomeStrong[1].text = _panelText;

            _panelText = "";
            _panelText += StrengthWinDistribution[1][2].ToString();
            _panelText += " || ";
            _panelText += string.Format("{0:0.00}", (float)StrengthWinDistribution[1][2] / (float)_homeStrong);
            CounterPanelsHomeStrong[2].text = _panelText;
        }

        if (_awayStrong != 0)
        {
            _panelText = "";
            _panelText += StrengthWinDistribution[2][0].ToString();
            _panelText += " || ";
            _panelText += string.Format("{0:0.00}", (float)StrengthWinDistribution[2][0] / (float)_awayStrong);
            CounterPanelsAwayStrong[0].text = _panelText;

            _panelText = "";
            _panelText += StrengthWinDistribution[2][1].ToString();
            _panelText += " || ";
            _panelText += string.Format("{0:0.00}", (float)StrengthWinDistribution[2][1] / (float)_awayStrong);
            CounterPanelsAwayStrong[1].text = _panelText;

            _panelText = "";
            _panelText += StrengthWinDistribution[2][2].ToString();
            _panelText += " || ";
            _panelText += string.Format("{0:0.00}", (float)StrengthWinDistribution[2][2] / (float)_awayStrong);
            CounterPanelsAwayStrong[2].text = _panelText;
        }
    }

    /// <summary>
    /// Shows each strength group's match count and its share of all entries in Results; for
    /// example, 25 equal matches out of 100 results gives "25 || 0.25". The figures only agree when
    /// Results holds one entry for each match passed to UIChecksAndDistribution.
    /// </summary>
    void SetStrongTeamPanels()
    {
        _panelText = "";
        _panelText += _equalStrong.ToString();
        _panelText += " || ";
        _panelText += string.Format("{0:0.00}", (float)_equalStrong / (float)Results.Count);
        StrongTeamPanels[0].text = _panelText;

        _panelText = "";
        _panelText += _homeStrong.ToString();
        _panelText += " || ";
        _panelText += string.Format("{0:0.00}", (float)_homeStrong / (float)Results.Count);
        StrongTeamPanels[1].text = _panelText;

        _panelText = "";
        _panelText += _awayStrong.ToString();
        _panelText += " || ";
        _panelText += string.Format("{0:0.00}", (float)_awayStrong / (float)Results.Count);
        StrongTeamPanels[2].text = _panelText;
    }

    /// <summary>
    /// Writes each phase's goal count and its share of TotalGoals; when TotalGoals is zero, 0 is
    /// written instead of dividing. The loop length comes from the panel array, so
    /// AmountOfGoalsPerPhase needs at least as many entries as there are panels.
    /// </summary>
    void SetPhaseGoalDistributionPanels()
    {
        for (int i = 0; i < PhaseGoalDistributionPanels.Length; i++)
        {
            _panelText = "";
            _panelText += AmountOfGoalsPerPhase[i].ToString();
            _panelText += " || ";
            if (TotalGoals != 0)
            {
                _panelText += string.Format("{0:0.00}", (float)AmountOfGoalsPerPhase[i] / (float)TotalGoals);
            }
            else {
                // 0f.ToString() yields "0", not "0.00", so a run with no goals shows the shorter
                // share text.
                _panelText += 0f.ToString();
            }
            PhaseGoalDistributionPanels[i].text = _panelText;
        }
    }

    /// <summary>
    /// Same layout as the goal panels, using the chance count of each phase with TotalGoalChances
    /// as the denominator and the same zero fallback.
    /// </summary>
    void SetPhaseGoalChanceDistributionPanels()
    {
        for (int i = 0; i < PhaseGoalChanceDistributionPanels.Length; i++)
        {
            _panelText = "";
            _panelText += AmountOfGoalChancesPerPhase[i].ToString();
            _panelText += " || ";
            if (TotalGoalChances != 0)
            {
                _panelText += string.Format("{0:0.00}", (float)AmountOfGoalChancesPerPhase[i] / (float)TotalGoalChances);
            }
            else
            {
                _panelText += 0f.ToString();
            }
            PhaseGoalChanceDistributionPanels[i].text = _panelText;
        }
    }

    void SetTotalGoals()
    {
        TotalScroedGoalsPanel.text = TotalGoals.ToString();
    }

    /// <summary>
    /// Maps a score to a column of StrengthWinDistribution: 0 for a draw, 1 when the first argument
    /// is higher, 2 otherwise. For example, 2-2 gives 0, 3-1 gives 1 and 0-1 gives 2.
    /// </summary>
    int SetResult(int homeGoals, int awayGoals)
    {
        if (homeGoals == awayGoals)
        {
            return 0;
        }
        else if (homeGoals > awayGoals)
        {
            return 1;
        }
        else
        {
            return 2;
        }
    }

    /// <summary>
    /// Writes goals at index 0 and chances at index 1 for each half, with their shares of the match
    /// totals; for example, 12 first-half goals out of 30 shows "12 || 0.40". The half counts come
    /// from UISetGoalChanceHalfDistribution. A zero total appends 0f, which string concatenation
    /// renders as "0".
    /// </summary>
    void SetHalfTimeDistributionPnels()
    {
        _panelText = "";
        _panelText += GoalsFirstHalf.ToString();
        _panelText += " || ";
        if (TotalGoals != 0)
            _panelText += string.Format("{0:0.00}", (float)GoalsFirstHalf/(float)TotalGoals);
        else
            _panelText += 0f;
        FirstHalfDistributionPanel[0].text = _panelText;

        _panelText = "";
        _panelText += GoalsSecondHalf.ToString();
        _panelText += " || ";
        if (TotalGoals != 0)
            _panelText += string.Format("{0:0.00}", (float)GoalsSecondHalf / (float)TotalGoals);
        else
            _panelText += 0f;
        SecondHalfDistributionPanel[0].text = _panelText;

        _panelText = "";
        _panelText += ChancesFirstHalf.ToString();
        _panelText += " || ";
        if (TotalGoalChances != 0)
            _panelText += string.Format("{0:0.00}", (float)ChancesFirstHalf / (float)TotalGoalChances);
        else
            _panelText += 0f;
        FirstHalfDistributionPanel[1].text = _panelText;

        _panelText = "";
        _panelText += ChancesSecondHalf.ToString();
        _panelText += " || ";
        if (TotalGoalChances != 0)
            _panelText += string.Format("{0:0.00}", (float)ChancesSecondHalf / (float)TotalGoalChances);
        else
            _panelText += 0f;
        SecondHalfDistributionPanel[1].text = _panelText;
    }

    /// <summary>
    /// Builds one line per half for goals and one for chances, splitting each half's total into
    /// strong, weak and equal parts with their shares. First-half figures arrive as arguments.
    /// Second-half strong and equal counts come from fields, and the second-half total is the
    /// overall total minus the first half, so TotalGoals 30 with 12 in the first half leaves 18.
    /// </summary>
    void SetAverageGoalsAndChancesOfStrongTeam(int strongGoalsFirstHalf, int strongChancesFirstHalf, 
                                                int equalGoalsFirstHalf, int equalChancesFirstHalf,
                                                int totalGoalsFirstHalf, int totalChancesFirstHalf)
    {
        int goalsSecondHalf = TotalGoals - totalGoalsFirstHalf;
        int chancesSecondHalf = TotalGoalChances - totalChancesFirstHalf;

        // Each share falls back to 0 when its half total is zero, so no division by zero reaches
        // the panels.
        float strongGoalAverageSecondHalf = goalsSecondHalf != 0 ? (float)TotalStrongTeamGoalsSecondHalf / (float)goalsSecondHalf : 0;
        float equalGoalAverageSecondHalf = goalsSecondHalf != 0 ? (float)TotalEqualGoalsSecondHalf / (float)goalsSecondHalf : 0;

        float strongGoalAverageFirstHalf = totalGoalsFirstHalf != 0 ? (float)strongGoalsFirstHalf / (float)totalGoalsFirstHalf : 0;
        float equalGoalAverageFirstHalf = totalGoalsFirstHalf != 0 ? (float)equalGoalsFirstHalf / (float)totalGoalsFirstHalf : 0;

        float strongChanceAverageFirstHalf = totalChancesFirstHalf != 0 ? (float)strongChancesFirstHalf / (float)totalChancesFirstHalf : 0;
        float equalChanceAveragefirstHalf = totalChancesFirstHalf != 0 ? (float)equalChancesFirstHalf / (float)totalChancesFirstHalf : 0;

        float strongChanceAverageSecondhalf = chancesSecondHalf != 0 ? (float)TotalStrongTeamChancesSecondHalf / (float)chancesSecondHalf : 0;
        float equalChanceAveragesecondHalf = chancesSecondHalf != 0 ? (float)TotalEqualChancesSecondHalf / (float)chancesSecondHalf : 0;

        // The weak count is the half total minus the strong and equal counts, and its share is 1
        // minus the strong and equal shares; for example, 12 goals with 9 strong and none equal
        // gives Weak 3 = 0.25. Equal is appended straight after with no separator.
        _panelText = "Strong: ";
        _panelText += strongGoalsFirstHalf.ToString();
        _panelText += " = ";
        if (totalGoalsFirstHalf != 0)
            _panelText += string.Format("{0:0.00}", strongGoalAverageFirstHalf);
        else
            _panelText += 0f;
        _panelText += " || ";
        _panelText += "Weak: ";
        _panelText += (totalGoalsFirstHalf - strongGoalsFirstHalf - equalGoalsFirstHalf).ToString();
        _panelText += " = ";
        if (totalGoalsFirstHalf != 0)
            _panelText += string.Format("{0:0.00}", 1 - strongGoalAverageFirstHalf - equalGoalAverageFirstHalf);
        else
            _panelText += 0f;
        _panelText += "Equal: ";
        _panelText += equalGoalsFirstHalf.ToString();
        _panelText += " = ";
        if (totalGoalsFirstHalf != 0)
            _panelText += string.Format("{0:0.00}", equalGoalAverageFirstHalf);
        else
            _panelText += 0f;
        StrongWeakGoalsHalfsPanel[0].text = _panelText;

        _panelText = "Strong: ";
        _panelText += TotalStrongTeamGoalsSecondHalf.ToString();
        _panelText += " = ";
        if (goalsSecondHalf != 0)
            _panelText += string.Format("{0:0.00}", strongGoalAverageSecondHalf);
        else
            _panelText += 0f;
        _panelText += " || ";
        _panelText += "Weak: ";
        _panelText += (goalsSecondHalf - TotalStrongTeamGoalsSecondHalf - TotalEqualGoalsSecondHalf).ToString();
        _panelText += " = ";
        if (goalsSecondHalf != 0)
            _panelText += string.Format("{0:0.00}", 1 - strongGoalAverageSecondHalf - equalGoalAverageSecondHalf);
        else
            _panelText += 0f;
        _panelText += "Equal: ";
        _panelText += TotalEqualGoalsSecondHalf.ToString();
        _panelText += " = ";
        if (goalsSecondHalf != 0)
            _panelText += string.Format("{0:0.00}", equalGoalAverageSecondHalf);
        else
            _panelText += 0f;
        StrongWeakGoalsHalfsPanel[1].text = _panelText;

        ///////////////////////////////////////// Chances half set
        _panelText = "Strong: ";
        _panelText += strongChancesFirstHalf.ToString();
        _panelText += " = ";
        if (totalChancesFirstHalf != 0)
            _panelText += string.Format("{0:0.00}", strongChanceAverageFirstHalf);
        else
            _panelText += 0f;
        _panelText += " || ";
        _panelText += "Weak: ";
        _panelText += (totalChancesFirstHalf - strongChancesFirstHalf - equalChancesFirstHalf).ToString();
        _panelText += " = ";
        if (totalChancesFirstHalf != 0)
            _panelText += string.Format("{0:0.00}", 1 - strongChanceAverageFirstHalf - equalChanceAveragefirstHalf);
        else
            _panelText += 0f;
        _panelText += "Equal: ";
        _panelText += equalChancesFirstHalf.ToString();
        _panelText += " = ";
        if (totalChancesFirstHalf != 0)
            _panelText += string.Format("{0:0.00}", equalChanceAveragefirstHalf);
        else
            _panelText += 0f;
        StrongWeakChancesHalfsPanel[0].text = _panelText;

        _panelText = "Strong: ";
        _panelText += TotalStrongTeamChancesSecondHalf.ToString();
        _panelText += " = ";
        if (chancesSecondHalf != 0)
            _panelText += string.Format("{0:0.00}", strongChanceAverageSecondhalf);
        else
            _panelText += 0f;
        _panelText += " || ";
        _panelText += "Weak: ";
        _panelText += (chancesSecondHalf - TotalStrongTeamChancesSecondHalf - TotalEqualChancesSecondHalf).ToString();
        _panelText += " = ";
        if (chancesSecondHalf != 0)
            _panelText += string.Format("{0:0.00}", 1 - strongChanceAverageSecondhalf - equalChanceAveragesecondHalf);
        else
            _panelText += 0f;
        _panelText += "Equal: ";
        _panelText += TotalEqualChancesSecondHalf.ToString();
        _panelText += " = ";
        if (chancesSecondHalf != 0)
            _panelText += string.Format("{0:0.00}", equalChanceAveragesecondHalf);
        else
            _panelText += 0f;
        StrongWeakChancesHalfsPanel[1].text = _panelText;
    }

    //Reset amounts
    public void ResetAmounts()
    {
        // Sets the shown and stored counts back to zero before a new batch. Panel texts become
        // "0", which the read-and-increment setters count up from, and the integer counters,
        // totals and phase arrays are cleared.
        ResetText(ScorePanels);

        ResetText(ResultPanels);

        ResetText(CounterPanelsEqual);
        ResetText(CounterPanelsHomeStrong);
        ResetText(CounterPanelsAwayStrong);

        ResetText(StrongTeamPanels);

        ResetText(PhaseGoalDistributionPanels);
        ResetText(PhaseGoalChanceDistributionPanels);

        ResetText(FirstHalfDistributionPanel);
        ResetText(SecondHalfDistributionPanel);

        ResetText(StrongWeakChancesHalfsPanel);

        for (int i = 0; i < AmountOfGoalsPerPhase.Length; i++)
        {
            AmountOfGoalsPerPhase[i] = 0;
        }

        for (int i = 0; i < AmountOfGoalChancesPerPhase.Length; i++)
        {
            AmountOfGoalChancesPerPhase[i] = 0;
        }

        TotalScroedGoalsPanel.text = "0";

        _parsedAmount = 0;

        _equalStrong = 0;
        _homeStrong = 0;
        _awayStrong = 0;

        TotalGoals = 0;
        TotalGoalsFirstHalf = 0;
        TotalChancesFirstHalf = 0;
        TotalGoalChances = 0;

        _panelText = "";

        GoalsFirstHalf = 0;
        GoalsSecondHalf = 0;

        ChancesFirstHalf = 0;
        ChancesSecondHalf = 0;

        TotalStrongTeamGoalsFirstHalf = 0;
        TotalStrongTeamGoalChancesFirstHalf = 0;
        TotalEqualGoalsFirstHalf = 0;
        TotalEqualChancesFirstHalf = 0;
        TotalStrongTeamGoalsSecondHalf = 0;
        TotalStrongTeamChancesSecondHalf = 0;
        TotalEqualGoalsSecondHalf = 0;
        TotalEqualChancesSecondHalf = 0;
        // Zeroes the rows in place so they stay in the list and InitiateUI does not need to run
        // again.
        foreach (int[] item in StrengthWinDistribution)
        {
            for (int i = 0; i < item.Length; i++)
            {
                item[i] = 0;
            }
        }
    }
    /// <summary>
    /// Writes "0" to each panel in the array. Every element must be assigned, because setting text
    /// on an unassigned element throws.
    /// </summary>
    void ResetText(Text[] panelTexts)
    {
        foreach (Text panel in panelTexts)
        {
            panel.text = "0";
        }
    }

    /// <summary>
    /// Records one match by raising the count of the stronger side's group and the matching cell of
    /// StrengthWinDistribution. Any StrongTeam value other than HomeTeam or AwayTeam counts as
    /// equal. For example, a home-strong match ending 1-1 raises _homeStrong and row 1, column 0.
    /// </summary>
    public void UIChecksAndDistribution(int homeGoals, int awayGoals, StrongTeam strongerTeam)
    {
        int row = 0;
        
        if (strongerTeam == StrongTeam.HomeTeam)
        {
            row = 1;
            _homeStrong++;
        }
        else if (strongerTeam == StrongTeam.AwayTeam)
        {
            row = 2;
            _awayStrong++;
        }
        else
        {
            row = 0;
            _equalStrong++;
        }
        StrengthWinDistribution[row][SetResult(homeGoals, awayGoals)]++;
    }

    /// <summary>
    /// Adds one to the slot of the first phase whose MaxSecond is at or after currentSecond,
    /// checking phases 0 to 5 in order. Phases must be sorted by rising MaxSecond, and the list
    /// must reach as far as the check goes, or indexing it throws. With MaxSecond values 900, 1800
    /// and so on, a second of 1000 raises slot 1. A second beyond phases[5].MaxSecond changes
    /// nothing.
    /// </summary>
    public void UICheckForGoalAndChancePhaseDistribution(int currentSecond, List<GamePhase> phases, ref int[] goalsOrChances) 
    {
        if (currentSecond <= phases[0].MaxSecond)
        {
            goalsOrChances[0]++;
        }
        else if (currentSecond > phases[0].MaxSecond && currentSecond <= phases[1].MaxSecond)
        {
            goalsOrChances[1]++;
        }
        else if (currentSecond > phases[1].MaxSecond && currentSecond <= phases[2].MaxSecond)
        {
            goalsOrChances[2]++;
        }
        else if (currentSecond > phases[2].MaxSecond && currentSecond <= phases[3].MaxSecond)
        {
            goalsOrChances[3]++;
        }
        else if (currentSecond > phases[3].MaxSecond && currentSecond <= phases[4].MaxSecond)
        {
            goalsOrChances[4]++;
        }
        else if (currentSecond > phases[4].MaxSecond && currentSecond <= phases[5].MaxSecond)
        {
            goalsOrChances[5]++;
        }
    }
    
    /// <summary>
    /// Stores both halves from the second-half and overall figures, deriving the first half by
    /// subtraction; for example, 30 total goals with 18 in the second half gives 12 first-half
    /// goals.
    /// </summary>
    public void UISetGoalChanceHalfDistribution(int goalsSecondHalf, int chancesSecondHalf, int totalGoals, int totalChances)
    {
        GoalsFirstHalf = totalGoals - goalsSecondHalf;
        GoalsSecondHalf = goalsSecondHalf;

        ChancesFirstHalf = totalChances - chancesSecondHalf;
        ChancesSecondHalf = chancesSecondHalf;
    }

    /// <summary>
    /// Writes every panel from the current counters. SetAmountsOfResults and SetResultDistribution
    /// add onto their panels' current text, while the other setters replace their text, so the
    /// first two depend on ResetAmounts having run before a fresh batch.
    /// </summary>
    public void UICallSetterMethods()
    {
        SetAmountsOfResults();
        SetResultDistribution();
        SetStrongTeamPanels();
        SetHomeAwayDrawCounter();
        SetPhaseGoalDistributionPanels();
        SetPhaseGoalChanceDistributionPanels();
        SetHalfTimeDistributionPnels();
        SetAverageGoalsAndChancesOfStrongTeam(TotalStrongTeamGoalsFirstHalf, TotalStrongTeamGoalChancesFirstHalf,
                                              TotalEqualGoalsFirstHalf, TotalEqualChancesFirstHalf,
                                              TotalGoalsFirstHalf, TotalChancesFirstHalf);
    }
}
