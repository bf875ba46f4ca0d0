/*
 * Loads field player and goalkeeper skill probability holders from two JSON files and hands out
 * fixed groups of their entries as lists. Each getter clears a shared scratch list, fills it with
 * its group in a set order and returns a new copy. Callers therefore own the returned list, and
 * later getter calls do not change it. The getters read the holders, so LoadJsonData or serialized
 * data must supply them first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class KickerSkillsConfig
{
    [SerializeField] private KickerSkillFieldPlayerProbabilityHolder _kickerSkillFieldPlayerProbabilityHolder;
    [SerializeField] private KickerSkillGoalkeeperProbabilityHolder _kickerSkillGoalkeeperProbabilityHolder;

    /// <summary>
    /// Scratch lists reused by every getter of the matching element type; their contents last only
    /// until the next such call.
    /// </summary>
    private List<KickerSkillFieldPlayer> _fieldKickerTempList = new List<KickerSkillFieldPlayer>();
    private List<KickerSkillGoalkeeper> _goalkeeperTempList = new List<KickerSkillGoalkeeper>();

    /// <summary>
    /// File names passed to ProbabilityConfigSerializationHelper, one per holder.
    /// </summary>
    private string _jsonFileNameFieldPlayer = "KickerSkillsFieldPlayerValues.Json";
    private string _jsonFileNameGoalkeeper = "KickerSkillsGoalkeeperValues.Json";

    public KickerSkillFieldPlayerProbabilityHolder KickerSkillFieldPlayerProbabilityHolder => _kickerSkillFieldPlayerProbabilityHolder;

    public KickerSkillGoalkeeperProbabilityHolder KickerSkillGoalkeeperProbabilityHolder => _kickerSkillGoalkeeperProbabilityHolder;

    /// <summary>
    /// Replaces both holders, goalkeeper first, overwriting whatever values were serialized in the
    /// inspector.
    /// </summary>
    public void LoadJsonData()
    {
        _kickerSkillGoalkeeperProbabilityHolder = ProbabilityConfigSerializationHelper.DeserializeData<KickerSkillGoalkeeperProbabilityHolder>(_jsonFileNameGoalkeeper);
        _kickerSkillFieldPlayerProbabilityHolder = ProbabilityConfigSerializationHelper.DeserializeData<KickerSkillFieldPlayerProbabilityHolder>(_jsonFileNameFieldPlayer);
    }

    /// <summary>
    /// Returns a one-entry list holding RunEndurance.
    /// </summary>
    public List<KickerSkillFieldPlayer> GetFreshnessFieldKickerSkillList()
    {
        _fieldKickerTempList.Clear();
        _fieldKickerTempList.Add(_kickerSkillFieldPlayerProbabilityHolder.RunEndurance);
        return new List<KickerSkillFieldPlayer>(_fieldKickerTempList);
    }

    /// <summary>
    /// Four goalkeeper chance skills, returned in the order they are added.
    /// </summary>
    public List<KickerSkillGoalkeeper> GetGoalkeeperChanceSkills()
    {
        _goalkeeperTempList.Clear();
        _goalkeeperTempList.Add(_kickerSkillGoalkeeperProbabilityHolder.BallControll);
        _goalkeeperTempList.Add(_kickerSkillGoalkeeperProbabilityHolder.FlyingBalls);
        _goalkeeperTempList.Add(_kickerSkillGoalkeeperProbabilityHolder.Dribbling);
        _goalkeeperTempList.Add(_kickerSkillGoalkeeperProbabilityHolder.QuickPass);

        return new List<KickerSkillGoalkeeper>(_goalkeeperTempList);
    }
    
    /// <summary>
    /// Four goalkeeper goal skills; this clears the same scratch list as GetGoalkeeperChanceSkills,
    /// which is harmless because only copies leave either method.
    /// </summary>
    public List<KickerSkillGoalkeeper> GetGoalkeeperGoalSkills()
    {
        _goalkeeperTempList.Clear();
        _goalkeeperTempList.Add(_kickerSkillGoalkeeperProbabilityHolder.GoodReflexes);
        _goalkeeperTempList.Add(_kickerSkillGoalkeeperProbabilityHolder.PenaltyBoxDomination);
        _goalkeeperTempList.Add(_kickerSkillGoalkeeperProbabilityHolder.RunOut);
        _goalkeeperTempList.Add(_kickerSkillGoalkeeperProbabilityHolder.Swiftness);

        return new List<KickerSkillGoalkeeper>(_goalkeeperTempList);
    }

    /// <summary>
    /// Ten field player chance skills; the order added here is the order callers receive.
    /// </summary>
    public List<KickerSkillFieldPlayer> GetFieldPlayerChanceSkills()
    {
        _fieldKickerTempList.Clear();
        _fieldKickerTempList.Add(_kickerSkillFieldPlayerProbabilityHolder.Dribbling);
        _fieldKickerTempList.Add(_kickerSkillFieldPlayerProbabilityHolder.Overseer);
        _fieldKickerTempList.Add(_kickerSkillFieldPlayerProbabilityHolder.Flanking);
        _fieldKickerTempList.Add(_kickerSkillFieldPlayerProbabilityHolder.DistanceShots);
        _fieldKickerTempList.Add(_kickerSkillFieldPlayerProbabilityHolder.TurnUp);
        _fieldKickerTempList.Add(_kickerSkillFieldPlayerProbabilityHolder.BallDefender);
        _fieldKickerTempList.Add(_kickerSkillFieldPlayerProbabilityHolder.CounterPressing);
        _fieldKickerTempList.Add(_kickerSkillFieldPlayerProbabilityHolder.Pressing);
        _fieldKickerTempList.Add(_kickerSkillFieldPlayerProbabilityHolder.TricksterGoalChance);
        _fieldKickerTempList.Add(_kickerSkillFieldPlayerProbabilityHolder.DuelGoalChanceRemoval);

        return new List<KickerSkillFieldPlayer>(_fieldKickerTempList);
    }
    
    /// <summary>
    /// Four field player goal skills, copied out like the other getters.
    /// </summary>
    public List<KickerSkillFieldPlayer> GetFieldPlayerGoalSkills()
    {
        _fieldKickerTempList.Clear();
        _fieldKickerTempList.Add(_kickerSkillFieldPlayerProbabilityHolder.StrongShot);
        _fieldKickerTempList.Add(_kickerSkillFieldPlayerProbabilityHolder.Swiftness);
        _fieldKickerTempList.Add(_kickerSkillFieldPlayerProbabilityHolder.Header);
        _fieldKickerTempList.Add(_kickerSkillFieldPlayerProbabilityHolder.GoalSenses);

        return new List<KickerSkillFieldPlayer>(_fieldKickerTempList);
    }
}
