/*
 * Groups training weeks under a display name. A new set starts with twenty fresh TrainingWeek
 * instances, each with its index appended to its name, and passes each one to
 * RandomizeUnitsInSlots.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TrainingWeekSet
{
    public string name = "Standard Set 1";

    [SerializeField]
    private List<TrainingWeek> _weeks;
    public List<TrainingWeek> Weeks { get { return _weeks; } set { _weeks = value; } }

    public TrainingWeekSet()
    {
        _weeks = new List<TrainingWeek>();
        for (int i = 0; i < 20; i++)
        {
            _weeks.Add(ScriptableObject.CreateInstance<TrainingWeek>());
            _weeks[i].name += ": " + i;
            RandomizeUnitsInSlots(_weeks[i]);
        }
    }

    void RandomizeUnitsInSlots(TrainingWeek week)
    {
    }
}
