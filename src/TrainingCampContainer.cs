/*
 * Collection of camp content whose Camps list is refilled from the game design data at game start.
 */
using System.Collections.Generic;
using FenteRex.SOPackages;
using UnityEngine;

[CreateAssetMenu(fileName = "new TrainingCamp Container", menuName = "Anstoss/Training/Camp/TrainingCampContainer")]
public class TrainingCampContainer : Container
{
    public enum CampCondition
    {
        Scandalous = 0,
        Bad = 1,
        Acceptable = 2,
        Good = 3,
        Perfect = 4
    }

    public List<TrainingCamp> Camps = new List<TrainingCamp>();//Liste aller Camps in Group

    public void InitializeTrainingCampDictionary()//called at gamestart
    {
        // Clearing first keeps repeated calls from adding camps twice.
        Camps.Clear();

        // Counts this container's Contents but reads from GameDesignData.Training.TrainingCamps.
        // The as cast adds null for any entry that is not a TrainingCamp.
        for (int i = 0; i < Contents.Count; i++)
        {
            var element = GameDesignData.Training.TrainingCamps.Contents[i] as TrainingCamp;
            Camps.Add(element);
        }
    }
}
