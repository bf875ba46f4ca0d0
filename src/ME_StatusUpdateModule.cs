/*
 * Updates kickers' temporary rating, temporary morale and freshness during and after a match. The
 * constructor caches trait lists, freshness skills and text-mode nodes from the
 * MatchEngineProcessor configs. The engine then calls UpdateRatingAndMorale per played situation,
 * UpdateKickerFreshness per club, the foul and goal reaction methods on those events, and
 * SetFreshnessAndRatingChangeAfterMatch once for a finished pairing. Trait morale comes from
 * GetMoraleModificator, which matches a kicker's traits against a config list and hands each match
 * to one of four ReturnTraitSpecificModificator overloads by trait subtype; some overloads also
 * set flags on the club or kicker cache instead of adding morale.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json.Linq;
using System;
using System.Data.SqlTypes;
using TMPro;
/// <summary>
/// This class is responsible for updating both, SKaters and the Goalkeeper regarding Rating, Morale and Freshness
/// </summary>
[System.Serializable]
public class ME_StatusUpdateModule
{
    private MatchEngineProcessor _mep = null;
    private List<MoraleKickerTrait> _teamAffectingMoraleTraits = null;
    private List<MoraleKickerTrait> _selfAffectingMoraleTraits = null;
    private List<KickerSkillFieldPlayer> _fieldKickerFreshnessSkills = null;
    /// <summary>
    /// Text-mode nodes keyed by text ID; each node supplies the attack and defence grade and morale
    /// modifiers that UpdateRatingAndMorale applies.
    /// </summary>
    private Dictionary<string, TextModeObject> _nodeRef = null;
    /// <summary>
    /// Scratch value, used only inside SetRating, holding the kicker's rating before the modifier
    /// is added.
    /// </summary>
    private float _ratingCache = 0f;

    public List<MoraleKickerTrait> TeamAffectingMoraleTraits { get => _teamAffectingMoraleTraits; }
    public List<MoraleKickerTrait> SelfAffectingMoraleTraits { get => _selfAffectingMoraleTraits; }

    public ME_StatusUpdateModule(MatchEngineProcessor processor)
    {
        _mep = processor;
        // Both trait lists are loaded once here and are meant to be passed as the traitList
        // argument of GetMoraleModificator or CheckForTeamAffectingTraits.
        _teamAffectingMoraleTraits = _mep.ProbabilityConfigs.KickerTraitsConfig.GetTeamAffectingTraits();
        _selfAffectingMoraleTraits = _mep.ProbabilityConfigs.KickerTraitsConfig.GetSelfAffectingTraits();
        // Freshness-related skills: each one a kicker has as a merit lowers his freshness loss,
        // each one he has as a flaw raises it.
        _fieldKickerFreshnessSkills = _mep.ProbabilityConfigs.KickerSkillsConfig.GetFreshnessFieldKickerSkillList();
        _nodeRef = _mep.TextModeNodesConfig.Nodes;
    }

    /// <summary>
    /// Applies each situation's node modifiers to one attacking and one defending kicker, clamping
    /// rating to 1..6 and morale to 0..120 through SetRating and SetMorale.
    /// </summary>
    public void UpdateRatingAndMorale(List<ME_ActionModule> situation, Club attackingClub)
    {
        // Both are declared outside the loop, so a situation lacking a kicker on one side reuses
        // the kicker found for that side in an earlier situation.
        MatchKickerCache goalkeeper = null;
        MatchKickerCache attackingKicker = null;
        foreach (var item in situation)
        {
            foreach (var kicker in item.InvolvedKickers)
            {
                // Any involved kicker whose club is not attackingClub becomes the defending
                // target, whatever his position; with several kickers on one side the last one
                // wins.
                if(kicker.Kicker.CurrentClub == attackingClub)
                {
                    attackingKicker = kicker;
                }
                else
                {
                    goalkeeper = kicker;
                }
            }

            // A modifier of zero means the node leaves that value unchanged, so no clamp is run.
            if (_nodeRef[item.TextID].GradeModAttack != 0)
            {
                SetRating(attackingKicker, _nodeRef[item.TextID].GradeModAttack);
            }
            if (_nodeRef[item.TextID].MoraleModAttack != 0)
            {
                SetMorale(attackingKicker, _nodeRef[item.TextID].MoraleModAttack);
            }
            if (_nodeRef[item.TextID].GradeModDefence != 0 || _nodeRef[item.TextID].MoraleModDefence != 0)
            {
                // With no defending kicker involved so far, the defence modifiers go to the
                // opposing goalkeeper: Away's keeper when Home attacks, otherwise Home's.
                if(goalkeeper == null)
                {
                    goalkeeper = _mep.LiveMatchDataHandler.Home.Club == attackingClub ? _mep.LiveMatchDataHandler.Away.Goalkeeper : _mep.LiveMatchDataHandler.Home.Goalkeeper;
                }
            }
            if (_nodeRef[item.TextID].GradeModDefence != 0)
            {
                SetRating(goalkeeper, _nodeRef[item.TextID].GradeModDefence);
            }
            if (_nodeRef[item.TextID].MoraleModDefence != 0)
            {
                SetMorale(goalkeeper, _nodeRef[item.TextID].MoraleModDefence);
            }
        }
    }


    /// <summary>
    /// Rolls, for each kicker on the field, whether he loses a fixed amount of temporary freshness
    /// this tick; lower stamina, flaws and higher commitment raise the chance.
    /// </summary>
    public void UpdateKickerFreshness(MatchClubCache matchClub)
    {
        float finalFreshness;
        // Only the current user's club uses its selected commitment; every other club is rated as
        // Normal. The in-match multipliers run from 0.25 (None) to 1 (AllOut).
        float commitmentDependendMultiplier = matchClub.Club == GameManager.Instance.GetClubOfCurrentUser() ? GetCommitmentDependendMultiplier(GameManager.Instance.GetCurrentUser().userSettings.SelectedCommitment, false) : GetCommitmentDependendMultiplier(Enums.Tactics.Commitments.Normal, false);
        foreach (var kickerCache in matchClub.KickersOnField.Values)
        {
            // The loss chance starts as the inverse of stamina. For example, stamina 70 gives 0.3,
            // one merit skill lowers it to 0.2, and Normal commitment (0.5) brings it down to 0.1.
            finalFreshness = 1 - (float)kickerCache.TemporaryStamina / 100;

            // Each matching skill shifts the chance by a flat 0.1, so three merits remove 0.3
            // whatever the stamina.
            foreach(var freshSkill in _fieldKickerFreshnessSkills)
            {
                if(kickerCache.Kicker.Skills.HasMerit(freshSkill.SkillID))
                {
                    finalFreshness -= 0.1f;
                }
                else if(kickerCache.Kicker.Skills.HasFlaw(freshSkill.SkillID))
                {
                   finalFreshness += 0.1f;
                }
            }
            finalFreshness = finalFreshness * commitmentDependendMultiplier;

            // The float Random.Range includes both ends, so a chance of 1 or more always costs
            // freshness.
            if (UnityEngine.Random.Range(0f, 1f) <= finalFreshness)
            {
                // The loss is a fixed base value from the key-value config, cast to int, so any
                // fraction is dropped; the roll only decides whether it applies.
                kickerCache.TemporaryFreshness -= (int)_mep.ProbabilityConfigs.KeyValuesConfig.KeyValueHolder.StaminaLossBaseValue.Value;
            }

        }
    }

    /// <summary>
    /// Applies post-match freshness loss to every kicker of both clubs who played, then commits
    /// temporary ratings of kickers who played long enough.
    /// </summary>
    public void SetFreshnessAndRatingChangeAfterMatch(KeyValuePair<Club, Club> pairing)
    {
        float finalFreshness;
        MatchClubCache[] clubs = { pairing.Key.MatchTeam, pairing.Value.MatchTeam };

        // player freshness change
        foreach (var team in clubs)
        {
            foreach(var kickerCache in team.GetKickersWithBenchAndGoalkeeper())
            {
                if (kickerCache.playedTime > 0 && kickerCache.CurrentPosition != Kicker.NewPositions.GK)
                {
                    // Field kickers lose the match-end multiplier times minutes played. For
                    // example Normal (0.1) over 90 minutes gives 9; one merit skill makes it 8.1,
                    // which rounds to 8.
                    finalFreshness = team.Club == GameManager.Instance.GetClubOfCurrentUser() ? GetCommitmentDependendMultiplier(GameManager.Instance.GetCurrentUser().userSettings.SelectedCommitment, true) : GetCommitmentDependendMultiplier(Enums.Tactics.Commitments.Normal, true);
                    finalFreshness *= kickerCache.playedTime;
                    foreach (var freshSkill in _fieldKickerFreshnessSkills)
                    {
                        if (kickerCache.Kicker.Skills.HasMerit(freshSkill.SkillID))
                        {
                            // Merits and flaws scale the running value by 10% each, so several
                            // skills compound rather than add.
                            finalFreshness -= finalFreshness * 0.1f;
                        }
                        else if (kickerCache.Kicker.Skills.HasFlaw(freshSkill.SkillID))
                        {
                            finalFreshness += finalFreshness * 0.1f;
                        }
                    }
                    // The loss goes to Kicker.Freshness on the kicker object itself, not to the
                    // match cache.
                    kickerCache.Kicker.Freshness -= Mathf.RoundToInt(finalFreshness);

                }
                else if(kickerCache.playedTime > 0 && kickerCache.CurrentPosition == Kicker.NewPositions.GK)
                {
                    // Goalkeepers lose a tenth of the minutes played by the team's Goalkeeper
                    // cache, e.g. 90 minutes gives 9, and it is taken from that cache's
                    // TemporaryFreshness.
                    team.Goalkeeper.TemporaryFreshness -= Mathf.RoundToInt(team.Goalkeeper.playedTime * 0.1f);
                }
            }
        }

        //player rating change
        foreach (var team in clubs)
        {
            foreach (var kickerCache in team.GetKickersWithBenchAndGoalkeeper())
            {
                // The comparison is strict, so a kicker who played exactly the threshold minutes
                // keeps his previous rating.
                if (kickerCache.playedTime > (int)_mep.ProbabilityConfigs.KeyValuesConfig.KeyValueHolder.PlayedMinutesRatingThreshold.Value)
                {
                    kickerCache.currentRating = kickerCache.TemporaryRating;
                }
            }
        }

    }

    /// <summary>
    /// Runs the trait evaluation for every kicker on the field so that traits which set club flags,
    /// such as Leader, TeamPlayer or Egoist, mark the club.
    /// </summary>
    public void CheckForTeamAffectingTraits(MatchClubCache matchClub, List<MoraleKickerTrait> teamTraitList, bool isTeamAffecting)
    {
        foreach (var kicker in matchClub.KickersOnField.Values)
        {
            int modificator = GetMoraleModificator(kicker, matchClub, teamTraitList, isTeamAffecting);
        }
    }

    /// <summary>
    /// 1st Morale needs to be set, 2nd List needs to be filled
    /// </summary>
    public int GetMoraleModificator(MatchKickerCache matchKicker, MatchClubCache matchClub, List<MoraleKickerTrait> traitList, bool isTeamAffecting)
    {
        // The modifier accumulates over every trait the kicker shares with traitList, each
        // overload adding to the running total.
        int mod = 0;

        foreach (KickerTraitObject kickerTraitObject in matchKicker.Kicker.Traits)
        {
            foreach (MoraleKickerTrait trait in traitList)
            {
                // Kicker traits are matched to config traits by localisation key, not by type or
                // name.
                if (kickerTraitObject.NameLocaKey == trait.LocaKey)
                {
                    Debug.Log("Trait of " + matchKicker.Kicker.LastName + " is: " + trait.Name);
                    // Subtypes are tested before the base type because every non-null entry of the
                    // list is a MoraleKickerTrait; the final else can only be reached by a null
                    // entry.
                    if (trait is MoraleKickerTraitMultiValue)
                    {
                        MoraleKickerTraitMultiValue multiTrait = trait as MoraleKickerTraitMultiValue;
                        mod = ReturnTraitSpecificModificator(multiTrait, matchClub, mod);
                    }
                    else if (trait is MoraleKickerTraitTwoWay)
                    {
                        MoraleKickerTraitTwoWay twoWayTrait = trait as MoraleKickerTraitTwoWay;
                        mod = ReturnTraitSpecificModificator(twoWayTrait, matchClub, mod, isTeamAffecting);
                    }
                    else if (trait is MoraleKickerTraitWithChance)
                    {
                        MoraleKickerTraitWithChance traitWithCance = trait as MoraleKickerTraitWithChance;
                        mod = ReturnTraitSpecificModificator(traitWithCance, matchClub, mod);
                    }
                    else if (trait is MoraleKickerTrait)
                    {
                        mod = ReturnTraitSpecificModificator(trait, matchClub, matchKicker, mod);
                    }
                    else
                    {
                        throw new System.Exception("Unkown Trait type of: " + trait?.ToString());
                    }
                }
            }
        }
        return mod;
    }

    /// <summary>
    /// Applies morale reactions to being fouled; traits are identified by their hardcoded
    /// localisation keys.
    /// </summary>
    public void ApplyFoulReaction(MatchKickerCache fouledKicker)
    {
        foreach (KickerTraitObject kickerTraitObject in fouledKicker.Kicker.Traits)
        {
            if (kickerTraitObject.NameLocaKey == "KickerTraitHothead")
            {
                // The configured chance is compared with a roll in 0..1, so it acts as a fraction
                // and a value of 1 or more always triggers.
                if (UnityEngine.Random.Range(0f, 1f) <= _mep.ProbabilityConfigs.KickerTraitsConfig.KickerTraitProbabilityHolder.HotHead.ChancePercentage)
                {
                    fouledKicker.TemporaryMorale += _mep.ProbabilityConfigs.KickerTraitsConfig.KickerTraitProbabilityHolder.HotHead.ValueA;
                }
            }
            else if (kickerTraitObject.NameLocaKey == "KickerTraitOversensitive")
            {
                // Oversensitive applies its value on every foul, with no roll.
                fouledKicker.TemporaryMorale += _mep.ProbabilityConfigs.KickerTraitsConfig.KickerTraitProbabilityHolder.Oversensitive.ValueA;
            }
        }
    }

    /// <summary>
    /// Moves morale of both full squads, bench and goalkeeper included, by the same random amount
    /// in opposite directions, then updates Fighter bonuses.
    /// </summary>
    public void ApplyGoalReactionToMorale(MatchClubCache scoringTeam, MatchClubCache defendignTeam, int[] goals)
    {
        // The difference is index 0 minus index 1 whatever side scored; e.g. 1-1 gives 0 and a
        // roll of 0..20, 2-1 gives 1 and a roll of 0..10, 3-0 falls to default and 0..5.
        int mod = ReturnMoraleModificatorForGoalReaction(goals[0] - goals[1]);

        foreach (var kicker in scoringTeam.GetKickersWithBenchAndGoalkeeper())
        {
            // Morale is changed directly here, without the 0..120 clamp the SetMorale helpers
            // apply.
            kicker.TemporaryMorale += mod;
        }
        foreach (var kicker in defendignTeam.GetKickersWithBenchAndGoalkeeper())
        {
            kicker.TemporaryMorale -= mod;
        }

        // When the goal levels the score, Fighter kickers who had their behind-bonus lose it
        // again, and their HasFighterBonus flag is cleared.
        if (WasGoalEqualizer(goals))
        {
            foreach(var kicker in scoringTeam.KickersOnField.Values)
            {
                if (kicker.HasFighterBonus)
                {
                    foreach(var trait in kicker.Kicker.Traits)
                    {
                        if(trait.NameLocaKey == "KickerTraitFighter")
                        {
                            kicker.TemporaryMorale -= _mep.ProbabilityConfigs.KickerTraitsConfig.KickerTraitProbabilityHolder.Fighter.ValueA;
                            kicker.HasFighterBonus = false;
                        }
                    }
                }
            }
        }

        // A conceding team that is now behind gives Fighter kickers the bonus only if they do not
        // hold it already, and sets HasFighterBonus for the kickers that receive it.
        if (IsTeamBehind(defendignTeam))
        {
            foreach (var kicker in defendignTeam.KickersOnField.Values)
            {
                if (!kicker.HasFighterBonus)
                {
                    foreach (var trait in kicker.Kicker.Traits)
                    {
                        if (trait.NameLocaKey == "KickerTraitFighter")
                        {
                            kicker.TemporaryMorale += _mep.ProbabilityConfigs.KickerTraitsConfig.KickerTraitProbabilityHolder.Fighter.ValueA;
                            kicker.HasFighterBonus = true;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reads the live score, not a passed score, and reports whether the given club is the one with
    /// fewer goals; a draw always yields false.
    /// </summary>
    public bool IsTeamBehind(MatchClubCache matchClub)
    {
        int[] goals = _mep.LiveMatchDataHandler.MatchStats.Goals;
        // Index 0 is taken as Home's goals and index 1 as Away's; a draw leaves no lowest-scoring
        // team.
        MatchClubCache lowestScoringTeam = goals[0] < goals[1] ? _mep.LiveMatchDataHandler.Home : goals[0] > goals[1] ? _mep.LiveMatchDataHandler.Away : null;

        if (lowestScoringTeam != null && matchClub == lowestScoringTeam)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True whenever the two scores are level, so it must be called with the score after the goal
    /// to mean the goal equalised.
    /// </summary>
    public bool WasGoalEqualizer(int[] goals)
    {
        if (goals[0] == goals[1])
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The integer Random.Range excludes its upper bound, so the cases roll 0..10, 0..20, 0..10 and
    /// 0..5.
    /// </summary>
    private int ReturnMoraleModificatorForGoalReaction(int goalDiff)
    {
        switch (goalDiff)
        {
            case -1:
                return UnityEngine.Random.Range(0, 11);
            case 0:
                return UnityEngine.Random.Range(0, 21);
            case 1:
                return UnityEngine.Random.Range(0, 11);
            default:
                return UnityEngine.Random.Range(0, 6);
        }
    }

    /// <summary>
    /// Match-ending multipliers are always one fifth of the in-match ones, e.g. Normal gives 0.5
    /// during the match and 0.1 at its end.
    /// </summary>
    private float GetCommitmentDependendMultiplier(Enums.Tactics.Commitments commitment, bool isMatchEnding)
    {
        switch (commitment)
        {
            case Enums.Tactics.Commitments.None:
                if (isMatchEnding) return 0.05f;
                else return 0.25f;
            case Enums.Tactics.Commitments.Less:
                if (isMatchEnding) return 0.075f;
                else return 0.375f;
            case Enums.Tactics.Commitments.Normal:
                if (isMatchEnding) return 0.1f;
                else return 0.5f;
            case Enums.Tactics.Commitments.AboveAverage:
                if (isMatchEnding) return 0.15f;
                else return 0.75f;
            case Enums.Tactics.Commitments.AllOut:
                if (isMatchEnding) return 0.2f;
                else return 1f;
            default:
                // Any enum value outside the five handled ones throws.
                throw new SystemException("Commitments setting: " + commitment.ToString() + " does not exist");

        }
    }
    /// <summary>
    /// This Method returns the value of the modificator of the specific trait
    /// </summary>
    private int ReturnTraitSpecificModificator(MoraleKickerTrait trait, MatchClubCache matchClub, MatchKickerCache matchKicker, int mod)
    {
        // Handles the plain MoraleKickerTrait names; Leader and TeamPlayer only set club flags and
        // add nothing to the modifier.
        switch (trait.Name)
        {
            case "Leader":
                if (!matchClub.HasLeaderOnPitch)
                {
                    matchClub.HasLeaderOnPitch = true;
                }
                break;
            case "Follower":
                // Follower reads the club's leader flag as it stands, so the result depends on
                // whether the club's Leader was processed before this kicker.
                if (!matchClub.HasLeaderOnPitch)
                {
                    mod += trait.ValueA;
                }
                break;
            case "Hardworking":
                // Hardworking and Lazy add ValueA unconditionally; any sign difference between
                // them comes from config.
                mod += trait.ValueA;
                break;
            case "Lazy":
                mod += trait.ValueA;
                break;
            case "TeamPlayer":
                if (!matchClub.HasTeamPlayerOnPitch)
                {
                    matchClub.HasTeamPlayerOnPitch = true;
                }
                break;
            case "Fighter":
                // Setting HasFighterBonus here lets ApplyGoalReactionToMorale remove the bonus
                // after an equaliser and avoid granting it twice.
                if (IsTeamBehind(matchClub))
                {
                    mod += trait.ValueA;
                    matchKicker.HasFighterBonus = true;
                }
                break;
            case "Sorehead":
                // Sorehead only applies once play has started, i.e. from minute 1 on.
                if(_mep.CurrentMinute  > 0)
                {
                    mod += trait.ValueA;
                }
                break;
            case "Oversensitive":
                // Oversensitive and HotHead contribute nothing here; their effect is applied in
                // ApplyFoulReaction.
                break;
            default:
                throw new System.Exception("No Such name found: " + trait.Name);
        }
        return mod;
    }

    private int ReturnTraitSpecificModificator(MoraleKickerTraitWithChance trait, MatchClubCache matchClub, int mod)
    {
        switch (trait.Name)
        {
            case "HotHead":
                break;
            case "Phlegmatic":
                // Phlegmatic's chance is rolled anew on each evaluation.
                if (UnityEngine.Random.Range(0f, 1f) <= trait.ChancePercentage)
                {
                    mod += trait.ValueA;
                }
                break;
            default:
                throw new System.Exception("No Such name found: " + trait.Name);
        }
        return mod;
    }

    private int ReturnTraitSpecificModificator(MoraleKickerTraitTwoWay trait, MatchClubCache matchClub, int mod, bool isTeamAffecting)
    {
        switch (trait.Name)
        {
            case "HomePlayer":
                mod += matchClub == _mep.LiveMatchDataHandler.Home ? trait.ValueA : trait.ValueB; //home-player-trait is negativ outside 
                break;
            case "Egoist":
                // On a team-affecting pass Egoist only flags the club; on a self-affecting pass it
                // adds ValueA.
                if (isTeamAffecting)
                {
                    matchClub.HasEgoistOnPitch = true;
                }
                else
                {
                    mod += trait.ValueA;
                }
                break;
            case "Joker":
                if (_mep.CurrentMinute >= 60)
                {
                    mod += trait.ValueA; //supersub in last 30 min
                }
                else
                {
                    mod += trait.ValueB; //substitute in first 60 min
                }
                break;
            default:
                throw new System.Exception("No Such name found: " + trait.Name);
        }
        return mod;
    }

    private int ReturnTraitSpecificModificator(MoraleKickerTraitMultiValue trait, MatchClubCache matchClub, int mod)
    {
        switch (trait.Name)
        {
            case "FairWeatherPlayer":
                // Weather is read from the global match manager; Cloudy is neutral, the three good
                // weathers map to ValueA..ValueC and the three bad ones to BadValueA..BadValueC.
                switch (GameManager.Instance.MatchMgr.MatchDayData.Weather)
                {
                    case WeatherProbabilities.WeatherType.Cloudy:
                        break;
                    case WeatherProbabilities.WeatherType.Hot:
                        mod += trait.ValueA;
                        break;
                    case WeatherProbabilities.WeatherType.Bright:
                        mod += trait.ValueB;
                        break;
                    case WeatherProbabilities.WeatherType.Clear:
                        mod += trait.ValueC;
                        break;
                    case WeatherProbabilities.WeatherType.Snow:
                        mod += trait.BadValueA;
                        break;
                    case WeatherProbabilities.WeatherType.Rain:
                        mod += trait.BadValueB;
                        break;
                    case WeatherProbabilities.WeatherType.Sleet:
                        mod += trait.BadValueC;
                        break;
                    default:
                        throw new System.Exception("No Such weather found: " + GameManager.Instance.MatchMgr.MatchDayData.Weather.ToString());
                }
                break;
            default:
                throw new System.Exception("No Such name found: " + trait.Name);
        }
        return mod;
    }
    private void SetRating(MatchKickerCache kicker, float modificator)
    {
        _ratingCache = kicker.TemporaryRating;

        // Clamps the result to 1..6; e.g. rating 5.5 with modifier +1 gives 6.5, which sets 6, and
        // a sum of exactly 6 or 1 is taken by the first branch.
        if (_ratingCache + modificator <= 6 && _ratingCache + modificator >= 1)
        {
            kicker.TemporaryRating += modificator;
            return;
        }
        else if (_ratingCache + modificator >= 6)
        {
            kicker.TemporaryRating = 6;
            return;
        }
        else if (_ratingCache + modificator <= 1)
        {
            kicker.TemporaryRating = 1;
            return;
        }
    }

    private void SetMorale(MatchKickerCache kicker, int modificator)
    {
        // Same clamp as the list overload below but written out as branches: e.g. 115 + 10 gives
        // 120, and 5 - 10 gives 0.
        if (kicker.TemporaryMorale + modificator >= 0 && kicker.TemporaryMorale + modificator <= 120)
        {
            kicker.TemporaryMorale += modificator;
            return;
        }
        else if (kicker.TemporaryMorale + modificator <= 0)
        {
            kicker.TemporaryMorale = 0;
            return;
        }
        else if (kicker.TemporaryMorale + modificator >= 120)
        {
            kicker.TemporaryMorale = 120;
            return;
        }
    }

    /// <summary>
    /// Adds the same modifier to every given kicker, clamping each result to 0..120.
    /// </summary>
    public void SetMorale(List<MatchKickerCache> matchKickerCaches, int modificator)
    {
        foreach (var kickerCache in matchKickerCaches)
        {
            kickerCache.TemporaryMorale = Mathf.Clamp(kickerCache.TemporaryMorale + modificator, 0, 120);
        }
    }
}
