/*
 * Builds the goalkeeper training-progress table, with one float for each skill ID from 0 through
 * 8, nine entries in all. Each entry is zeroed or copied from a supplied dictionary, and the range
 * ends just below the field range that starts at 9.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoalKeeperKickerSkills : KickerSkills
{
    //============= Constructor=================
    public GoalKeeperKickerSkills(int kickerId) : base(kickerId, SkillType.Goalkeeper)
    {
        _kickerTrainingProgress = new Dictionary<int, float>();
        _skillIDMinIndex = 0;
        _skillIDMaxIndex = 8;

        for (int i = _skillIDMinIndex; i <= _skillIDMaxIndex; i++)
        {
            _kickerTrainingProgress.Add(i, 0f);
        }
    }

    public GoalKeeperKickerSkills(int kickerId, Dictionary<int, float> trainingProgressValues) : base(kickerId, SkillType.Goalkeeper)
    {
        _kickerTrainingProgress = new Dictionary<int, float>();
        _skillIDMinIndex = 0;
        _skillIDMaxIndex = 8;

        if (null == trainingProgressValues)
        {
            Debug.LogError("Error: Training Progress values are empty for kicker skill object generation!");
        }

        for (int i = _skillIDMinIndex; i <= _skillIDMaxIndex; i++)
        {
            // Each key from 0 to 8 must exist in the supplied dictionary, or the indexer throws;
            // other keys are not copied.
            _kickerTrainingProgress.Add(i, trainingProgressValues[i]);
        }
    }
}
