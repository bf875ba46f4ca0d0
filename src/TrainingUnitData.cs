/*
 * Serializable reference to a training unit that stores only its type and looks up the asset when
 * Unit is read.
 */
using Newtonsoft.Json;

[System.Serializable]
public class TrainingUnitData
{
    public TrainingIDSystem.TrainingUnits _unitType;

    /// <summary>
    /// JsonIgnore keeps the asset out of JSON, so only _unitType is saved; the setter copies the
    /// type from the given unit.
    /// </summary>
    [JsonIgnore]
    public TrainingUnit Unit
    {
        get
        {
            return GetUnitByType(_unitType);
        }
        set
        {
            _unitType = value.UnitType;
        }
    }

    /// <summary>
    /// Searches AllTrainingUnits for the first unit of the given type. SelectedTacticStyle is
    /// resolved again to the unit for a play style: the user's selection when no coach is given,
    /// otherwise the coach's. Logs an error and returns null when no unit matches.
    /// </summary>
    public TrainingUnit GetUnitByType(TrainingIDSystem.TrainingUnits unitType, Coach coach = null)
    {
        foreach (var unit in GameDesignData.Training.AllTrainingUnits)
        {
            if (unit.UnitType == unitType)
            {
                if(unit.UnitType == TrainingIDSystem.TrainingUnits.SelectedTacticStyle)
                {
                    if (coach == null)
                    {
                        return GetUnitByType(TrainingIDSystem.GetUnitByPlayStyle(GameManager.Instance.GetCurrentUser().userSettings.SelectedPlayStyle));
                    }
                    else
                    {
                        return GetUnitByType(TrainingIDSystem.GetUnitByPlayStyle(coach.PlayStyle.PlayStyleType));
                    }
                }
                return unit;
            }
        }

        UnityEngine.Debug.LogError("Unit Type does not exist! Missing in GameDesignData? GameMenuScene>Settings>GameDesignData>Training>AllTrainingUnits");
        return null;
    }
}
