/*
 * Maps training units, aspects and weeks to one another. Units are grouped into five aspects by
 * fixed numeric ranges of the TrainingUnits enum. That grouping works both ways: from an aspect to
 * its list of units, and from a single unit back to its aspect. Tactic play styles map one to one
 * onto the style units, and club skills from a caller's dictionary are grouped under four aspects.
 * The unit array and count come from Enum.GetValues and are cached lazily in static fields, so the
 * ranges hold only while the enum order is kept.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public static class TrainingIDSystem
{
    [Serializable]
    public enum TrainingAspects
    {
        None, Regeneration, Condition, Technique, Playform, Playstyles
    }

    [Serializable]
    public enum TrainingUnits
    {
        /// <summary>
        /// Free has value 0 and the range comments count from it, so Regeneration itself is 1;
        /// inserting or reordering members shifts every range used by GetUnitsByAspects and
        /// GetAspectByUnit.
        /// </summary>
        Free,
        Regeneration, SocialEngagement, MotivationExercises, Punishment, Matchplan, //Regeneration; 0-5
        EasyCondition, HardCondition, BrutalCondition, Gymnastics, StrengthTraining, Sprints, //Condition; 6-11
        Header, Pass, Flanking, BallTechnique, ChanceCreation, ConversionRatio, Dribbling, Pressing, PressingAgainst, FallBack, //Technique; 12-21
        PracticeSession, DefensiveFormation, DefenseOfOffense, SavePlaymakingInDefense, WingPlay, DirectAttacks, Standards, IndividualPlays, //Playform; 22-29
        LongBallsStyle, CounterPressingStyle, TikiTakaStyle, CounterStyle, WingPlayStyle, BallPossessionStyle, BlockStyle, IndividualStyle, //Playstyle; 30-37   
        SelectedTacticStyle //38
    }

    public enum TrainingWeeks
    {
        /// <summary>
        /// None is -1 so that Balanced starts at 0 and the other weeks number 0 to 19.
        /// </summary>
        None = -1,
        Balanced,
        BallControl,
        Basics,
        BrutalCondition,
        Defensive,
        EasyCondition,
        FreeOne,
        FreeTwo,
        FreeThree,
        FreeFour,
        GoalShots,
        HardCondition,
        Motivation,
        Offensive,
        PlayBehaviour,
        Regeneration,
        StandardSituations,
        SwitchingGame,
        Tactical,
        Technical
    }
    /// <summary>
    /// -1 marks the count as not yet computed; UnitIDCount calls GetUnitIDCount until it has been
    /// set.
    /// </summary>
    private static int _unitIDCount = -1;
    private static TrainingUnits[] _unitIDs;
    //enums.
    public static TrainingUnits[] units = (TrainingUnits[])Enum.GetValues(typeof(TrainingUnits));
    public static TrainingAspects[] aspects = (TrainingAspects[])Enum.GetValues(typeof(TrainingAspects));
    //accessors.
    public static int UnitIDCount { get => _unitIDCount >= 0 ? _unitIDCount : GetUnitIDCount(); }
    /// <summary>
    /// The cache stays null until the first read, which fills it through GetUnitIDsArray.
    /// </summary>
    public static TrainingUnits[] UnitIDs { get => _unitIDs != null ? _unitIDs : GetUnitIDsArray(); }

    /// <summary>
    /// Counts every TrainingUnits member, 39 including Free and SelectedTacticStyle, and stores it
    /// so later UnitIDCount reads skip the reflection call.
    /// </summary>
    public static int GetUnitIDCount()
    {
        _unitIDCount = Enum.GetValues(typeof(TrainingUnits)).Length;
        return _unitIDCount;
    }
    /// <summary>
    /// A direct call rebuilds and recaches the array each time; UnitIDs calls this only while the
    /// cache is null.
    /// </summary>
    public static TrainingUnits[] GetUnitIDsArray()
    {
        _unitIDs = (TrainingUnits[])Enum.GetValues(typeof(TrainingUnits));
        return _unitIDs;
    }
    /// <summary>
    /// Builds a new dictionary per call with one empty list for each aspect except None, then fills
    /// the lists by array index. This works because Enum.GetValues returns members sorted by value,
    /// so index i equals the unit's value, 0 to 38.
    /// </summary>
    public static Dictionary<TrainingAspects, List<TrainingUnits>> GetUnitsByAspects()
    {
        Dictionary<TrainingAspects, List<TrainingUnits>> dictionary = new Dictionary<TrainingAspects, List<TrainingUnits>>();

        foreach (TrainingAspects trainingAspect in aspects)
        {
            if (trainingAspect == TrainingAspects.None)
                continue;

            dictionary.Add(trainingAspect, new List<TrainingUnits>());
        }
//add units to the aspect dictionary.
        for (int i = 0; i < units.Length; i++)
        {
            // Index 0 is Free, so Free lands in the Regeneration list; index 38,
            // SelectedTacticStyle, falls in no range and is left out of every list.
            if (i >= 0 && i <= 5)
                dictionary[TrainingAspects.Regeneration].Add(units[i]);
            if (i >= 6 && i <= 11)
                dictionary[TrainingAspects.Condition].Add(units[i]);
            if (i >= 12 && i <= 21)
                dictionary[TrainingAspects.Technique].Add(units[i]);
            if (i >= 22 && i <= 29)
                dictionary[TrainingAspects.Playform].Add(units[i]);
            if (i >= 30 && i <= 37)
                dictionary[TrainingAspects.Playstyles].Add(units[i]);
        }
        
        return dictionary;
    }
    /// <summary>
    /// Checks the range boundaries in rising order, so each test only needs the first member of the
    /// next range. For example, Sprints (11) is not below EasyCondition (6) but is below Header
    /// (12), so it gives Condition. Free (0) gives Regeneration.
    /// </summary>
    public static TrainingAspects GetAspectByUnit(TrainingUnits unit)
    {
        if (unit < TrainingUnits.EasyCondition)
            return TrainingAspects.Regeneration;
        if (unit < TrainingUnits.Header)
            return TrainingAspects.Condition;
        if (unit < TrainingUnits.PracticeSession)
            return TrainingAspects.Technique;
        if (unit < TrainingUnits.LongBallsStyle)
            return TrainingAspects.Playform;
        // This check places SelectedTacticStyle (38) under Playstyles, although GetUnitsByAspects
        // puts it in no list.
        if (unit <= TrainingUnits.SelectedTacticStyle)
            return TrainingAspects.Playstyles;
        
        // Reached only for values above 38, such as an out-of-range integer cast to the enum.
        Debug.LogError("Unit does not belong to any category/aspect");
        return TrainingAspects.None;
    }

    /// <summary>
    /// Maps each of the eight tactic play styles to the style unit with the matching name.
    /// </summary>
    public static TrainingUnits GetUnitByPlayStyle(Enums.Tactics.PlayStyle.ID playStyleID)
    {
        switch (playStyleID)
        {
            case Enums.Tactics.PlayStyle.ID.LongBalls:
                return TrainingUnits.LongBallsStyle;
            case Enums.Tactics.PlayStyle.ID.CounterPressing:
                return TrainingUnits.CounterPressingStyle;
            case Enums.Tactics.PlayStyle.ID.TikiTaka:
                return TrainingUnits.TikiTakaStyle;
            case Enums.Tactics.PlayStyle.ID.Counter:
                return TrainingUnits.CounterStyle;
            case Enums.Tactics.PlayStyle.ID.WingPlay:
                return TrainingUnits.WingPlayStyle;
            case Enums.Tactics.PlayStyle.ID.BallPossession:
                return TrainingUnits.BallPossessionStyle;
            case Enums.Tactics.PlayStyle.ID.Block:
                return TrainingUnits.BlockStyle;
            case Enums.Tactics.PlayStyle.ID.Individual:
                return TrainingUnits.IndividualStyle;
            // Any other value is logged as an error and still returns IndividualStyle, so callers
            // get a defined unit.
            default:
                Debug.LogError("PlayStyle does not exist");
                return TrainingUnits.IndividualStyle;
        }
    }
    /// <summary>
    /// Groups a fixed set of 28 club skills under four aspects, with no Regeneration entry: 3
    /// condition, 10 technique, 7 playform and 8 playstyle skills. Each key is read with the
    /// indexer, so a clubSkills dictionary missing any of these IDs throws KeyNotFoundException;
    /// extra IDs are ignored. A new dictionary and new lists are made on each call.
    /// </summary>
    public static Dictionary<TrainingAspects, List<ClubSkill>> SortClubSkillsByTrainingAspect(Dictionary<Clubs.Skills.ID, ClubSkill> clubSkills)
    {
        var dictionary = new Dictionary<TrainingAspects, List<ClubSkill>>()
        {
            { TrainingAspects.Condition, new List<ClubSkill>() },
            { TrainingAspects.Technique, new List<ClubSkill>() },
            { TrainingAspects.Playform, new List<ClubSkill>() },
            { TrainingAspects.Playstyles, new List<ClubSkill>()}
        };
        //condition ClubSkills.
        dictionary[TrainingAspects.Condition].Add(clubSkills[Clubs.Skills.ID.InjuryProneness]);
        // The condition skills are InjuryProneness, Shots and Running, which do not share names
        // with the condition training units.
        dictionary[TrainingAspects.Condition].Add(clubSkills[Clubs.Skills.ID.Shots]);
        dictionary[TrainingAspects.Condition].Add(clubSkills[Clubs.Skills.ID.Running]);
        //technique ClubSkills.
        dictionary[TrainingAspects.Technique].Add(clubSkills[Clubs.Skills.ID.Header]);
        dictionary[TrainingAspects.Technique].Add(clubSkills[Clubs.Skills.ID.Pass]);
        dictionary[TrainingAspects.Technique].Add(clubSkills[Clubs.Skills.ID.Flanking]);
        dictionary[TrainingAspects.Technique].Add(clubSkills[Clubs.Skills.ID.BallTechnique]);
        dictionary[TrainingAspects.Technique].Add(clubSkills[Clubs.Skills.ID.ChanceCreation]);
        dictionary[TrainingAspects.Technique].Add(clubSkills[Clubs.Skills.ID.ConversionRatio]);
        dictionary[TrainingAspects.Technique].Add(clubSkills[Clubs.Skills.ID.Dribbling]);
        dictionary[TrainingAspects.Technique].Add(clubSkills[Clubs.Skills.ID.Pressing]);
        dictionary[TrainingAspects.Technique].Add(clubSkills[Clubs.Skills.ID.PressingAgainst]);
        dictionary[TrainingAspects.Technique].Add(clubSkills[Clubs.Skills.ID.FallBack]);
        //playform ClubSkills.
        dictionary[TrainingAspects.Playform].Add(clubSkills[Clubs.Skills.ID.DefensiveFormation]);
        dictionary[TrainingAspects.Playform].Add(clubSkills[Clubs.Skills.ID.DefenseOfOffense]);
        dictionary[TrainingAspects.Playform].Add(clubSkills[Clubs.Skills.ID.SavePlaymakingInDefense]);
        dictionary[TrainingAspects.Playform].Add(clubSkills[Clubs.Skills.ID.WingPlay]);
        dictionary[TrainingAspects.Playform].Add(clubSkills[Clubs.Skills.ID.DirectAttacks]);
        dictionary[TrainingAspects.Playform].Add(clubSkills[Clubs.Skills.ID.Standards]);
        dictionary[TrainingAspects.Playform].Add(clubSkills[Clubs.Skills.ID.IndividualPlays]);
        //Playstyle ClubSkills.
        dictionary[TrainingAspects.Playstyles].Add(clubSkills[Clubs.Skills.ID.LongBallsStyle]);
        dictionary[TrainingAspects.Playstyles].Add(clubSkills[Clubs.Skills.ID.CounterPressingStyle]);
        dictionary[TrainingAspects.Playstyles].Add(clubSkills[Clubs.Skills.ID.TikiTakaStyle]);
        dictionary[TrainingAspects.Playstyles].Add(clubSkills[Clubs.Skills.ID.CounterStyle]);
        dictionary[TrainingAspects.Playstyles].Add(clubSkills[Clubs.Skills.ID.WingPlayStyle]);
        dictionary[TrainingAspects.Playstyles].Add(clubSkills[Clubs.Skills.ID.BallPossessionStyle]);
        dictionary[TrainingAspects.Playstyles].Add(clubSkills[Clubs.Skills.ID.BlockStyle]);
        dictionary[TrainingAspects.Playstyles].Add(clubSkills[Clubs.Skills.ID.IndividualStyle]);
        
        return dictionary;
    }
}
