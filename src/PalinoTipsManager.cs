/*
 * Keeps the registered tip boxes and moves them with the turn cycle: at turn start, on Sundays
 * only, each hidden box refreshes its message and moves up; at turn end, each visible box moves
 * down. Boxes join through RegisterPalinoTips and are never removed from the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable CC0021
public class PalinoTipsManager : MonoBehaviour
{
    private List<PalinoTipsBox> _palinoTipsBoxes = new List<PalinoTipsBox>();

    public void OnTurnStart()
    {
        foreach (var t in _palinoTipsBoxes)
        {
            if (!GameManager.Instance.Calendar.GetCurrentDate().GetDayOfWeek().Equals(DayOfWeek.Sunday) || !t.TipIsHidden) continue;
            t.RefreshMessage();
            t.MoveMessageBoxUp();
        }
    }

    public void OnTurnEnd()
    {
        foreach (var t in _palinoTipsBoxes)
        {
            if (t.TipIsHidden == false)
            {
                t.MoveMessageBoxDown();
            }
        }
    }

    public void RegisterPalinoTips(PalinoTipsBox palinoTipsBox)
    {
        _palinoTipsBoxes.Add(palinoTipsBox);
    }
}
