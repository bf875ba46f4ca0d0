/*
 * Builds the training-progress table for the field skill type, with one float entry for each skill
 * ID from 9 through 24, sixteen entries in all. Each entry starts at zero or is copied from a
 * supplied dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public class FieldKickerSkills : KickerSkills
{
    //============= Constructor=================
    public FieldKickerSkills(int kickerId) : base(kickerId, SkillType.Field)
    {
        _skillIDMinIndex = 9;
        _skillIDMaxIndex = 24;

        _kickerTrainingProgress = new Dictionary<int, float>((_skillIDMaxIndex - _skillIDMinIndex));

        for (int i = _skillIDMinIndex; i <= _skillIDMaxIndex; i++)
        {
            _kickerTrainingProgress.Add(i, 0f);
        }
    }

    public FieldKickerSkills(int kickerId, Dictionary<int, float> trainingProgressValues) : base(kickerId, SkillType.Field)
    {
        _skillIDMinIndex = 9;
        _skillIDMaxIndex = 24;
        _kickerTrainingProgress = new Dictionary<int, float>((_skillIDMaxIndex - _skillIDMinIndex));

        if (null == trainingProgressValues)
        {
            Debug.LogError("Error: Training Progress values are empty for kicker skill object generation!");
        }

        for (int i = _skillIDMinIndex; i <= _skillIDMaxIndex; i++)
        {
            // The supplied dictionary must contain every key from 9 to 24, or the indexer throws;
            // any keys outside that range are not copied.
            _kickerTrainingProgress.Add(i, trainingProgressValues[i]);
        }
    }
}
