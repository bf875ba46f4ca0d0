using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Club skill Progress is kept within -1 to 1 and moves in steps of 0.2, so ten successful rolls
/// take it from -1 to 1.
/// </summary>
public class TrainingClubSkillCalculator
{

    private System.Random rand;

    private Dictionary<int, List<TrainingUnit_Clubskill>> trainedUnitsPerClub = new Dictionary<int, List<TrainingUnit_Clubskill>>();

    public TrainingClubSkillCalculator()
    {

        // Seeding from the millisecond gives at most 1000 distinct sequences, and two instances
        // made in the same millisecond roll alike.
        rand = new System.Random(DateTime.Now.Millisecond);

    }

    /// <summary>
    /// Tries the gain skill points when training has been executed.
    /// </summary>
    /// <param name="clubToTrain">Club which has trained.</param>
    public void TryGainSkillPoints(Club clubToTrain, TrainingPlan tp)
    {
        TryGainSkillPoints(clubToTrain, tp.GetActualTrainingWeekForUse());
    }

    /// <summary>
    /// Tries the gain skill points when training has been executed.
    /// </summary>
    /// <param name="clubToTrain">Club which has trained.</param>
    public void TryGainSkillPoints(Club clubToTrain, TrainingWeek week)
    {        
        // Weeks without days neither gain nor overwrite the record of trained units used later for
        // loss.
        if(week.Days.Count == 0)
        {
            return;
        }
        
        var units = GetClubSkillTrainingUnits(clubToTrain, week);

        if(units != null)
        {
            foreach(var unit in units)
            {
                // With DailyClubSkillGain on, every trained unit always gains.
                if(ChanceRoll(SettingsService.Instance.DailyClubSkillGain ? 1f : unit.ClubSkillChance))
                {
                    clubToTrain.ClubSkills[unit.ClubSkillType].Progress += 0.2f;
                    clubToTrain.ClubSkills[unit.ClubSkillType].Progress = clubToTrain.ClubSkills[unit.ClubSkillType].Progress < -1.0f ? -1.0f : clubToTrain.ClubSkills[unit.ClubSkillType].Progress > 1.0f ? 1.0f : clubToTrain.ClubSkills[unit.ClubSkillType].Progress;
                }
            }

            // Only days with at least one club skill unit update the record; TryLoseSkillPoints
            // empties it once it has been used for the week's loss.
            trainedUnitsPerClub[clubToTrain.ID] = units;
        }        
    }

    /// <summary>
    /// Tries the Decrease skill points if we have untrained spots.
    /// </summary>
    /// <param name="club">Club.</param>
    public void TryLoseSkillPoints(Club club)
    {
        var units = GetUntrainedClubSkillUnits(club);

        if(units != null)
        {
            foreach (var unit in units)
            {
                // With WeeklyClubSkillLoss on, every untrained unit always loses.
                if(ChanceRoll(SettingsService.Instance.WeeklyClubSkillLoss ? 1f : unit.ClubSkillChanceLoss))
                {
                    club.ClubSkills[unit.ClubSkillType].Progress -= 0.2f;
                    club.ClubSkills[unit.ClubSkillType].Progress = club.ClubSkills[unit.ClubSkillType].Progress < -1.0f ? -1.0f : club.ClubSkills[unit.ClubSkillType].Progress > 1.0f ? 1.0f : club.ClubSkills[unit.ClubSkillType].Progress;
                }
            }
        }

        // A club that trains no club skill until the next loss keeps an empty record, so every
        // skill counts as untrained then.
        if (trainedUnitsPerClub.ContainsKey(club.ID))
        {
            trainedUnitsPerClub[club.ID] = new List<TrainingUnit_Clubskill>();
        }
    }

    private List<TrainingUnit_Clubskill> GetClubSkillTrainingUnits(Club clubToTrain, TrainingWeek tw)
    {
        List<TrainingUnit_Clubskill> retList = null;

        foreach (var u in tw.GetTrainingUnitsCurrentDay())
        {
            //Instatiate list only if relevant.
            if (u.Unit.GetType() == typeof(TrainingUnit_Clubskill))
            {
                if (retList == null)
                {
                    retList = new List<TrainingUnit_Clubskill>();
                }

                TrainingUnit_Clubskill tucs = null;
                
                // The user's club uses the planned unit as is; other clubs get the unit resolved
                // for their own coach.
                if (clubToTrain == GameManager.Instance.GetClubOfCurrentUser())
                {
                    tucs = (TrainingUnit_Clubskill)u.Unit;
                }
                else
                {
                    tucs = (TrainingUnit_Clubskill)u.GetUnitByType(u._unitType, clubToTrain.Coach);
                }

                retList.Add(tucs); 
            }
        }

        return retList;
    }

    private List<TrainingUnit_Clubskill> GetUntrainedClubSkillUnits(Club club)
    {
        //We can't loose skills if we haven't gained in the first place.
        if (!trainedUnitsPerClub.ContainsKey(club.ID))
        {
            return null;
        }

        List<TrainingUnit_Clubskill> retList = null;

        foreach (var u in GameDesignData.Training.AllTrainingUnits)
        {
            // SelectedTacticStyle never decays. Contains compares against the units recorded from
            // training, so other clubs' per-coach units only match if they equal the design-data
            // instance.
            if (u.GetType() == typeof(TrainingUnit_Clubskill) && u.UnitType != TrainingIDSystem.TrainingUnits.SelectedTacticStyle &&
                !trainedUnitsPerClub[club.ID].Contains(u))
            {
                if (retList == null)
                {
                    retList = new List<TrainingUnit_Clubskill>();
                }

                retList.Add((TrainingUnit_Clubskill)u);
            }
        }

        return retList;
    }

    private bool ChanceRoll(float chance)
    {
        // NextDouble is in [0, 1), so a chance of 1 always passes and 0 never does.
        if(rand.NextDouble() < chance)
        {
            return true;
        }

        return false;
    }
}
