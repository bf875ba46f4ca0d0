using Career;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Conf = Enums.Training.TrainingEnums;

/// <summary>
/// Lets players learn side positions from the positions they played in matches, which can also swap
/// their main position and grant the allrounder trait.
/// </summary>
public class TrainingSidePositionCalculator
{
    public void TrainKickersAfterMatch(MatchClubCache[] teams)
    {
        for (int i = 0; i < teams.Length; i++)
        {
            foreach (MatchKickerCache mKickerCache in teams[i].MatchKickers.Values)
            {
                // Each position entry in a player's match history counts as one training step, so
                // playing two positions in one match trains both.
                foreach (Kicker.NewPositions pos in mKickerCache.CurrentMatchPositionHistory)
                {
                    TrainSidePosition(mKickerCache.Kicker, pos);
                }
            }
        }
    }

    #region Training
    /// <summary>
    /// Trains a Kicker in a Position basing on the Kickers traits and assigns the forgotten positions and if the main position was changed. Returns if someone got trained
    /// </summary>
    public bool TrainSidePosition(Kicker k, Kicker.NewPositions position)
    {
        return TrainSidePosition(k, position, out _, out _); 
    }

    /// <summary>
    /// Trains a Kicker in a Position basing on the Kickers traits and assigns the forgotten positions and if the main position was changed. Returns if someone got trained
    /// </summary>
    public bool TrainSidePosition(Kicker k, Kicker.NewPositions posToLearn, out Kicker.NewPositions forgottenSidePos, out bool posReplacedMainPos)
    {
        forgottenSidePos = Kicker.NewPositions.None;
        posReplacedMainPos = false;
        //Don't progress when already learned, empty positions ginven or main pos matches
        if (posToLearn == Kicker.NewPositions.None
            || posToLearn == Kicker.NewPositions.GK
            || posToLearn == k.newPosition
            || k.newPosition == Kicker.NewPositions.GK)
        {
            return false;
        }

        //Increment positions and add if not learned
        if (!k.DaysPlayedPerSidePosition.ContainsKey(posToLearn))
        {
            k.DaysPlayedPerSidePosition.Add(posToLearn, 1);
        }
        else
        {
            k.DaysPlayedPerSidePosition[posToLearn]++;
        }

        //Check if Dictionary works fine or reset if forgotten and relearned
        if (!k.ResetCountPerSidePosition.ContainsKey(posToLearn))
        {
            k.ResetCountPerSidePosition.Add(posToLearn, 0);
        }
        // Progress is counted since the last reset: with 9 days played and a reset count of 5,
        // days is 4.
        int days = k.DaysPlayedPerSidePosition[posToLearn] - k.ResetCountPerSidePosition[posToLearn];

        //Learn position if not learned, adapt forgotten position (swap). When second position is gained, replace different position
        if (!k.LearnedSidePositions.Contains(posToLearn) 
            && days >= (SettingsService.Instance.DailySidePositionTraining ? 3 : GetTrainingDuration(k, posToLearn)))
        {
            // At most two side positions are held; learning a third forgets the one farthest from
            // the new position on the grid.
            if (k.LearnedSidePositions.Count < 2)
            {
                k.LearnedSidePositions.Add(posToLearn);
            }
            else
            {
                forgottenSidePos = GetPositionToReplace(k, posToLearn);
                k.LearnedSidePositions.Remove(forgottenSidePos);
                k.LearnedSidePositions.Add(posToLearn);
                if (!k.DaysPlayedPerSidePosition.ContainsKey(forgottenSidePos))
                {
                    k.DaysPlayedPerSidePosition.Add(forgottenSidePos, 0);
                    // This key may be missing, so it is set directly instead of incremented.
                    k.ResetCountPerSidePosition[forgottenSidePos] = 0;
                }
                else
                {
                    // Setting the reset count to the days played restarts progress at 0, so a
                    // forgotten position must be relearned in full.
                    k.ResetCountPerSidePosition[forgottenSidePos] = k.DaysPlayedPerSidePosition[forgottenSidePos];
                }
            }
            // Main-position promotion is checked before the new position's counter is reset below.
            posReplacedMainPos = TryReplaceMainPosition(k);
            TryBecomeAllrounder(k);
            // Resets the learned position's progress so that counting toward replacing the main
            // position starts at 0.
            k.ResetCountPerSidePosition[posToLearn] = k.DaysPlayedPerSidePosition[posToLearn];
            return true;
        }
        // Called even when nothing was learned, because days played in an already learned position
        // can reach the promotion threshold.
        posReplacedMainPos = TryReplaceMainPosition(k);
        return false;
    }

    private bool TryReplaceMainPosition(Kicker k)
    {
        //Previously learned Positions masterList
        for (int i = 0; i < k.LearnedSidePositions.Count; i++)
        {
            Kicker.NewPositions learnedSidePosition = k.LearnedSidePositions[i];
            // The threshold depends on the user's club's league, not on the player's own club.
            var leaguePairings = GameManager.Instance.GetClubOfCurrentUser().CurrentLeague.GetAllPairings();

            //Get the position and swap main and side positions when Side Position has been played in 80% of all Matches
            if (k.DaysPlayedPerSidePosition.ContainsKey(learnedSidePosition))
            {
                if (k.DaysPlayedPerSidePosition[learnedSidePosition] - k.ResetCountPerSidePosition[learnedSidePosition]
                    >= (SettingsService.Instance.DailySidePositionTraining ? 6 : Mathf.RoundToInt(leaguePairings.Count * 0.8f)))
                {
                    Kicker.NewPositions posRefEx = k.newPosition;
                    k.newPosition = learnedSidePosition;
                    k.LearnedSidePositions.Remove(learnedSidePosition);
                    // The old main position becomes a side position, so the count of side
                    // positions stays the same.
                    k.LearnedSidePositions.Add(posRefEx);

                    //Fixing Dictionary
                    k.ResetCountPerSidePosition[learnedSidePosition] = k.DaysPlayedPerSidePosition[learnedSidePosition];
                    // Both swapped positions get their progress reset so that neither swaps
                    // straight back.
                    if (!k.DaysPlayedPerSidePosition.ContainsKey(posRefEx))
                    {
                        k.DaysPlayedPerSidePosition.Add(posRefEx, 0);
                    }
                    k.ResetCountPerSidePosition[posRefEx] = k.DaysPlayedPerSidePosition[posRefEx];

                    // At most one swap happens per call.
                    return true;
                }
            }
        }

        return false;
    }

    private bool TryBecomeAllrounder(Kicker k)
    {
        //Becomes Allrounder if 2 side positions are gained and no "no side-pos" slot is left
        if (k.LearnedSidePositions.Count >= 2 && !k.LearnedSidePositions.Contains(Kicker.NewPositions.None))
        {
            KickerTraitObject allrounderOrSpecialist = k.GetTrait(Conf.KickerTraits.AllrounderOrSpecialist);

            // An existing specialist trait is turned into allrounder rather than adding a second
            // trait.
            if (allrounderOrSpecialist != null && !allrounderOrSpecialist.IsGoodTrait)
            {
                allrounderOrSpecialist.IsGoodTrait = true;
            }
            else if (allrounderOrSpecialist == null)
            {
                KickerTraitObject allrounder = KickerTraitObject.FromKickerTraitObject(GameDesignData.KickerAttributes.Config.TraitsList.GetTrait(Conf.KickerTraits.AllrounderOrSpecialist), true);
                k.AddTrait(allrounder);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Get the needed matches to learn the given position. Traits, Talents and positional distance affects training
    /// </summary>
    private int GetTrainingDuration(Kicker k, Kicker.NewPositions position)
    {
        TrainingInfluences traitLevels = GameDesignData.TrainingInfluences;
        // Modifiers are applied in order: trait, then talent percentages on the running total,
        // then position distance, then allrounder or specialist.
        int duration = traitLevels.DefaultNeededMatchesToLearn;

        //Flexible and Static Trait change
        if (k.GetTrait(Conf.KickerTraits.FlexibleOrStatic) != null)
        {
            duration += k.GetTrait(Conf.KickerTraits.FlexibleOrStatic).IsGoodTrait ? traitLevels.FlexibleSkillModifier : traitLevels.StaticSkillModifier;
        }

        //Get Talents
        Talent charismeTrainer = GameManager.Instance.ManagerTalentMgr.GetManagerTalent(ManagerTalentEnums.Tree.Charismatic, ManagerTalentEnums.Tier.Two, 1);
        Talent charismeTrainerISO = GameManager.Instance.ManagerTalentMgr.GetManagerTalent(ManagerTalentEnums.Tree.Charismatic, ManagerTalentEnums.Tier.Five, 0);

        Talent trainerTrainer = GameManager.Instance.ManagerTalentMgr.GetManagerTalent(ManagerTalentEnums.Tree.Trainer, ManagerTalentEnums.Tier.Two, 1);
        Talent trainerTrainerISO = GameManager.Instance.ManagerTalentMgr.GetManagerTalent(ManagerTalentEnums.Tree.Trainer, ManagerTalentEnums.Tier.Five, 0);

        //Talents influence
        if (charismeTrainer.Unlocked)
        {
            // The bonus is a percentage. With a duration of 10, a bonus of 20, and the tier-five
            // talent giving 50 at level 1, the cut is 20 + 20*0.5 = 30%, so 3 days and a duration
            // of 7.
            duration -= Mathf.RoundToInt((float)duration * ((charismeTrainer.BonusValue + (charismeTrainerISO.Unlocked
                ? charismeTrainer.BonusValue * (charismeTrainerISO.GetBonusValueAtLevel(0) * charismeTrainerISO.CurrentLevel / 100f)
                : 0f)) / 100f));
        }

        if (trainerTrainer.Unlocked)
        {
            // Applied to the already reduced duration, so the two talent cuts multiply rather than
            // add.
            duration -= Mathf.RoundToInt((float)duration * ((trainerTrainer.BonusValue + (trainerTrainerISO.Unlocked
                ? trainerTrainer.BonusValue * (trainerTrainerISO.GetBonusValueAtLevel(0) * trainerTrainerISO.CurrentLevel / 100f)
                : 0f)) / 100f));
        }

        //Difference from old and new Position (long positional change)
        duration += GetDurationModifierByPositionDistance(k, position);

        //Specialist and Allrounder Trait change
        if (k.GetTrait(Conf.KickerTraits.AllrounderOrSpecialist) != null)
        {
            duration += k.GetTrait(Conf.KickerTraits.AllrounderOrSpecialist).IsGoodTrait ? traitLevels.AllrounderTraitModifier : traitLevels.SpecialistTraitModifier;
        }

        // The result is not clamped, so large bonuses can make it zero or negative, and the
        // position is then learned on the first counted day.
        return duration;
    }

    private int GetDurationModifierByPositionDistance(Kicker k, Kicker.NewPositions position) //Define tendencies for Postitons (eg. winger etc.).
    {
        TrainingInfluences traitLevels = GameDesignData.TrainingInfluences;
        int durationModifier = 0;

        //Change penalty for DEF->FWD and FWD->DEF swap
        switch (k.Position)
        {
            case Kicker.Positions.Defense:
                if (Kicker.NewPositionToPosition(position) == Kicker.Positions.Forward)
                {
                    durationModifier += traitLevels.HardPositionChangeModifier;
                }
                break;

            case Kicker.Positions.Forward:
                if (Kicker.NewPositionToPosition(position) == Kicker.Positions.Defense)
                {
                    durationModifier += traitLevels.HardPositionChangeModifier;
                }
                break;
        }

        //Change penatly for wrong footed charaters on wrings (eg. left foot on right wing)
        if (LocationPerPosition.ContainsKey(position) && LocationPerPosition.ContainsKey(k.newPosition) && LocationPerPosition[position] != LocationPerPosition[k.newPosition])
        {
            switch (k.Foot)
            {
                case Kicker.FootPreference.Left:
                    // Left-footed players pay extra for any position that is not on the left side.
                    if (LocationPerPosition[position] != 0)
                    {
                        durationModifier += traitLevels.HardPositionChangeModifier;
                    }
                    break;

                case Kicker.FootPreference.Right:
                    if (LocationPerPosition[position] != 1)
                    {
                        durationModifier += traitLevels.HardPositionChangeModifier;
                    }
                    break;
            }
        }

        return durationModifier;
    }

    /// <summary>
    /// Get the wanted position (which one is closest according to Grid distance?)
    /// </summary>
    private Kicker.NewPositions GetPositionToReplace(Kicker k, Kicker.NewPositions pos, bool getClosest = false)
    {
        //Get position distance and compare. Select furthest or closest position
        float distanceSP1 = GetDistanceBetweenPositions(k.LearnedSidePositions[0], pos);
        // Assumes exactly two learned side positions, so callers reach this only when the count is
        // 2.
        float distanceSP2 = GetDistanceBetweenPositions(k.LearnedSidePositions[1], pos);

        if (getClosest)
        {
            return distanceSP1 < distanceSP2 ? k.LearnedSidePositions[0] : k.LearnedSidePositions[1];
        }
        else
        {
            // Ties pick the second side position, because the comparison is strict.
            return distanceSP1 > distanceSP2 ? k.LearnedSidePositions[0] : k.LearnedSidePositions[1];
        }
    }

    /// <summary>
    /// Gets the Distance on the Overworld Grids (need separatio of Forwad and Defense)
    /// </summary>
    private float GetDistanceBetweenPositions(Kicker.NewPositions pos1, Kicker.NewPositions pos2)
    {
        int[] pos1Int = GetPositionLocationInArray(pos1);
        int[] pos2Int = GetPositionLocationInArray(pos2);

        Vector2Int vec1 = new Vector2Int(pos1Int[0], pos1Int[1]);
        Vector2Int vec2 = new Vector2Int(pos2Int[0], pos2Int[1]);

        // Positions lie on a grid with a spacing of 2, so LB to RB is 4 and LB to LWB is 1.
        return Vector2Int.Distance(vec1, vec2);
    }

    /// <summary>
    /// Central positions have no entry, so the foot penalty never applies to them.
    /// </summary>
    private Dictionary<Kicker.NewPositions, int> LocationPerPosition = new Dictionary<Kicker.NewPositions, int>()
    {
        //LEFT SIDE = 0, RIGHT SIDE = 1

        { Kicker.NewPositions.LAM, 0 },
        { Kicker.NewPositions.LB, 0 },
        { Kicker.NewPositions.LM, 0 },
        { Kicker.NewPositions.LW, 0 },
        { Kicker.NewPositions.LWB, 0 },
        { Kicker.NewPositions.RAM, 1 },
        { Kicker.NewPositions.RB, 1 },
        { Kicker.NewPositions.RM, 1 },
        { Kicker.NewPositions.RW, 1 },
        { Kicker.NewPositions.RWB, 1 },
    };

    //Grid location of positions
    private int[,] positionLocations = new int[15, 3]
    {
        { 0, 0, 14 },//LAM 
        { 0, 2, 15 },//CAM
        { 0, 4, 16 },//RAM

        { 1, 0, 11 },//LM
        { 1, 2, 12 },//CM
        { 1, 4, 13 },//RM

        { 2, 0, 8 },//LW
        { 2, 2, 9 },//CF
        { 2, 4, 10 },//RW

        { 3, 0, 5 },//LWB
        { 3, 2, 6 },//DM
        { 3, 4, 7 },//RWB

        { 4, 0, 2 },//LB
        { 4, 2, 3 },//CD
        { 4, 4, 4 },//RB
    };

    /// <summary>
    /// Gets the X and Y Value of hard positions in the array. The NewPositions value is also returned.
    /// </summary>
    private int[] GetPositionLocationInArray(Kicker.NewPositions position)
    {
        for (int i = 0; i < positionLocations.GetLength(0); i++)
        {
            // Matches on the enum's numeric value stored in the third column, so this table must
            // follow the NewPositions values.
            if (positionLocations[i, 2] == (int)position)
            {
                return new int[3] { positionLocations[i, 0], positionLocations[i, 1], positionLocations[i, 2] };
            }
        }
        // Unlisted positions such as None or GK return all zeros, which equals the LAM grid cell
        // for distance purposes.
        return new int[3];
    }

    #endregion

    #region Debug

    /// <summary>
    /// Simulates Training. Pass Kicker, max training days and iterations
    /// </summary>
    public void DEBUG_TrainKicker(Kicker k, int matchDays = 100, int iterations = 1, params Kicker.NewPositions[] specificPositions)
    {
        //Recalculation is costly. Calculate there once.
        List<Kicker.NewPositions> allPos = new List<Kicker.NewPositions>();

        allPos.AddRange(Kicker.ClusterToNewPositions(Kicker.Positions.Defense));
        allPos.AddRange(Kicker.ClusterToNewPositions(Kicker.Positions.Forward));
        allPos.AddRange(Kicker.ClusterToNewPositions(Kicker.Positions.Midfield));

        for (int iteration = 0; iteration < iterations; iteration++)
        {
            //Clear Kickers learned Positions
            for (int i = 0; i < k.DaysPlayedPerSidePosition.Count; i++)
            {
                k.DaysPlayedPerSidePosition[k.DaysPlayedPerSidePosition.ElementAt(i).Key] = 0;
            }

            for (int i = 0; i < k.ResetCountPerSidePosition.Count; i++)
            {
                k.ResetCountPerSidePosition[k.ResetCountPerSidePosition.ElementAt(i).Key] = 0;
            }

            k.LearnedSidePositions.Clear();

            // The random bound is drawn again on each pass, so the loop ends at 0, 1 or 2 learned
            // positions.
            while (k.LearnedSidePositions.Count < UnityEngine.Random.Range(0, 3))
            {
                var randomPosToLearn = allPos[UnityEngine.Random.Range(0, allPos.Count)];

                if (!k.LearnedSidePositions.Contains(randomPosToLearn))
                {
                    k.LearnedSidePositions.Add(randomPosToLearn);
                }
            }

            for (int i = 0; i < matchDays; i++)
            {
                var randomPos = specificPositions.Length == 0 ? allPos[UnityEngine.Random.Range(0, allPos.Count)] : specificPositions[UnityEngine.Random.Range(0, specificPositions.Length)];

                string logText = $"<color=yellow>Iteration: {iteration}!</color> ||| <color=#f0b280>{k.GetFullFormattedName(false)}" +
                $" (Main: {k.newPosition}) " +
                $"(Side: {k.GetSidePositions().Item1} & {k.GetSidePositions().Item2})</color>";

                Kicker.NewPositions mainPosHolder = k.newPosition; //Only for logging

                // This changes the real kicker's progress, positions and traits and does not
                // restore them afterwards.
                var status = TrainSidePosition(k, randomPos, out var forgottenSidePos, out var posReplacedMainPos);

                KickerTraitObject allrounderOrSpecialist = k.GetTrait(Conf.KickerTraits.AllrounderOrSpecialist);

                Debug.Log(logText + $" ||| <color=#6d74d6>Trying to learn: {randomPos} (MatchesPlayedInPos: {(k.DaysPlayedPerSidePosition.ContainsKey(randomPos) ? k.DaysPlayedPerSidePosition[randomPos] : 0)})</color>"
                    + (status ? $" ||| <color=green>Learned: {randomPos}</color>" : "") + (forgottenSidePos != Kicker.NewPositions.None ? $" | <color=red>Forgot: {forgottenSidePos}</color>" : "")
                    + $" ||| Known positions progress: Pos1 ({(k.DaysPlayedPerSidePosition.ContainsKey(k.GetSidePositions().Item1) ? k.DaysPlayedPerSidePosition[k.GetSidePositions().Item1] : 0)}); Pos2: " +
                    $"({(k.DaysPlayedPerSidePosition.ContainsKey(k.GetSidePositions().Item2) ? k.DaysPlayedPerSidePosition[k.GetSidePositions().Item2] : 0)})" +
                    (posReplacedMainPos ? $" ||| <color=cyan>Swapped Side and MainPos: {mainPosHolder} and {randomPos}</color>" : "") +
                    $" ||| Kicker is currently: {(allrounderOrSpecialist != null ? allrounderOrSpecialist.NameLocaKey : "Nothing special")}");
            }
        }

        Debug.Log($"<color=red> Simluated Training for {k.GetFullFormattedName(false)}! SidePosition for that kicker have been affected! Disable SidePosDebug in SettingsService for production or if unwanted.</color>");
    }

    #endregion
}
