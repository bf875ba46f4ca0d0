/*
 * Asset holding a list of training weeks.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "TrainingWeekList", menuName = "Anstoss/Training/Training Week List")]
public class TrainingWeekList : ScriptableObject
{
    public List<TrainingWeek> WeekList;
}
