/*
 * Turns the traits and skills of the kickers on the field into random changes to a match: extra or
 * removed goal chances and goals, foul and card changes, line-up strength modifiers and motivation
 * after the match. The constructor copies the trait and skill lists from the processor's
 * probability configs. SetTraitAndSkillKickers must run before every method that reads
 * _traitKickers or _skillKickers, since it builds them. Two-element arrays are indexed by a club's
 * position in the array or list passed in, and the int arrays returned are deltas for the caller
 * to apply. Every method rolls UnityEngine.Random, so repeated calls give different results.
 */
using Enums.Training;
using System;
using System.Collections.Generic;
using Enums.Tactics.PlayStyle;

public class ME_SkillsAndTraitsModule
{
    /// <summary>
    /// Position group of a kicker. The trait and skill tables give one percentage per group: A for
    /// Attacker, B for Midfield and C for Defender.
    /// </summary>
    enum TeamCluster { Defender, Midfield, Attacker }
    private MatchEngineProcessor _processor;
    private KickerTraitProbabilityHolder _traitHolder;
    /// <summary>
    /// Result buffer shared by the two field-skill methods. Each call replaces it with a fresh
    /// array, so an array returned earlier is not changed by later calls.
    /// </summary>
    private int[] _actionsToAdd;
    /// <summary>
    /// One list per club, in the order of the array passed to SetTraitAndSkillKickers. Each holds
    /// field kickers, excluding the goalkeeper position, that have at least one merit or flaw.
    /// </summary>
    private List<MatchKickerCache>[] _skillKickers;
    /// <summary>
    /// Field kickers with at least one trait, keyed by club. Both clubs get an entry even when it
    /// is empty.
    /// </summary>
    Dictionary<MatchClubCache, List<MatchKickerCache>> _traitKickers;
    List<KickerTrait> _goalTraits;
    List<KickerTrait> _foulTraits;
    List<KickerTrait> _realStrengthTraits;
    List<KickerSkillGoalkeeper> _goalKeeperChanceSkills;
    List<KickerSkillGoalkeeper> _goalKeeperGoalSkills;
    List<KickerSkillFieldPlayer> _fieldPlayerChanceSkills;
    List<KickerSkillFieldPlayer> _fieldPlayerGoalSkills;


    /// <summary>
    /// processor.ProbabilityConfigs must be ready when this runs, since the trait and skill lists
    /// are fetched only here.
    /// </summary>
    public ME_SkillsAndTraitsModule(MatchEngineProcessor processor)
    {
        _processor = processor;
        _goalTraits = _processor.ProbabilityConfigs.KickerTraitsConfig.GetGoalRelatedTraits();
        _foulTraits = _processor.ProbabilityConfigs.KickerTraitsConfig.GetFoulRelatedTraits();
        _realStrengthTraits = _processor.ProbabilityConfigs.KickerTraitsConfig.GetRealStrengthTraits();
        _traitHolder = _processor.ProbabilityConfigs.KickerTraitsConfig.KickerTraitProbabilityHolder;
        _goalKeeperChanceSkills = _processor.ProbabilityConfigs.KickerSkillsConfig.GetGoalkeeperChanceSkills();
        _goalKeeperGoalSkills = _processor.ProbabilityConfigs.KickerSkillsConfig.GetGoalkeeperGoalSkills();
        _fieldPlayerChanceSkills = _processor.ProbabilityConfigs.KickerSkillsConfig.GetFieldPlayerChanceSkills();
        _fieldPlayerGoalSkills = _processor.ProbabilityConfigs.KickerSkillsConfig.GetFieldPlayerGoalSkills();
    }

    /// <summary>
    /// Takes a snapshot of the current KickersOnField, so kickers who come on later are missing
    /// from the caches until this runs again. It expects exactly two distinct clubs: there are only
    /// two skill lists, and Dictionary.Add throws on a repeated club.
    /// </summary>
    public void SetTraitAndSkillKickers(MatchClubCache[] clubs)
    {
        _skillKickers = new List<MatchKickerCache>[] { new (), new () };
        GetKickersWithSkills(clubs, ref _skillKickers);

        _traitKickers = new Dictionary<MatchClubCache, List<MatchKickerCache>>();
        GetKickersWithTraits(clubs, _traitKickers);
    }

    /// <summary>
    /// Rolls trait effects on goal chances for one club, matching goal-related traits to the config
    /// by LocaKey. UnstoppableOrUnlucky percentages are scaled by a goal-chance count and summed
    /// into bonusChanceArray. NervousOrLightfoot percentages are summed unscaled into
    /// malusChanceArray. In both arrays, index 0 holds the config entry's good side and index 1 its
    /// bad side. Each of the four sums is then rolled once against 0 to 100.
    /// </summary>
    public int[] GetTraitGoalBonus(MatchClubCache matchClub)
    {
        // Uses index 0 of GoalChancesCache when matchClub is the live home club, otherwise index
        // 1.
        int opponentGoalChances = _processor.CacheContainer.GoalChancesCache[matchClub == _processor.LiveMatchDataHandler.Home ? 0 : 1];
        float[] bonusChanceArray = new float[]{ 0,0 };
        float[] malusChanceArray = new float[] { 0, 0 };
        int[] actionAmountsToChange = new int[] { 0, 0 };
        float changePercentage;
        TeamCluster cluster;
        foreach (var kicker in _traitKickers[matchClub])
        {
            foreach(var kickerTrait in kicker.Kicker.Traits)
            {
                for(int i = 0; i < _goalTraits.Count; i++)
                {
                    // The good or bad side comes from the matched config entry's IsGoodTrait, not
                    // from the kicker's own trait object.
                    if(kickerTrait.NameLocaKey == _goalTraits[i].LocaKey)
                    {
                        cluster = GetKickerCluster(kicker.CurrentPosition);

                        if(kickerTrait.TraitID == TrainingEnums.KickerTraits.UnstoppableOrUnlucky)
                        {
                            switch (cluster)
                            {
                                case TeamCluster.Defender:
                                    // Example: ChancePercentageC of 0.5 with 4 goal chances adds
                                    // 2, which becomes a 2% roll below.
                                    changePercentage = (_goalTraits[i].IsGoodTrait ? _traitHolder.Unstoppable.ChancePercentageC : _traitHolder.Unlucky.ChancePercentageC) * opponentGoalChances;
                                    bonusChanceArray[_goalTraits[i].IsGoodTrait ? 0 : 1] += changePercentage;

                                    // continue leaves the switch and moves on to the next config
                                    // trait. This is what keeps these branches from reaching the
                                    // throw after the if chain, which a break would reach.
                                    continue;
                                case TeamCluster.Midfield:
                                    changePercentage = (_goalTraits[i].IsGoodTrait ? _traitHolder.Unstoppable.ChancePercentageB : _traitHolder.Unlucky.ChancePercentageB) * opponentGoalChances;
                                    bonusChanceArray[_goalTraits[i].IsGoodTrait ? 0 : 1] += changePercentage;

                                    continue;
                                case TeamCluster.Attacker:
                                    changePercentage = (_goalTraits[i].IsGoodTrait ? _traitHolder.Unstoppable.ChancePercentageA : _traitHolder.Unlucky.ChancePercentageA) * opponentGoalChances;
                                    bonusChanceArray[_goalTraits[i].IsGoodTrait ? 0 : 1] += changePercentage;

                                    continue;
                                default:
                                    throw new Exception($"{cluster} is not a valid Cluster");
                            }
                        }
                        else if(kickerTrait.TraitID == TrainingEnums.KickerTraits.NervousOrLightfoot)
                        {
                            switch (cluster)
                            {
                                case TeamCluster.Defender:
                                    changePercentage = _goalTraits[i].IsGoodTrait ? _traitHolder.Nervous.ChancePercentageC : _traitHolder.LightFooted.ChancePercentageC;
                                    malusChanceArray[_goalTraits[i].IsGoodTrait ? 0 : 1] += changePercentage;

                                    continue;
                                case TeamCluster.Midfield:
                                    changePercentage = _goalTraits[i].IsGoodTrait ? _traitHolder.Nervous.ChancePercentageB : _traitHolder.LightFooted.ChancePercentageB;
                                    malusChanceArray[_goalTraits[i].IsGoodTrait ? 0 : 1] += changePercentage;

                                    continue;
                                case TeamCluster.Attacker:
                                    changePercentage = _goalTraits[i].IsGoodTrait ? _traitHolder.Nervous.ChancePercentageA : _traitHolder.LightFooted.ChancePercentageA;
                                    malusChanceArray[_goalTraits[i].IsGoodTrait ? 0 : 1] += changePercentage;

                                    continue;
                                default:
                                    throw new Exception($"{cluster} is not a valid Cluster");
                            }
                        }
                        // Reached only when a matched trait belongs to neither pair above, so
                        // every goal-related config trait must be one of those two.
                        throw new Exception($"{kickerTrait.TraitID} is not a viable ID");
                    }
                }
            }
        }

        //Check if chance is success
        if (UnityEngine.Random.Range(0f, 100f) <= bonusChanceArray[0])
            actionAmountsToChange[0] += 1;
        // A hit on the bad-side bonus sum takes one from index 0. malusChanceArray[0] adds to
        // index 0 and malusChanceArray[1] to index 1, so index 0 ends between −1 and +2 and index
        // 1 at 0 or 1. A sum of 100 or more always hits.
        if (UnityEngine.Random.Range(0f, 100f) <= bonusChanceArray[1])
            actionAmountsToChange[0] -= 1;
        if (UnityEngine.Random.Range(0f, 100f) <= malusChanceArray[0])
            actionAmountsToChange[0] += 1;
        if (UnityEngine.Random.Range(0f, 100f) <= malusChanceArray[1])
            actionAmountsToChange[1] += 1;

        return actionAmountsToChange;
    }

    /// <summary>
    /// Rolls trait effects on fouls and cards for one club and returns (foul deltas, card deltas).
    /// RefFaveOrSlyFox percentages go into the own-card sums and FairPlayerOrBully percentages into
    /// the enemy sums, with index 0 for the config entry's good side. Here the sums are rolled
    /// against 0 to 1, so they act as fractions: two Bully kickers at 0.1 each give a 20% chance of
    /// one more foul.
    /// </summary>
    public (int[], int[]) GetTraitFoulBonus(MatchClubCache matchClub)
    {
        float[] cardChanceArrayOwn = new float[] { 0, 0 };
        float[] cardChanceArrayEnemy = new float[] { 0, 0 };
        int[] foulAmountsToChange = new int[] { 0, 0 };
        int[] cardAmountsToChange = new int[] { 0, 0 };
        float changePercentage;

        foreach (var kicker in _traitKickers[matchClub])
        {
            foreach (var kickerTrait in kicker.Kicker.Traits)
            {
                for (int i = 0; i < _foulTraits.Count; i++)
                {
                    if (kickerTrait.NameLocaKey == _foulTraits[i].LocaKey)
                    {
                        // The ID is taken from the config entry, and any other matched ID throws.
                        if (_foulTraits[i].ID == TrainingEnums.KickerTraits.RefFaveOrSlyFox)
                        {
                            changePercentage = _foulTraits[i].IsGoodTrait ? _traitHolder.RefereesFavourite.ChancePercentageA : _traitHolder.SlyFox.ChancePercentageA;
                            cardChanceArrayOwn[_foulTraits[i].IsGoodTrait ? 0 : 1] += changePercentage;
                        }
                        else if (_foulTraits[i].ID == TrainingEnums.KickerTraits.FairPlayerOrBully)
                        {
                            changePercentage = _foulTraits[i].IsGoodTrait ? _traitHolder.FairPlayer.ChancePercentageA : _traitHolder.Bully.ChancePercentageA;
                            cardChanceArrayEnemy[_foulTraits[i].IsGoodTrait ? 0 : 1] += changePercentage;
                        }
                        else
                            throw new Exception($"{kickerTrait.TraitID} is not a viable ID");
                    }
                }
            }
        }

        // A good-side hit removes a card at index 0 and a bad-side hit adds one at index 1. The
        // enemy sums move only foul index 0, by −1 and +1.
        if (UnityEngine.Random.Range(0f, 1f) <= cardChanceArrayOwn[0])
            cardAmountsToChange[0] --;
        if (UnityEngine.Random.Range(0f, 1f) <= cardChanceArrayOwn[1])
            cardAmountsToChange[1]++;
        if (UnityEngine.Random.Range(0f, 1f) <= cardChanceArrayEnemy[0])
            foulAmountsToChange[0] --;
        if(UnityEngine.Random.Range(0f, 1f) <= cardChanceArrayEnemy[1])
            foulAmountsToChange[0]++;

        return (foulAmountsToChange, cardAmountsToChange);
    }

    /// <summary>
    /// Counts every trait of every trait kicker of both clubs together, with no config filter. Each
    /// of those kickers is then rolled once against the good total and once against the bad total.
    /// </summary>
    public void SetTraitInducedMotivationChangeAfterMatch(KeyValuePair<Club,Club> pairing)
    {
        MatchClubCache[] clubArray = new[] { pairing.Key.MatchTeam, pairing.Value.MatchTeam };
        int goodTraitChance = 0;
        int badTraitChance = 0;

        foreach (var club in clubArray)
        {
            foreach (var kicker in _traitKickers[club])
            {
                foreach (var kickerTrait in kicker.Kicker.Traits)
                {
                    if (kickerTrait.IsGoodTrait)
                        goodTraitChance++;
                    else
                        badTraitChance++;
                }
            }
        }

        foreach (var club in clubArray) 
        {
            foreach(var kicker in _traitKickers[club])
            {
                // Integer Random.Range excludes its maximum, so the roll is 0 to 100 and a total
                // of 3 succeeds on 4 of 101 values. A total of 100 or more always succeeds, and
                // both changes can land on the same kicker.
                if (UnityEngine.Random.Range(0, 101) <= goodTraitChance)
                    kicker.Kicker.Motivation++;

                if (UnityEngine.Random.Range(0, 101) <= badTraitChance)
                    kicker.Kicker.Motivation--;
            }
        }
    }

    /// <summary>
    /// Sets a strength modifier per club from the real-strength traits on the field, counted from
    /// KickersOnField rather than the trait cache. Earlier modifiers are reset first, so repeated
    /// calls do not stack. Expects two clubs, and entries 0 and 1 of the real-strength list must be
    /// KickerTraitChanceAndAmount.
    /// </summary>
    public void ModifyRealStrengthByTraits(List<MatchClubCache> matchClubs)
    {
        int[] goodTraitCounter = new int[] { 0, 0 };
        int[] badTraitCounter = new int[] { 0, 0 };

        foreach (var matchClub in matchClubs)
            matchClub.ResetStrengthBonusOrMalus();

        for (int i = 0; i < matchClubs.Count; i++)
        {
            foreach(var kicker in matchClubs[i].KickersOnField.Values)
            {
                foreach(var trait in kicker.Kicker.Traits)
                {
                    foreach (var realStrengthTrait in _realStrengthTraits)
                    {
                        if(trait.NameLocaKey == realStrengthTrait.LocaKey)
                        {
                            // Here the side comes from the kicker trait's own IsGoodTrait.
                            if (trait.IsGoodTrait)
                                goodTraitCounter[i]++;
                            else
                                badTraitCounter[i]++;
                        }
                    }
                }
            }
        }

        // A club's own count only gates its modifier, while the opponent's count scales it.
        // Example: club 0 has 2 good and 0 bad traits, club 1 has 0 good and 3 bad. Club 0 gets
        // modifier 0 × 3 here, club 1 gets modifier 1 × 2 at the last check, and the two middle
        // checks fail.
        if (goodTraitCounter[0] > 0 && badTraitCounter[1] > 0)
            matchClubs[0].AddBonusOrMalusToLineUpStrength((_realStrengthTraits[0] as KickerTraitChanceAndAmount).OpponendDependentStrenghtModificator * badTraitCounter[1]);
        if (badTraitCounter[0] > 0 && goodTraitCounter[1] > 0)
            matchClubs[0].AddBonusOrMalusToLineUpStrength((_realStrengthTraits[1] as KickerTraitChanceAndAmount).OpponendDependentStrenghtModificator * goodTraitCounter[1]);
        if (goodTraitCounter[1] > 0 && badTraitCounter[0] > 0)
            matchClubs[1].AddBonusOrMalusToLineUpStrength((_realStrengthTraits[0] as KickerTraitChanceAndAmount).OpponendDependentStrenghtModificator * badTraitCounter[0]);
        if (badTraitCounter[1] > 0 && goodTraitCounter[0] > 0)
            matchClubs[1].AddBonusOrMalusToLineUpStrength((_realStrengthTraits[1] as KickerTraitChanceAndAmount).OpponendDependentStrenghtModificator * goodTraitCounter[0]);
    }

    /// <summary>
    /// Returns goal-chance deltas for both clubs, from goalkeeper skills first and then field
    /// skills; a field skill can change either club's count.
    /// </summary>
    public int[] GetSkillBonusGoalChances(MatchClubCache[] clubs)
    {
        _actionsToAdd = new int[2];

        for (int i = 0; i < clubs.Length; i++)
            foreach (KickerSkillGoalkeeper skill in _goalKeeperChanceSkills)
                if (skill is KickerSkillGoalkeeperWithLimitAndCondition limitSkill)
                    if (clubs[i].Goalkeeper.Kicker.HasMerit(skill.SkillID) && limitSkill.ConditionalTacticsSelf == clubs[i].Club.Coach.PlayStyle.SelectedOffensiveOwnHalfTactic)
                    {
                        if (UnityEngine.Random.Range(0f, 1f) <= skill.ChancePercentage)
                            _actionsToAdd[i]++;
                    }
                    else if (clubs[i].Goalkeeper.Kicker.HasFlaw(skill.SkillID) && limitSkill.ConditionalTacticsSelf == clubs[i].Club.Coach.PlayStyle.SelectedOffensiveOwnHalfTactic)
                        if (UnityEngine.Random.Range(0f, 1f) <= skill.ChancePercentage)
                            _actionsToAdd[i]--;

        for (int i = 0; i < clubs.Length; i++)
        {
            foreach (KickerSkillFieldPlayer skill in _fieldPlayerChanceSkills)
            {
                float projectedSkillProbability = 0;
                // Sums the skill's percentage over this club's skill kickers, positive for merits
                // and negative for flaws, before making one roll per skill. A kicker with both a
                // merit and a flaw counts only the merit, since the merit branch continues.
                foreach (var kicker in _skillKickers[i])
                {
                    // C# takes the first case whose type matches, so a derived skill type must
                    // come before its base. A continue inside this switch moves on to the next
                    // kicker.
                    switch (skill)
                    {
                        case KickerSkillFieldPlayerOffensiveOpponentHalfAmountPercentage offenseHalf:
                            // The tactic belongs to the club, so a mismatch skips every kicker and
                            // the skill adds nothing for that club.
                            if (offenseHalf.ConditionalTacticsSelf != clubs[i].Club.Coach.PlayStyle.SelectedOffensiveOpponentHalfTactic)
                                continue;

                            if (kicker.Kicker.Skills.HasMerit(offenseHalf.SkillID))
                            {
                                switch (GetKickerCluster(kicker.CurrentPosition))
                                {
                                    case TeamCluster.Defender:
                                        projectedSkillProbability += offenseHalf.ChancePercentageC;
                                        continue;
                                    case TeamCluster.Midfield:
                                        projectedSkillProbability += offenseHalf.ChancePercentageB;
                                        continue;
                                    case TeamCluster.Attacker:
                                        projectedSkillProbability += offenseHalf.ChancePercentageA;
                                        continue;
                                    default:
                                        throw new Exception("Cluster not available");
                                }
                            }
                            if (kicker.Kicker.Skills.HasFlaw(offenseHalf.SkillID))
                            {
                                switch (GetKickerCluster(kicker.CurrentPosition))
                                {
                                    case TeamCluster.Defender:
                                        projectedSkillProbability -= offenseHalf.ChancePercentageC;
                                        continue;
                                    case TeamCluster.Midfield:
                                        projectedSkillProbability -= offenseHalf.ChancePercentageB;
                                        continue;
                                    case TeamCluster.Attacker:
                                        projectedSkillProbability -= offenseHalf.ChancePercentageA;
                                        continue;
                                    default:
                                        throw new Exception("Cluster not available");
                                }
                            }
                            continue;
                        // This case and the next use ChancePercentageA whatever the kicker's
                        // position.
                        case KickerSkillFieldPlayerOffensiveTurnUpAmountPercentage defenseHalf:
                            if (defenseHalf.ConditionalTacticsSelf != clubs[i].Club.Coach.PlayStyle.SelectedOffensiveTurnUpTactic)
                                continue;

                            if (kicker.Kicker.Skills.HasMerit(defenseHalf.SkillID))
                            {
                                projectedSkillProbability += defenseHalf.ChancePercentageA;
                                continue;
                            }

                            if (kicker.Kicker.Skills.HasFlaw(defenseHalf.SkillID))
                            {
                                projectedSkillProbability -= defenseHalf.ChancePercentageA;
                                continue;
                            }
                            continue;
                        case KickerSkillFieldPlayerDefensiveTurnUpAmountPercentage defenseTurnUp:
                            if (defenseTurnUp.ConditionalTacticsSelf != clubs[i].Club.Coach.PlayStyle.SelectedDefensiveTurnUpTactic)
                                continue;

                            if (kicker.Kicker.Skills.HasMerit(defenseTurnUp.SkillID))
                            {
                                projectedSkillProbability += defenseTurnUp.ChancePercentageA;
                                continue;
                            }

                            if (kicker.Kicker.Skills.HasFlaw(defenseTurnUp.SkillID))
                            {
                                projectedSkillProbability -= defenseTurnUp.ChancePercentageA;
                                continue;
                            }
                            continue;
                        // This type has no tactic condition.
                        case KickerSkillFieldPlayerWithLimitsAmountPercentage:
                            if (kicker.Kicker.Skills.HasMerit(skill.SkillID))
                            {
                                projectedSkillProbability += skill.ChancePercentageA;
                                continue;
                            }

                            if (kicker.Kicker.Skills.HasFlaw(skill.SkillID))
                            {
                                projectedSkillProbability -= skill.ChancePercentageA;
                                continue;
                            }
                            continue;
                        // Any other skill type throws, but only once a club has a skill kicker
                        // that reaches this switch.
                        default:
                            throw new Exception($"The type: {skill.GetType()} is not a viable type. Skillname: {skill.Name}");
                    }
                }

                // Example: two merit attackers at ChancePercentageA 0.1 give 0.2, a 20% roll. A
                // sum of 0, including merits cancelled by flaws, skips the roll.
                if (projectedSkillProbability != 0)
                {
                    var returnArray = GetTotalBonusChancesByFieldKickerSkills(skill, projectedSkillProbability, i);
                    _actionsToAdd[0] += returnArray[0];
                    _actionsToAdd[1] += returnArray[1];
                }
            }
        }
        return _actionsToAdd;
    }

    /// <summary>
    /// Returns goal deltas from field skills. Only OffensiveOpponentHalf skills whose condition
    /// matches the club's opponent-half tactic add to the sum, using cluster percentages as in the
    /// chance method. Other skill types are ignored rather than rejected.
    /// </summary>
    public int[] GetFieldKickerSkillBonusGoals(MatchClubCache[] clubs)
    {
        _actionsToAdd = new int[2];

        for (int i = 0; i < clubs.Length; i++)
        {
            foreach (KickerSkillFieldPlayer skill in _fieldPlayerGoalSkills)
            {
                float projectedSkillProbability = 0;
                foreach (var kicker in _skillKickers[i])
                {
                    if (skill is KickerSkillFieldPlayerOffensiveOpponentHalf oSkill && oSkill.ConditionalTacticsSelf == clubs[i].Club.Coach.PlayStyle.SelectedOffensiveOpponentHalfTactic)
                    {
                        if (kicker.Kicker.Skills.HasMerit(skill.SkillID))
                        {
                            switch (GetKickerCluster(kicker.CurrentPosition))
                            {
                                case TeamCluster.Defender:
                                    projectedSkillProbability += oSkill.ChancePercentageC;
                                    continue;
                                case TeamCluster.Midfield:
                                    projectedSkillProbability += oSkill.ChancePercentageB;
                                    continue;
                                case TeamCluster.Attacker:
                                    projectedSkillProbability += oSkill.ChancePercentageA;
                                    continue;
                                default:
                                    throw new Exception("Cluster not available");
                            }
                        }
                        if (kicker.Kicker.Skills.HasFlaw(skill.SkillID))
                        {
                            switch (GetKickerCluster(kicker.CurrentPosition))
                            {
                                case TeamCluster.Defender:
                                    projectedSkillProbability -= oSkill.ChancePercentageC;
                                    continue;
                                case TeamCluster.Midfield:
                                    projectedSkillProbability -= oSkill.ChancePercentageB;
                                    continue;
                                case TeamCluster.Attacker:
                                    projectedSkillProbability -= oSkill.ChancePercentageA;
                                    continue;
                                default:
                                    throw new Exception("Cluster not available");
                            }
                        }
                    }
                }

                if (projectedSkillProbability != 0)
                {
                    var returnArray = GetTotalBonusGoalsByFieldKickerSkills(skill, projectedSkillProbability, i);
                    _actionsToAdd[0] += returnArray[0];
                    _actionsToAdd[1] += returnArray[1];
                }
            }
        }

        return _actionsToAdd;
    }


    /// <summary>
    /// Returns a fixed shift from the defending keeper, given when a formular skill's enemy-tactic
    /// condition matches: −0.01 for a skill the keeper has as a merit, +0.01 for a flaw. The order
    /// of the skill list decides which one applies first, and the result is 0 otherwise.
    /// </summary>
    public float GetGoalkeeperSkillBonusGoals(MatchKickerCache opponentGoalkeeper)
    {
        // The tactic is read from the attacking club, the other club in the trait kicker cache.
        MatchClubCache attackingClub = opponentGoalkeeper.MatchTeam;
        // If no other club is cached, the keeper's own club stays as the attacker.
        foreach (var club in _traitKickers.Keys)
            if (club != opponentGoalkeeper.MatchTeam)
                attackingClub = club;
        OffensiveOpponentHalf opponentTactic = attackingClub.Club.Coach.PlayStyle.SelectedOffensiveOpponentHalfTactic;

        foreach (var skill in _goalKeeperGoalSkills)
            if (skill is KickerSkillGoalkeeperWithFormular formularSkill)
                if (opponentGoalkeeper.Kicker.HasMerit(skill.SkillID) && formularSkill.ConditionalTacticsEnemy == opponentTactic)
                    return -0.01f;
                else if (opponentGoalkeeper.Kicker.HasFlaw(skill.SkillID) && formularSkill.ConditionalTacticsEnemy == opponentTactic)
                    return 0.01f;
        return 0;
    }

    /// <summary>
    /// Turns a summed probability into deltas. A non-negative sum rolls 0 to 1 and hits at or below
    /// it; a negative sum rolls −1 to 0 and hits at or above it. So −0.3 hits 30% of the time, and
    /// a magnitude of 1 or more always hits.
    /// </summary>
    private int[] GetTotalBonusChancesByFieldKickerSkills(KickerSkillFieldPlayer skill, float skillProbability, int team)
    {
        int[] returnArray = new int[] { 0, 0 };
        float randomValue = skillProbability >= 0 ? UnityEngine.Random.Range(0f, 1f) : UnityEngine.Random.Range(-1f, 0f);

        // Opponent-half skills move the own count by +1 or −1. BallDefender, Pressing and
        // DuelGoalChanceRemoval remove a chance: the opponent's on a positive hit, the own club's
        // on a negative one. TurnUp, CounterPressing and TricksterGoalChance add one: to the own
        // club on a positive hit, to the opponent on a negative one. Names are compared as exact
        // strings, and any other name changes nothing.
        switch (skill)
        {
            case KickerSkillFieldPlayerOffensiveOpponentHalfAmountPercentage:
                {
                    if (skillProbability > 0 && randomValue <= skillProbability)
                        returnArray[team] += 1;
                    else if (skillProbability < 0 && randomValue >= skillProbability)
                        returnArray[team] -= 1;
                    break;
                }
            case KickerSkillFieldPlayerOffensiveTurnUpAmountPercentage:
                {
                    if (skillProbability > 0 && randomValue <= skillProbability)
                    {
                        if (skill.Name == "BallDefender")
                            returnArray[team == 0 ? 1 : 0] --;
                        else if (skill.Name == "TurnUp")
                            returnArray[team] += 1;
                    }
                    else if (skillProbability < 0 && randomValue >= skillProbability)
                    {
                        if (skill.Name == "BallDefender")
                            returnArray[team]--;
                        else if (skill.Name == "TurnUp")
                            returnArray[team == 0 ? 1 : 0]++;
                    }
                    break;
                }
            case KickerSkillFieldPlayerDefensiveTurnUpAmountPercentage:
                {
                    if (skillProbability > 0 && randomValue <= skillProbability)
                    {
                        if (skill.Name == "Pressing")
                            returnArray[team == 0 ? 1 : 0]--;
                        else if (skill.Name == "CounterPressing")
                            returnArray[team] += 1;
                    }
                    else if (skillProbability < 0 && randomValue >= skillProbability)
                    {
                        if (skill.Name == "Pressing")
                            returnArray[team]--;
                        else if (skill.Name == "CounterPressing")
                            returnArray[team == 0 ? 1 : 0]++;
                    }

                    break;
                }
            case KickerSkillFieldPlayerWithLimitsAmountPercentage:
                {
                    if (skillProbability > 0 && randomValue <= skillProbability)
                    {
                        if (skill.Name == "TricksterGoalChance")
                            returnArray[team] += 1;
                        else if (skill.Name == "DuelGoalChanceRemoval")
                            returnArray[team == 0 ? 1 : 0]--;
                    }
                    else if (skillProbability < 0 && randomValue >= skillProbability)
                    {
                        if (skill.Name == "TricksterGoalChance")
                            returnArray[team == 0 ? 1 : 0]++;
                        else if (skill.Name == "DuelGoalChanceRemoval")
                            returnArray[team]--;
                    }
                    break;
                }
            default:
                throw new Exception($"The type: {skill.GetType()} is not a viable type");
        }

        return returnArray;
    }

    /// <summary>
    /// Uses the same roll as the chance method. Only OffensiveOpponentHalf skills change the count,
    /// and only for the skill kicker's own club.
    /// </summary>
    private int[] GetTotalBonusGoalsByFieldKickerSkills(KickerSkillFieldPlayer skill, float skillProbability, int team)
    {
        int[] returnArray = new int[] { 0, 0 };
        float randomValue = skillProbability >= 0 ? UnityEngine.Random.Range(0f, 1f) : UnityEngine.Random.Range(-1f, 0f);

        if (skill is KickerSkillFieldPlayerOffensiveOpponentHalf)
        {
            if (skillProbability > 0 && randomValue <= skillProbability)
                returnArray[team] += 1;
            else if (skillProbability < 0 && randomValue >= skillProbability)
                returnArray[team] -= 1;
        }
        return returnArray;
    }

    /// <summary>
    /// Goalkeeper-position kickers are left out, since keeper skills are read through each club's
    /// Goalkeeper. The array is filled in place.
    /// </summary>
    private void GetKickersWithSkills(MatchClubCache[] clubs, ref List<MatchKickerCache>[] skillKickers)
    {
        for (int i = 0; i < clubs.Length; i++)
            foreach(var kicker in clubs[i].KickersOnField.Values)
                if (kicker.Kicker.Skills.GetAllMerits().Count > 0 || kicker.Kicker.Skills.GetAllFlaws().Count > 0)
                    if(kicker.CurrentPosition != Kicker.NewPositions.GK)
                        skillKickers[i].Add(kicker);
    }

    private void GetKickersWithTraits(MatchClubCache[] clubs, Dictionary<MatchClubCache, List<MatchKickerCache>> traitKickers)
    {
        // Both entries exist before filling, so a club with no trait kickers maps to an empty
        // list.
        traitKickers.Add(clubs[0], new List<MatchKickerCache>());
        traitKickers.Add(clubs[1], new List<MatchKickerCache>());

        foreach (var matchClub in clubs)
            foreach (var kicker in matchClub.KickersOnField.Values)
                if (kicker.Kicker.Traits.Count >0)
                    traitKickers[matchClub].Add(kicker);
    }

    /// <summary>
    /// Maps a position to its cluster: goalkeepers count as defenders, and any position not listed
    /// throws.
    /// </summary>
    private TeamCluster GetKickerCluster(Kicker.NewPositions kickerPosition)
    {
        switch (kickerPosition)
        {
            case Kicker.NewPositions.GK:
            case Kicker.NewPositions.CB:
            case Kicker.NewPositions.LB:
            case Kicker.NewPositions.RB:
                return TeamCluster.Defender;
            case Kicker.NewPositions.CAM:
            case Kicker.NewPositions.CM:
            case Kicker.NewPositions.CDM:
            case Kicker.NewPositions.LM:
            case Kicker.NewPositions.RM:
                return TeamCluster.Midfield;
            case Kicker.NewPositions.CF:
            case Kicker.NewPositions.LW:
            case Kicker.NewPositions.RW:
                return TeamCluster.Attacker;
            default:
                throw new Exception($"{kickerPosition} is not a viable Position");
        }
    }
}
