/*
 * Builds training-category game events. BuildTrainingEvent picks the target club and a shuffled
 * copy of its kickers and stores both in static fields. It then builds one GameEventAction for an
 * event without choices, or one action per choice index. Each action gets its values from
 * GetAdjustmentsForType, which switches on the event type and choice index to create kicker and
 * club adjustments through GE_AdjustmentHelper, collect their consequence entries, and gather
 * kicker names for the localized text. The adjustments are computed when the event is built but
 * applied only when an action's callback runs. Because the targets live in static fields,
 * BuildTrainingEvent must run before any action is built, and every call replaces the targets of
 * the previous event.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using Enums.Medicine;
using GameEvents.GameEventEnums;

using static Enums.Training.TrainingEnums;
namespace GameEvents.GameEventCollection {
    /// <summary>
    /// Holds all per-event targets in static fields. One event is built at a time, and each
    /// BuildTrainingEvent call overwrites what the previous call stored.
    /// </summary>
    public static class GE_TrainingEvents {

        //All the (indirect) parameters that can be overridden
        public static List<Kicker> DEBUG_OverrideTargetKickers { get; set; }
        /// <summary>
        /// When non-null, this club is used instead of the current user's club. The kicker pool
        /// still comes from DEBUG_OverrideTargetKickers if that is set, and from this club's
        /// Kickers otherwise.
        /// </summary>
        public static Club DEBUG_OverrideTargetClub { get; set; }

        //Saving state
        private static Club affectedClub;
        /// <summary>
        /// Shuffled candidate kickers for the current event. GetAdjustmentsForType copies this list
        /// per call, so filtering done for one choice never shrinks the pool seen by the next
        /// choice.
        /// </summary>
        private static List<Kicker> affectedKickers;

        //build your events here
        public static GameEvent BuildTrainingEvent(GameEventType eType) {
            // A non-null override always wins. Otherwise the club is fetched from
            // GameManager.Instance on every call.
            affectedClub = DEBUG_OverrideTargetClub ?? GameManager.Instance.GetClubOfCurrentUser();
            // The shuffle happens once per event, and it decides which kicker the later cases pick
            // through kickers[0], Take(1) or Take(2). Example: a squad A,B,C,D shuffled to C,A,D,B
            // makes BadPlanning adjust and name C and A.
            affectedKickers = new List<Kicker>(DEBUG_OverrideTargetKickers ?? affectedClub.Kickers).Shuffle().ToList();

            // A count of zero or less means the event has no choices. The single action is then
            // built with a null choice index, which GetAdjustmentsForType turns into -1.
            var objectCount = GameEventLocalization.CountChoices(eType);
            if (objectCount <= 0) {
                // This single action's response description also supplies the parameters for the
                // event's own description.
                var zero = BuildTrainingGameEventAction(eType);
                return new GameEvent(GameEventLocalization.GetTitleLocaKey(eType),
                                     (GameEventLocalization.GetDescriptionLocaKey(eType), zero.eventResponse.description.Item2),
                                     zero, eType);
            }
            // One action is built per choice index from 0 to objectCount-1, each from the same
            // stored targets. Every call starts from the same shuffled order and applies the same
            // trait filter, so trait-based cases name the same kicker in every choice. Example:
            // objectCount 3 builds actions for indices 0, 1 and 2.
            List<GameEventAction> geActionList = new List<GameEventAction>();
            for (var i = 0; i < objectCount; i++) {
                geActionList.Add(BuildTrainingGameEventAction(eType, i));
            }
            // geActionList[0] exists on this path, because objectCount is at least 1 here and the
            // loop added that many actions.
            return new GameEvent(GameEventLocalization.GetTitleLocaKey(eType),
                                (GameEventLocalization.GetDescriptionLocaKey(eType), geActionList[0].eventResponse.description.Item2),
                                 geActionList, eType);
        }
        /// <summary>
        /// Builds one selectable action. The adjustments and consequence texts are computed now,
        /// wrapped into a response, and the adjustments are applied later by a callback. choiceIdx
        /// stays null for events without choices, and it selects both the localization keys and the
        /// branch taken in GetAdjustmentsForType.
        /// </summary>
        private static GameEventAction BuildTrainingGameEventAction(GameEventType eType, int? choiceIdx = null) {
            //build the description and consequences and query the parameters for those
            var effects = GetAdjustmentsForType(eType, choiceIdx, out var descriptionParams, out var consequenceList);
            // Converts the (effect, parameters) pairs into display consequences.
            // GetAdjustmentsForType always creates the list, and the list is empty for event types
            // that the switch does not handle.
            var allConsequences = GameEventActionBuilder.BuildConsequences(consequenceList);

            // Query description and consequence Strings, then add any extra params
            var description = GameEventActionBuilder.BuildDescription(
                GameEventLocalization.GetResponseDescriptionLocaKey(eType, choiceIdx),
                descriptionParams?.ToArray());

            // Bundles the response text with the consequences, so both are ready before this
            // action is chosen.
            var geResponse = GameEventActionBuilder.BuildGameEventResponse(description, allConsequences);

            // The choice label receives the same descriptionParams as the response, so any kicker
            // named in the response is also available to the choice text.
            return GameEventActionBuilder.BuildGameEventAction(
                       (GameEventLocalization.GetChoiceLocaKey(eType, choiceIdx), descriptionParams?.ToArray()),
                       () => {
                           //this is where the adjustment is made
                           if (effects.kickerAdjustment != null) GE_AdjustmentHelper.ApplyKickerAdjustment(effects.kickerAdjustment.Value);
                           // Kicker changes are applied before club changes. Either adjustment may
                           // be null, in which case that half is skipped; an action with both
                           // halves null changes nothing when run.
                           if (effects.clubAdjustment != null) GE_AdjustmentHelper.ApplyClubAdjustment(effects.clubAdjustment.Value);
                       },
                       geResponse);
        }

        //Choose the adjustments based on what type of GameEvent is being called and calculate the description parameters and a list of consequences
        private static GE_AdjustmentHelper.Adjustments GetAdjustmentsForType(GameEventType eType, int? choiceIndex, out List<string> descriptionParams, out List<(string effect, string[] parameter)> consequenceList) {
            // A fresh Adjustments value is created per call. The cases below fill in
            // kickerAdjustment and clubAdjustment, and the result is returned to be captured by
            // the action's callback.
            var effects = new GE_AdjustmentHelper.Adjustments();
            // -1 never matches a numbered case, so for events without choices every inner switch
            // falls through to default, which shares its body with case 0. An out-of-range index
            // such as 5 also lands in that branch.
            var index = choiceIndex ?? -1; // index will be -1 when there is no choice
            // Cases append kicker consequences before club consequences, which fixes their order
            // in the list passed to BuildConsequences.
            consequenceList = new List<(string, string[])>();
            // Stays null unless the case names kickers in its text.
            descriptionParams = null;

            //Shortcuts
            Club club = affectedClub;
            // Local copy, so ForceTrait and Take can narrow or replace it without touching
            // affectedKickers, which later choices of the same event still need in full.
            List<Kicker> kickers = new List<Kicker>(affectedKickers);

            //tmp refs
            List<(string effect, string[] parameter)> kickerConsquences, clubConsquences;

            // Cases that call neither ForceTrait nor Take pass the whole shuffled pool to
            // CreateKickerAdjustment. Cases that do narrow the list adjust and name only the
            // kickers that remain.
            switch (eType) {
                case GameEventType.Training_Event_TrainAndTravelTechnique:
                    // Each skill entry pairs a skill id read from the match-engine probability
                    // config with an upgrade of 0.1f. The three leading integers are 0 and the
                    // injury slot is null here.
                    effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                        0, 0, 0, null, new List<(int skill, float upgrade)>
                        {
                            (GameDesignData.MatchEngineProbabilityConfigs.KickerSkillsConfig.KickerSkillFieldPlayerProbabilityHolder.TricksterPass.SkillID, 0.1f),
                        }, out kickerConsquences);
                    effects.clubAdjustment = null;
                    consequenceList.AddRange(kickerConsquences);

                    break;

                case GameEventType.Training_Event_TrainAndTravelDuel:
                    effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                        0, 0, 0, null, new List<(int skill, float upgrade)>
                        {
                            (GameDesignData.MatchEngineProbabilityConfigs.KickerSkillsConfig.KickerSkillFieldPlayerProbabilityHolder.DuelTackle.SkillID, 0.1f),
                        }, out kickerConsquences);
                    // This case creates a club adjustment alongside the skill upgrade, so both
                    // consequence lists are appended, kicker entries first.
                    effects.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(club,
                        1, 0, 0, 0, 0, 0, 0, out clubConsquences);
                    consequenceList.AddRange(kickerConsquences);
                    consequenceList.AddRange(clubConsquences);
                    break;

                case GameEventType.Training_Event_TrainAndTravelHeader:
                    // Unlike the other skill cases, the third integer is 1 here, so this
                    // adjustment carries a value besides the Header upgrade.
                    effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                        0, 0, 1, null, new List<(int skill, float upgrade)>
                        {
                            (GameDesignData.MatchEngineProbabilityConfigs.KickerSkillsConfig.KickerSkillFieldPlayerProbabilityHolder.Header.SkillID, 0.1f),
                        }, out kickerConsquences);
                    effects.clubAdjustment = null;
                    consequenceList.AddRange(kickerConsquences);
                    break;

                case GameEventType.Training_Event_TrainAndTravelFlanks:
                    effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                        0, 0, 0, null, new List<(int skill, float upgrade)>
                        {
                            (GameDesignData.MatchEngineProbabilityConfigs.KickerSkillsConfig.KickerSkillFieldPlayerProbabilityHolder.Flanking.SkillID, 0.1f),
                        }, out kickerConsquences);
                    effects.clubAdjustment = null;
                    consequenceList.AddRange(kickerConsquences);
                    break;

                case GameEventType.Training_Event_TrainAndTravelWillToWin:
                    // Club-only case: kickerAdjustment is null, so no kicker consequences are
                    // produced or applied.
                    effects.kickerAdjustment = null;
                    effects.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(club,
                        0, 0, 5, 0, 0, 0, 0, out clubConsquences);
                    consequenceList.AddRange(clubConsquences);
                    break;

                case GameEventType.Training_Event_TrainAndTravelFreeShot:
                    // Two skills share one adjustment: PenaltyTaker from the field-player config
                    // and PenaltyKiller from the goalkeeper config, each raised by 0.1f.
                    effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                        0, 0, 0, null, new List<(int skill, float upgrade)>
                        {
                            (GameDesignData.MatchEngineProbabilityConfigs.KickerSkillsConfig.KickerSkillFieldPlayerProbabilityHolder.PenaltyTaker.SkillID, 0.1f),
                            (GameDesignData.MatchEngineProbabilityConfigs.KickerSkillsConfig.KickerSkillGoalkeeperProbabilityHolder.PenaltyKiller.SkillID, 0.1f)
                        }, out kickerConsquences);
                    effects.clubAdjustment = null;
                    consequenceList.AddRange(kickerConsquences);
                    break;

                case GameEventType.Training_Event_BrokenShowerProfessional:
                    // ForceTrait narrows kickers to at most one kicker whose
                    // ProfessionallOrScandalmagnet trait is good. That kicker is only named in the
                    // text, because this case makes no kicker adjustment.
                    ForceTrait(ref kickers, KickerTraits.ProfessionallOrScandalmagnet, true);

                    effects.kickerAdjustment = null;
                    effects.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(club,
                        1, 0, 0, 0, 0, 0, 0, out clubConsquences);
                    consequenceList.AddRange(clubConsquences);

                    // kickers[0] is the single kicker left by ForceTrait, so the name shown is the
                    // trait holder's name.
                    descriptionParams = new List<string>
                    {
                        GE_AdjustmentHelper.FormatParameter(kickers[0].GetFullFormattedName())
                    };
                    break;

                case GameEventType.Training_Event_BrokenShowerScandalMagnet:
                    // Same trait as the previous case but with the opposite polarity (false), so
                    // the two BrokenShower variants select different kickers.
                    ForceTrait(ref kickers, KickerTraits.ProfessionallOrScandalmagnet, false);

                    // Both branches assign kickerConsquences and clubConsquences, which is why the
                    // appends can happen after the switch. The choices differ only in the size and
                    // sign of the kicker value and in the size of the club value.
                    switch (index) {
                        case 0:
                        default:
                            effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                                0, 0, -15, null, null, out kickerConsquences);
                            effects.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(club,
                                0, 0, 0, 0, 0, -2, 0, out clubConsquences);
                            break;

                        case 1:
                            effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                                0, 0, 15, null, null, out kickerConsquences);
                            effects.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(club,
                                0, 0, 0, 0, 0, -10, 0, out clubConsquences);
                            break;
                    }
                    consequenceList.AddRange(kickerConsquences);
                    consequenceList.AddRange(clubConsquences);

                    descriptionParams = new List<string>
                    {
                        GE_AdjustmentHelper.FormatParameter(kickers[0].GetFullFormattedName()),
                    };
                    break;

                case GameEventType.Training_Event_BrokenShowerTrainingChamp:
                    ForceTrait(ref kickers, KickerTraits.HardworkingOrLazy, true);

                    // The adjustment is built from the single trait holder left by ForceTrait, so
                    // the -30 value targets that one kicker rather than the squad.
                    effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                        0, -30, 0, null, null, out kickerConsquences);
                    effects.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(club,
                        3, 0, 0, 0, 0, 0, 0, out clubConsquences);
                    consequenceList.AddRange(kickerConsquences);
                    consequenceList.AddRange(clubConsquences);

                    descriptionParams = new List<string>
                    {
                        GE_AdjustmentHelper.FormatParameter(kickers[0].GetFullFormattedName()),
                    };
                    break;

                case GameEventType.Training_Event_BrokenShowerHotHead:
                    ForceTrait(ref kickers, KickerTraits.HotHeadOrOversensitive, true);

                    // Choices 0 and 1 each assign only one of the consequence variables, so every
                    // branch appends its own entries instead of appending after the switch.
                    switch (index) {
                        case 0: //go to doctor
                        default:
                            // InjuryID.PrivateProblems fills the injury slot and all three
                            // integers are 0, so the injury is the only kicker effect of this
                            // choice.
                            effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                                0, 0, 0, InjuryID.PrivateProblems, null, out kickerConsquences);
                            effects.clubAdjustment = null;
                            consequenceList.AddRange(kickerConsquences);
                            break;

                        case 1: //take money from player for therapy
                            effects.kickerAdjustment = null;
                            effects.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(club,
                                1, 0, 0, 0, 0, 0, 0, out clubConsquences);
                            consequenceList.AddRange(clubConsquences);
                            break;

                        case 2: //no doctor, tell all about this
                            effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                                0, 0, 3, null, null, out kickerConsquences);
                            effects.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(club,
                                0, 0, 0, -3, 0, -3, 0, out clubConsquences);
                            consequenceList.AddRange(kickerConsquences);
                            consequenceList.AddRange(clubConsquences);
                            break;
                    }
                    descriptionParams = new List<string>
                    {
                        GE_AdjustmentHelper.FormatParameter(kickers[0].GetFullFormattedName()),
                    };
                    break;

                case GameEventType.Training_Event_SeniorSiege:
                    // No filter is applied here: both negative values go into an adjustment built
                    // from the whole shuffled pool.
                    effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                        -10, -10, 0, null, null, out kickerConsquences);
                    effects.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(club,
                        0, 0, 0, 1, 0, 1, 0, out clubConsquences);
                    consequenceList.AddRange(kickerConsquences);
                    consequenceList.AddRange(clubConsquences);
                    break;

                case GameEventType.Training_Event_SeniorTour:
                    effects.kickerAdjustment = null;
                    effects.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(club,
                        0, 0, 0, 0, 0, 1, 0, out clubConsquences);
                    consequenceList.AddRange(clubConsquences);
                    break;

                case GameEventType.Training_Event_SeniorApplause:
                    effects.kickerAdjustment = null;
                    effects.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(club,
                        1, 0, 0, 0, 0, 0, 0, out clubConsquences);
                    consequenceList.AddRange(clubConsquences);
                    break;

                case GameEventType.Training_Event_NotSoFast:
                    // Set before the inner switch because no choice of this event changes the
                    // club. Only the kicker variable is assigned per branch, and it is appended
                    // once afterwards.
                    effects.clubAdjustment = null;
                    switch (index) {
                        case 0: //play people off each other
                        default:
                            effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                                5, 0, -10, null, null, out kickerConsquences);
                            break;
                        case 1: //talk to all groups
                            effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                                5, -5, 0, null, null, out kickerConsquences);
                            break;
                        case 2: //snatch one group experience
                            effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                                -5, 5, 10, null, null, out kickerConsquences);
                            break;
                    }
                    consequenceList.AddRange(kickerConsquences);
                    break;

                case GameEventType.Training_Event_YogaInitiative:
                    effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                        0, 3, 0, null, null, out kickerConsquences);
                    effects.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(club,
                        3, 0, 0, 0, 0, 0, 0, out clubConsquences);
                    consequenceList.AddRange(kickerConsquences);
                    consequenceList.AddRange(clubConsquences);

                    // This case picks a name without narrowing kickers. FirstOrDefault finds the
                    // first kicker in shuffled order whose LeaderOrFollower trait is good, while
                    // the adjustment above still uses the whole list.
                    descriptionParams = new List<string>
                    {
                        GE_AdjustmentHelper.FormatParameter(kickers.FirstOrDefault(k => k.TryGetTrait(KickerTraits.LeaderOrFollower, out var t) && t.IsGoodTrait).GetFullFormattedName()),
                    };
                    break;

                case GameEventType.Training_Event_GhostHour:
                    // Keeps one kicker whose HotHeadOrOversensitive trait is not good, and only
                    // that kicker receives the -5 value.
                    ForceTrait(ref kickers, KickerTraits.HotHeadOrOversensitive, false);

                    effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                        0, -5, 0, null, null, out kickerConsquences);
                    effects.clubAdjustment = null;
                    consequenceList.AddRange(kickerConsquences);

                    descriptionParams = new List<string>
                    {
                        GE_AdjustmentHelper.FormatParameter(kickers[0].GetFullFormattedName()),
                    };
                    break;

                case GameEventType.Training_Event_BrutalHonesty:
                    // Keeps one kicker whose NervousOrLightfoot trait is good. That kicker is both
                    // the target of the -20 value and the name in the text.
                    ForceTrait(ref kickers, KickerTraits.NervousOrLightfoot, true);

                    effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                        0, 0, -20, null, null, out kickerConsquences);
                    effects.clubAdjustment = null;
                    consequenceList.AddRange(kickerConsquences);

                    descriptionParams = new List<string>
                    {
                        GE_AdjustmentHelper.FormatParameter(kickers[0].GetFullFormattedName()),
                    };
                    break;

                case GameEventType.Training_Event_BadPlanning:
                    // Take(2) keeps the first two shuffled kickers. Both receive the adjustment
                    // and both are named, in order, below; kickers[1] requires a pool of at least
                    // two kickers.
                    kickers = kickers.Take(2).ToList();
                    effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                        -2, 3, 5, null, null, out kickerConsquences);
                    effects.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(club,
                        0, -2, 0, 0, 0, 0, 0, out clubConsquences);
                    consequenceList.AddRange(kickerConsquences);
                    consequenceList.AddRange(clubConsquences);

                    descriptionParams = new List<string>
                    {
                        GE_AdjustmentHelper.FormatParameter(kickers[0].GetFullFormattedName()),
                        GE_AdjustmentHelper.FormatParameter(kickers[1].GetFullFormattedName()),
                    };
                    break;

                case GameEventType.Training_Event_TrainingPool:
                    // Applied to the whole pool, together with a club adjustment. HuntedKickers
                    // below uses the same club values with different kicker values.
                    effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                        2, 3, 2, null, null, out kickerConsquences);
                    effects.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(club,
                        2, 0, 0, 0, 0, 5, 0, out clubConsquences);
                    consequenceList.AddRange(kickerConsquences);
                    consequenceList.AddRange(clubConsquences);
                    break;

                case GameEventType.Training_Event_HuntedKickers:
                    effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                        3, -4, 0, null, null, out kickerConsquences);
                    effects.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(club,
                        2, 0, 0, 0, 0, 5, 0, out clubConsquences);
                    consequenceList.AddRange(kickerConsquences);
                    consequenceList.AddRange(clubConsquences);
                    break;

                case GameEventType.Training_Event_Impose:
                    // Only choice 0 changes kickers. Choice 1 leaves kickerAdjustment null, so its
                    // effects reach the club values alone.
                    switch (index) {
                        case 0: //allow joke
                        default:
                            effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                                0, -10, 0, null, null, out kickerConsquences);
                            effects.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(club,
                                0, -10, 0, 0, 3, 0, 0, out clubConsquences);
                            consequenceList.AddRange(kickerConsquences);
                            consequenceList.AddRange(clubConsquences);
                            break;
                        case 1: //penalize jokesters
                            effects.kickerAdjustment = null;
                            effects.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(club,
                                5, 10, 0, 0, -6, 0, 0, out clubConsquences);
                            consequenceList.AddRange(clubConsquences);
                            break;
                    }
                    break;

                case GameEventType.Training_Event_Lazy:
                    // Selects a kicker whose HardworkingOrLazy trait is not good. This is the
                    // opposite polarity to BrokenShowerTrainingChamp and ALotHelpsALot, which keep
                    // the good side.
                    ForceTrait(ref kickers, KickerTraits.HardworkingOrLazy, false);
                    switch (index) {
                        case 0: //find it funny
                        default:
                            effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                                -20, 10, 0, null, null, out kickerConsquences);
                            effects.clubAdjustment = null;
                            consequenceList.AddRange(kickerConsquences);
                            break;
                        case 1: //dont find it funny
                            effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                                10, 0, -10, null, null, out kickerConsquences);
                            effects.clubAdjustment = null;
                            consequenceList.AddRange(kickerConsquences);
                            break;
                        case 2: //music is the key
                            effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                                -10, 0, -20, null, null, out kickerConsquences);
                            effects.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(club,
                                0, 5, 0, 0, 0, 0, 0, out clubConsquences);
                            consequenceList.AddRange(kickerConsquences);
                            consequenceList.AddRange(clubConsquences);
                            break;
                    }
                    descriptionParams = new List<string>
                    {
                        GE_AdjustmentHelper.FormatParameter(kickers[0].GetFullFormattedName()),
                    };
                    break;

                case GameEventType.Training_Event_ALotHelpsALot:
                    ForceTrait(ref kickers, KickerTraits.HardworkingOrLazy, true);

                    // The ids of all light-severity injuries are collected before the switch, and
                    // choice 0 draws one of them at random.
                    var lightInjuryIds = GameDesignData.Medicine.GetInjuriesBySeverity(InjurySeverity.Light).Select(i => i.InjuryID).ToList();
                    switch (index) {
                        case 0: //if confident, will kick ass. depending on the underlying random number.
                        default:
                            // Random.value <= 0.25f gives roughly a one-in-four chance of an
                            // injury. Random.Range with int bounds excludes the upper bound, so
                            // with 4 light injuries the index falls in 0 to 3. The cast to
                            // InjuryID? lets null stand for no injury.
                            effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                                20, -20, 10, UnityEngine.Random.value <= 0.25f ? lightInjuryIds[UnityEngine.Random.Range(0, lightInjuryIds.Count)] : (InjuryID?)null, null, out kickerConsquences);
                            effects.clubAdjustment = null;
                            consequenceList.AddRange(kickerConsquences);
                            break;
                        case 1: //insist kickers work out
                            effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                                -5, 10, -5, null, null, out kickerConsquences);
                            effects.clubAdjustment = null;
                            consequenceList.AddRange(kickerConsquences);
                            break;
                        case 2: //loosen up a bit, kickers will like this, show up hung over
                            effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                                15, 0, -10, null, null, out kickerConsquences);
                            effects.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(club,
                                0, 0, 0, 0, 0, 0, -10000, out clubConsquences);
                            consequenceList.AddRange(kickerConsquences);
                            consequenceList.AddRange(clubConsquences);
                            break;
                    }
                    descriptionParams = new List<string>
                    {
                        GE_AdjustmentHelper.FormatParameter(kickers[0].GetFullFormattedName()),
                    };
                    break;

                case GameEventType.Training_Event_Breathtaking:
                    effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                        -5, 0, 0, null, null, out kickerConsquences);
                    effects.clubAdjustment = null;
                    consequenceList.AddRange(kickerConsquences);
                    break;

                case GameEventType.Training_Event_BadEntrance:
                    // Take(1) without a trait filter: the first shuffled kicker, whoever it is,
                    // gets the adjustment and is named in the text.
                    kickers = kickers.Take(1).ToList();
                    effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                        0, 0, 2, null, null, out kickerConsquences);
                    effects.clubAdjustment = null;
                    consequenceList.AddRange(kickerConsquences);

                    descriptionParams = new List<string>
                    {
                        GE_AdjustmentHelper.FormatParameter(kickers[0].GetFullFormattedName()),
                    };
                    break;

                case GameEventType.Training_Event_TrainingAnecdotes:
                    // Both choices change only the club and both assign clubConsquences, so the
                    // list is appended once after the switch.
                    switch (index) {
                        case 0: //take a chance
                        default:
                            effects.kickerAdjustment = null;
                            effects.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(club,
                                0, -10, 0, 10, 0, 10, 0, out clubConsquences);
                            break;
                        case 1:
                            effects.kickerAdjustment = null;
                            effects.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(club,
                                0, 5, 2, -2, 0, 0, -2, out clubConsquences);
                            break;
                    }
                    consequenceList.AddRange(clubConsquences);
                    break;

                case GameEventType.Training_Event_CharityESports:
                    // Both choices build a kicker and a club adjustment with opposite signs, so
                    // both consequence lists are appended after the switch.
                    switch (index) {
                        case 0: //do it
                        default:
                            effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                                -5, 0, 5, null, null, out kickerConsquences);
                            effects.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(club,
                                0, 0, 0, 0, 5, 0, 0, out clubConsquences);
                            break;
                        case 1: //dont
                            effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                                0, 0, -5, null, null, out kickerConsquences);
                            effects.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(club,
                                0, 0, 0, 0, -5, 0, 0, out clubConsquences);
                            break;
                    }
                    consequenceList.AddRange(kickerConsquences);
                    consequenceList.AddRange(clubConsquences);
                    break;

                case GameEventType.Training_Event_Unreasonable:
                    // Keeps one kicker whose HotHeadOrOversensitive trait is good. Every choice
                    // below adjusts that kicker, and the choices differ in the club values.
                    ForceTrait(ref kickers, KickerTraits.HotHeadOrOversensitive, true);
                    switch (index) {
                        case 0: //let him cool off
                        default:
                            effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                                0, 0, -30, null, null, out kickerConsquences);
                            effects.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(club,
                                0, 0, 0, 5, 0, 0, 0, out clubConsquences);
                            break;
                        case 1: //conflict
                            effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                                0, 0, -15, null, null, out kickerConsquences);
                            effects.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(club,
                                0, 0, 0, 1, 0, 0, 0, out clubConsquences);
                            break;
                        case 2: //impose
                            effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                                0, 0, -10, null, null, out kickerConsquences);
                            effects.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(club,
                                0, 0, 0, 0, 0, 0, -20000, out clubConsquences);
                            break;
                    }
                    consequenceList.AddRange(kickerConsquences);
                    consequenceList.AddRange(clubConsquences);
                    descriptionParams = new List<string>
                    {
                        GE_AdjustmentHelper.FormatParameter(kickers[0].GetFullFormattedName()),
                    };
                    break;

                case GameEventType.Training_Event_ThoughtAnstoss:
                    // Like BadPlanning, this case takes the first two shuffled kickers, adjusts
                    // both, and names both, which requires at least two kickers in the pool.
                    kickers = kickers.Take(2).ToList();
                    effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                        0, 0, 3, null, null, out kickerConsquences);
                    effects.clubAdjustment = null;
                    consequenceList.AddRange(kickerConsquences);
                    descriptionParams = new List<string>
                    {
                        GE_AdjustmentHelper.FormatParameter(kickers[0].GetFullFormattedName()),
                        GE_AdjustmentHelper.FormatParameter(kickers[1].GetFullFormattedName()),
                    };
                    break;

                case GameEventType.Training_Event_WIFI:
                    // Choice 1 assigns only clubAdjustment, so kickerAdjustment keeps whatever the
                    // fresh Adjustments created at the top holds.
                    switch (index) {
                        case 0: //got good
                        default:
                            effects.kickerAdjustment = null;
                            effects.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(club,
                                1, 0, 0, 0, -1, 0, 0, out clubConsquences);
                            break;
                        case 1:
                            effects.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(club,
                                -2, 0, 0, 0, 2, 0, 0, out clubConsquences);
                            break;
                    }
                    consequenceList.AddRange(clubConsquences);
                    break;

                case GameEventType.Training_Event_Unimaginative:
                    // Four choices with indices 0 to 3; any other index, including -1, takes the
                    // case 0 branch. Every branch adjusts the whole pool and the club.
                    switch (index) {
                        case 0: //bye
                        default:
                            effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                                -5, 0, 0, null, null, out kickerConsquences);
                            effects.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(club,
                                5, 0, 0, 0, 0, 0, 0, out clubConsquences);
                            break;
                        case 1:
                            effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                                5, 0, 0, null, null, out kickerConsquences);
                            effects.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(club,
                                -5, 0, 0, 0, 0, 0, 0, out clubConsquences);
                            break;
                        case 2:
                            effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                                -3, 3, 0, null, null, out kickerConsquences);
                            effects.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(club,
                                2, 0, 0, 0, 0, 2, 0, out clubConsquences);
                            break;
                        case 3:
                            effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                                3, -2, 0, null, null, out kickerConsquences);
                            effects.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(club,
                                -1, 0, 0, 0, 0, 0, 0, out clubConsquences);
                            break;
                    }
                    consequenceList.AddRange(kickerConsquences);
                    consequenceList.AddRange(clubConsquences);
                    break;

                case GameEventType.Training_Event_ButterflyEffect:
                    // Keeps one kicker whose OptimistOrTroublemaker trait is good. That kicker is
                    // adjusted and named.
                    ForceTrait(ref kickers, KickerTraits.OptimistOrTroublemaker, true);

                    effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                        0, 0, -2, null, null, out kickerConsquences);
                    effects.clubAdjustment = null;
                    consequenceList.AddRange(kickerConsquences);

                    descriptionParams = new List<string>
                    {
                        GE_AdjustmentHelper.FormatParameter(kickers[0].GetFullFormattedName()),
                    };
                    break;

                case GameEventType.Training_Event_GroundedDiscourse:
                    // The full pool is copied before ForceTrait narrows kickers, so that a second,
                    // unfiltered kicker can still be chosen afterwards.
                    var all_kickers = new List<Kicker>(kickers);
                    ForceTrait(ref kickers, KickerTraits.FairOrUnfair, true);

                    // Except removes the selected fair kicker from the full copy. Example: with 5
                    // kickers, 4 remain, and Random.Range(0, 4) picks an index from 0 to 3. The
                    // pick is re-rolled every time this method runs for the event.
                    var remaining_kickers = all_kickers.Except(kickers).ToList();
                    effects.kickerAdjustment = null;
                    effects.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(club,
                        -3, 0, 0, 0, 0, 0, 0, out clubConsquences);
                    consequenceList.AddRange(clubConsquences);

                    descriptionParams = new List<string>
                    {
                        GE_AdjustmentHelper.FormatParameter(kickers[0].GetFullFormattedName()),
                        GE_AdjustmentHelper.FormatParameter(remaining_kickers[UnityEngine.Random.Range(0, remaining_kickers.Count)].GetFullFormattedName()),
                    };
                    break;

                case GameEventType.Training_Event_SpeechPerformer:
                    // Keeps one kicker whose LeaderOrFollower trait is good. Choice 0 changes only
                    // the club, so each branch appends its own consequences.
                    ForceTrait(ref kickers, KickerTraits.LeaderOrFollower, true);

                    switch (index) {
                        case 0: //praise kicker
                        default:
                            effects.kickerAdjustment = null;
                            effects.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(club,
                                2, 0, 10, 0, 0, 0, 0, out clubConsquences);
                            consequenceList.AddRange(clubConsquences);
                            break;
                        case 1: //mess with kicker
                            effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                                0, 0, -20, null, null, out kickerConsquences);
                            effects.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(club,
                                0, 0, 0, 3, 0, 0, 0, out clubConsquences);
                            consequenceList.AddRange(kickerConsquences);
                            consequenceList.AddRange(clubConsquences);
                            break;
                    }
                    descriptionParams = new List<string>
                    {
                        GE_AdjustmentHelper.FormatParameter(kickers[0].GetFullFormattedName()),
                    };
                    break;

                case GameEventType.Training_Event_WhereAmI:
                    // No filter is applied: the adjustment is built from the whole pool, and a
                    // club adjustment is added.
                    effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(kickers,
                        -10, 5, -10, null, null, out kickerConsquences);
                    effects.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(club,
                        5, 0, 0, 0, 0, 0, 0, out clubConsquences);
                    consequenceList.AddRange(kickerConsquences);
                    consequenceList.AddRange(clubConsquences);
                    break;

                case GameEventType.Training_Event_FreshVigor:
                    // The pool is copied before ForceTrait narrows kickers. As a result, the
                    // adjustment below uses the whole squad, while only the first kicker whose
                    // HardworkingOrLazy trait is not good is named.
                    var allKickers = new List<Kicker>(kickers);
                    ForceTrait(ref kickers, KickerTraits.HardworkingOrLazy, false);

                    effects.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(allKickers,
                        0, 0, 2, null, null, out kickerConsquences);
                    effects.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(club,
                        1, 0, 0, 0, 0, 0, 0, out clubConsquences);
                    consequenceList.AddRange(kickerConsquences);
                    consequenceList.AddRange(clubConsquences);
                    descriptionParams = new List<string>
                    {
                        GE_AdjustmentHelper.FormatParameter(kickers[0].GetFullFormattedName()),
                    };
                    break;

                case GameEventType.Training_Event_Confrontation:
                    effects.kickerAdjustment = null;
                    // Names the first shuffled kicker without a trait filter. Only the club is
                    // adjusted.
                    effects.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(club,
                        5, 0, 0, 0, 0, 0, 0, out clubConsquences);
                    consequenceList.AddRange(clubConsquences);

                    descriptionParams = new List<string>
                    {
                        GE_AdjustmentHelper.FormatParameter(kickers[0].GetFullFormattedName()),
                    };
                    break;

                default:
                    // Event types of other categories reach this branch. The error is logged
                    // rather than thrown, and both adjustments are set to null, so the resulting
                    // action changes nothing and lists no consequences.
                    Debug.LogException(new NotImplementedException($"Event of type {eType}, Category: {eType.GetCategory()}, not Implemented in GE_TrainingEvents. Are you using the right Class? E.g. KickerEvents use GE_KickerEvents Class instead of this."));
                    effects.kickerAdjustment = null;
                    effects.clubAdjustment = null;
                    break;
            }
            // By this point the case has already filled the out lists. The adjustments are
            // returned for the action callback to apply later.
            return effects;

            //keep only the first kicker that has the given trait with the given polarity
            void ForceTrait(ref List<Kicker> ks, KickerTraits traitID, bool goodTrait) {
                // Removes every kicker that lacks traitID or whose trait polarity differs from
                // goodTrait. Example: goodTrait false with HardworkingOrLazy keeps only kickers
                // who have that trait and whose trait is not good.
                ks.RemoveAll(k => !k.TryGetTrait(traitID, out var trait) || trait.IsGoodTrait != goodTrait);
                // When nothing matches, the problem is logged through Debug.LogException instead
                // of being thrown, and execution continues with the empty list.
                if (ks == null || ks.Count <= 0) {
                    Debug.LogException(new NullReferenceException($"GameEvent {eType}: Could not find a kicker with TraitID {traitID}. DO NOT call events (completely) randomly. Make sure a Kicker with the needed Trait exists before Starting an event."));
                }
                // Keeps only the first match in shuffled order and assigns a new list through ref.
                // The caller's kickers then holds one kicker, or none.
                ks = ks.Take(1).ToList();
            }
        }
    }
}
