/*
 * Estimates the stoppage time of each match half and schedules the overtime actions into it.
 * During a half, UpdateOvertime adds to _overtime for each goal, injury or substitution. Once per
 * half, ReturnOvertime rounds the total to whole minutes and gives every queued overtime action
 * its own minute after that half's regular end. It then resets the total for the next half.
 */
using Enums.MatchEngine;
using static StateMachines.MatchViewStates.UpdateLiveFeed;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using System.Linq;
using System;

[System.Serializable]
public class ME_OvertimeModule
{
    [SerializeField]
    float _overtime;
    [SerializeField]
    float _goalDelay = 0.5f;
    [SerializeField]
    float _substitutionDelay = 0.5f;
    [SerializeField]
    float _injuryDelay = 1f;
    int _start;
    int _end;
    int _roll;

    public void UpdateOvertime(ActionType type)
    {
        switch (type)
        {
            case ActionType.Goal:
                AddGoalDelay();
                break;
            case ActionType.Injury:
                AddInjuryDelay();
                break;
            case ActionType.Substitution:
                AddSubstitutionDelay();
                break;
            default:
                UnityEngine.Debug.Log("Action not eligible for overtime calculation.");
                break;
        }
    }

    public int ReturnOvertime(MatchEngineProcessor processor, MatchHalf halftime)
    {
        if (processor.OvertimeMatchActions[halftime].Count > 0)
        {
            // Raises the total to at least the number of queued actions, so that after rounding
            // each action has a distinct minute; e.g. 1.5 minutes with 3 actions becomes 3.
            _overtime = processor.OvertimeMatchActions[halftime].Count > _overtime ? processor.OvertimeMatchActions[halftime].Count: _overtime;
            DistributeTimeOfActionsOvertime(processor, halftime);
        }

        // The total is rounded before the reset, and the reset makes the next half start from
        // zero.
        var ret = Mathf.RoundToInt(_overtime);
        _overtime = 0;
        return ret;
    }

    private void DistributeTimeOfActionsOvertime(MatchEngineProcessor processor, MatchHalf halfTime)
    {
        // The first half starts after MatchHalfTimeMinute, the second after MatchEndingMinute, and
        // the first extra half after MatchEndingMinute plus half of ExtraTimeDuration (integer
        // division). Any other half starts after the full extra time; e.g. a half-time minute of
        // 45 gives minutes 46 onward.
        _start = halfTime == MatchHalf.ExtraTimeFirstHalf ? processor.MatchEndingMinute + processor.ExtraTimeDuration / 2 + 1 : halfTime == MatchHalf.SecondHalf ?  processor.MatchEndingMinute + 1 : halfTime == MatchHalf.FirstHalf ? processor.MatchHalfTimeMinute + 1 : processor.MatchEndingMinute + processor.ExtraTimeDuration + 1;
        _end = _start + Mathf.RoundToInt(_overtime) - 1;

        List<int> slotList = new List<int>();
        for (int j = _start; j <= _end; j++)
            slotList.Add(j);

        foreach (var action in processor.OvertimeMatchActions[halfTime])
        {
            _roll = UnityEngine.Random.Range(0, slotList.Count); 

            if (action is FoulRecord && (action as FoulRecord).ResultIsYellowRedCard)
                _roll = slotList.Count - 1;

            // Each chosen minute is removed from the list, so no two actions share one. The minute
            // is stored as a slot index; e.g. minute 46 with 4 slots per minute gives slot 183.
            processor.OvertimeOfAction.Add(slotList[_roll] * processor.SlotsPerMinute - 1);
            slotList.RemoveAt(_roll);
        }

        processor.OvertimeOfAction = processor.OvertimeOfAction.OrderBy(x => x).ToList();
    }


    private void AddGoalDelay()
    {
        // With the default base of 0.5 and an offset in [-0.5, 1], a goal adds between 0 and 1.5
        // minutes.
        _overtime += (_goalDelay + UnityEngine.Random.Range(-0.5f, 1f));
    }

    private void AddSubstitutionDelay()
    {
        _overtime += _substitutionDelay;
    }

    private void AddInjuryDelay()
    {
        _overtime += _injuryDelay;
    }
}
