/*
 * Builds the kicker events for the current user's club. BuildKickerEvent first stores the target
 * club and a shuffled copy of its kickers in static fields. It then asks
 * BuildKickerGameEventAction for one action per localized choice, or for a single action when
 * there are none. Each action gets its numbers from GetAdjustmentsForType, which maps the event
 * type and choice index to kicker and club adjustments, consequence entries and the kicker name
 * used in the text, sometimes narrowing the targets through SelectTargetKickerByTrait. Adjustments
 * are computed when the event is built but written only when the action's UnityAction runs, and
 * each BuildKickerEvent call replaces the shared targets.
 */
using Enums.Medicine;
using Enums.Training;
using GameEvents.GameEventEnums;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace GameEvents.GameEventCollection
{
    /// <summary>
    /// All working state lives in static fields, so one event is built at a time. A later
    /// BuildKickerEvent call overwrites the club and kicker list that the helpers read, but actions
    /// already built keep the adjustments they captured.
    /// </summary>
    public static class GE_KickerEvents
    {
        // The List of kickers that should receive the affect of the event
        private static Club affectedClub;
        /// <summary>
        /// Shuffled copy of the target kickers, set by BuildKickerEvent. GetAdjustmentsForType
        /// copies it again for every choice, so filtering or Take(1) in one choice never shrinks it
        /// for the next. Every choice of one event starts from the same order and therefore names
        /// the same kicker.
        /// </summary>
        private static List<Kicker> affectedKickers;
        /// <summary>
        /// When non-null, this replaces the club's kicker list as the pool of targets. It is
        /// independent of DEBUG_OverrideTargetClub, so setting only this one still uses the current
        /// user's club for club adjustments. Both overrides are static, so they stay in effect for
        /// every later event until set back to null.
        /// </summary>
        public static List<Kicker> DEBUG_OverrideTargetKickers { get; set; }
        public static Club DEBUG_OverrideTargetClub { get; set; }

        /// <summary>
        /// With zero counted choices this builds one action with a null choice index, which
        /// GetAdjustmentsForType routes to each switch's default branch. Otherwise it builds one
        /// action per index from 0 to n-1, in order. The event description takes its second element
        /// from the first action only, which works because every choice names the same kicker.
        /// </summary>
        public static GameEvent BuildKickerEvent(GameEventType eType)
        {
            // populate the affected kickers
            affectedClub = DEBUG_OverrideTargetClub ?? GameManager.Instance.GetClubOfCurrentUser();
            // The club is resolved on the line above because the fallback kicker source is
            // affectedClub.Kickers, so these two lines cannot be swapped.
            affectedKickers = new List<Kicker>(DEBUG_OverrideTargetKickers ?? affectedClub.Kickers).Shuffle().ToList();

            // A count of zero or less takes the single-action path; for example, an event with
            // three counted choices yields actions for indices 0, 1 and 2.
            int numChoices = GameEventLocalization.CountChoices(eType);
            if (numChoices <= 0)
            {
                // If no special choice exists, build normally
                GameEventAction action = BuildKickerGameEventAction(eType);
                // Item2 of the action's response description is reused as the second element of
                // the event description, so the event text and the response text are filled from
                // the same values.
                return new GameEvent(GameEventLocalization.GetTitleLocaKey(eType), (GameEventLocalization.GetDescriptionLocaKey(eType), action.eventResponse.description.Item2), action, eType);
            }
            else
            {
                // when special Choices exist, build them individually.
                List<GameEventAction> actions = new List<GameEventAction>();
                // Each iteration runs the whole calculation again for its index, including kicker
                // selection and consequence lists, against the same static targets.
                for (int n = 0; n < numChoices; n++)
                {
                    actions.Add(BuildKickerGameEventAction(eType, n));
                }

                // Only actions[0] supplies the description's second element. numChoices is
                // positive here, so the list holds at least one entry.
                return new GameEvent(GameEventLocalization.GetTitleLocaKey(eType), (GameEventLocalization.GetDescriptionLocaKey(eType), actions[0].eventResponse.description.Item2), actions, eType);
            }
        }


        /**
         * Builds a GameEventAction to use as an Event choice.
         */
        private static GameEventAction BuildKickerGameEventAction(GameEventType eType, int? choiceIdx = null)
        {
            // Do all the calculations here.
            GE_AdjustmentHelper.Adjustments calculatedEffects = GetAdjustmentsForType(eType, choiceIdx, out List<string> descriptionParams, out List<(string, string[])> consequenceList);

            // Build Elements from parameters
            var responseDescription = GameEventActionBuilder.BuildDescription(GameEventLocalization.GetResponseDescriptionLocaKey(eType, choiceIdx), descriptionParams?.ToArray());
            // The consequence list from GetAdjustmentsForType is never null but may be empty, as
            // for TheNewEinstein or for an unhandled event type.
            var consequences = GameEventActionBuilder.BuildConsequences(consequenceList);
            GameEventResponse response = GameEventActionBuilder.BuildGameEventResponse(responseDescription, consequences);

            // Do all the kicker DB Changes here.
            UnityAction appliedEffectAction = delegate
            {
                // The delegate captures calculatedEffects, so the values computed at build time
                // are the ones applied when the choice is taken, even if BuildKickerEvent has run
                // again since. An adjustment that a case left at default has no value and is
                // skipped.
                if (calculatedEffects.kickerAdjustment.HasValue)
                    GE_AdjustmentHelper.ApplyKickerAdjustment(calculatedEffects.kickerAdjustment.Value);

                // Kicker changes are applied before club changes.
                if (calculatedEffects.clubAdjustment.HasValue)
                    GE_AdjustmentHelper.ApplyClubAdjustment(calculatedEffects.clubAdjustment.Value);
            };

            // Build Element from Data
            return GameEventActionBuilder.BuildGameEventAction(choiceLocaKeyAndParams: (GameEventLocalization.GetChoiceLocaKey(eType, choiceIdx), descriptionParams?.ToArray()),
                                                               uAction: appliedEffectAction, 
                                                               gameEventResponse: response);
        }

        /// <summary>
        /// Works on copies of the static targets so each case can narrow them freely.
        /// descriptionParams stays null for cases that name no kicker, and
        /// BuildKickerGameEventAction then passes a null parameter array. Every case that names a
        /// kicker puts exactly one entry in it, the name from GetFullFormattedName(true) run
        /// through FormatParameter.
        /// </summary>
        private static GE_AdjustmentHelper.Adjustments GetAdjustmentsForType(GameEventType eType, int? choiceIndex, out List<string> descriptionParams, out List<(string, string[])> consequenceList)
        {
            // A null index becomes -1, which matches no case label, so it lands on the default
            // branch that each inner switch shares with case 0. An index beyond the defined
            // choices lands there too; for example, LongNight built without choices gets the "Go
            // to Bed" values.
            int choice = choiceIndex.HasValue ? choiceIndex.Value : -1;

            GE_AdjustmentHelper.Adjustments adjustments = default;
            List<(string, string[])> kickerConsequences = new List<(string, string[])>();
            // Both locals start as empty lists so they hold a value before any out call. Each
            // Create call replaces them through its out parameter.
            List<(string, string[])> clubConsequences = new List<(string, string[])>();

            // This is a copy of the shared list. SelectTargetKickerByTrait calls RemoveAll on the
            // list it receives, which without this copy would remove kickers from affectedKickers
            // and leave later choices with fewer candidates.
            var targetKickers = new List<Kicker>(affectedKickers);
            var targetClub = affectedClub;

            consequenceList = new List<(string, string[])>();
            descriptionParams = null;

            switch (eType)
            {
                case GameEventType.Kicker_Event_LongNight:
                    // Keeps the first kicker of the shuffled order. On an empty pool, Take(1)
                    // yields an empty list, and targetKickers[0] below then throws
                    // ArgumentOutOfRangeException.
                    targetKickers = targetKickers.Take(1).ToList();
                    switch (choice)
                    {
                        // Case 0 and default share one body, so the -1 index of a no-choice build
                        // and any unknown index both get these values.
                        case 0: // Go to Bed + Fresh
                        default:
                            adjustments.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(targetKickers, 2, -10, -15, null, null, out kickerConsequences);
                            adjustments.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(targetClub, 0, 0, 0, 5, 0, 0, 0, out clubConsequences);
                            break;

                        case 1: // Bus Home
                            adjustments.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(targetKickers, 0, 0, 10, null, null, out kickerConsequences);
                            adjustments.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(targetClub, 5, 0, 0, -5, 0, 0, 0, out clubConsequences);
                            break;

                        case 2:// Gamble
                            adjustments.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(targetKickers, -10, -10, -10, null, null, out kickerConsequences);
                            // This argument is passed as a decimal, unlike the int literals in the
                            // other positions.
                            adjustments.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(targetClub, 0, 0, 0, 0, 0, new decimal(5), 0, out clubConsequences);
                            break;
                    }

                    // Kicker consequences are added before club consequences, which fixes their
                    // order in the built consequences.
                    consequenceList.AddRange(kickerConsequences);
                    consequenceList.AddRange(clubConsequences);
                    descriptionParams = new List<string>() { GE_AdjustmentHelper.FormatParameter(targetKickers[0].GetFullFormattedName(true), null, true) };
                    break;


                case GameEventType.Kicker_Event_NightlyHunt:   // Small Leg Injury
                    targetKickers = targetKickers.Take(1).ToList();
                    // Passes an InjuryID as the fourth argument, with all three numbers zero, so
                    // the injury is the only kicker effect.
                    adjustments.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(targetKickers, 0, 0, 0, InjuryID.CalfConcussion, null, out kickerConsequences);
                    adjustments.clubAdjustment = default; // no club adjustment
                    consequenceList.AddRange(kickerConsequences);

                    descriptionParams = new List<string>() { GE_AdjustmentHelper.FormatParameter(targetKickers[0].GetFullFormattedName(true), null, true) };
                    break;

                // Cases with neither Take(1) nor a trait filter, such as this one, Gaming,
                // HeavyOrdeal, HotWeather and FifisTraining, change every kicker in the pool and
                // leave descriptionParams null.
                case GameEventType.Kicker_Event_PeoplesFreeWill:
                    adjustments.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(targetKickers, -2, 0, 5, null, null, out kickerConsequences);
                    adjustments.clubAdjustment = default; // no club adjustment
                    consequenceList.AddRange(kickerConsequences);
                    break;

                case GameEventType.Kicker_Event_Gaming:
                    adjustments.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(targetKickers, 0, -5, 5, null, null, out kickerConsequences);
                    adjustments.clubAdjustment = default; // no club adjustment
                    consequenceList.AddRange(kickerConsequences);
                    break;

                case GameEventType.Kicker_Event_HeavyOrdeal:
                    adjustments.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(targetKickers, 5, -5, 0, null, null, out kickerConsequences);
                    adjustments.clubAdjustment = default; // no club adjustment
                    consequenceList.AddRange(kickerConsequences);
                    break;

                case GameEventType.Kicker_Event_ThereWasSomething:
                    targetKickers = targetKickers.Take(1).ToList();
                    adjustments.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(targetKickers, 0, -5, -10, null, null, out kickerConsequences);
                    adjustments.clubAdjustment = default; // no club adjustment
                    consequenceList.AddRange(kickerConsequences);

                    descriptionParams = new List<string>() { GE_AdjustmentHelper.FormatParameter(targetKickers[0].GetFullFormattedName(true), null, true) };
                    break;



                case GameEventType.Kicker_Event_YoSereFamoso:
                    targetKickers = targetKickers.Take(1).ToList();
                    adjustments.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(targetKickers, 0, -10, 0, null, null, out kickerConsequences);
                    // Only the seventh club argument is non-zero, while the kicker side affects
                    // only the one named kicker.
                    adjustments.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(targetClub, 0, 0, 0, 0, 0, 0, 150000, out clubConsequences);
                    consequenceList.AddRange(kickerConsequences);
                    consequenceList.AddRange(clubConsequences);
                    descriptionParams = new List<string>() { GE_AdjustmentHelper.FormatParameter(targetKickers[0].GetFullFormattedName(true), null, true) };
                    break;


                case GameEventType.Kicker_Event_FamousBeard:
                    adjustments.kickerAdjustment = default; // no kicker adjustment
                    adjustments.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(targetClub, 2, 0, 0, 0, 0, 0, 0, out clubConsequences);
                    consequenceList.AddRange(clubConsequences);
                    // The club-only adjustment is already built, so this Take(1) serves only to
                    // pick the kicker named in the text.
                    targetKickers = targetKickers.Take(1).ToList();

                    descriptionParams = new List<string>() { GE_AdjustmentHelper.FormatParameter(targetKickers[0].GetFullFormattedName(true), null, true) };

                    break;

                case GameEventType.Kicker_Event_GhostHour:
                    // Keeps only kickers whose HotHeadOrOversensitive trait reports IsGoodTrait
                    // false, then keeps the first of them. This must run before
                    // CreateKickerAdjustment so the change hits that one kicker alone.
                    SelectTargetKickerByTrait(ref targetKickers, TrainingEnums.KickerTraits.HotHeadOrOversensitive, false, eType);
                    adjustments.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(targetKickers, 0, -10, 0, null, null, out kickerConsequences);
                    // All seven numbers are zero, yet the adjustment still gets a value, so
                    // ApplyClubAdjustment is called and clubConsequences are added.
                    adjustments.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(targetClub, 0, 0, 0, 0, 0, 0, 0, out clubConsequences);
                    consequenceList.AddRange(kickerConsequences);
                    consequenceList.AddRange(clubConsequences);
                    descriptionParams = new List<string>() { GE_AdjustmentHelper.FormatParameter(targetKickers[0].GetFullFormattedName(true), null, true) };

                    break;

                case GameEventType.Kicker_Event_Egghunt:
                    adjustments.kickerAdjustment = default; // no kicker adjustment
                    adjustments.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(targetClub, 2, 0, 0, 0, 0, 0, 0, out clubConsequences);
                    consequenceList.AddRange(clubConsequences);
                    break;

                case GameEventType.Kicker_Event_BigBrainRequired:
                    targetKickers = targetKickers.Take(1).ToList();
                    adjustments.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(targetKickers, 0, 0, 0, InjuryID.NoseBridgeFracture, null, out kickerConsequences);
                    adjustments.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(targetClub, 1, 0, 0, 0, 0, 0, 0, out clubConsequences);
                    consequenceList.AddRange(kickerConsequences);
                    consequenceList.AddRange(clubConsequences);
                    descriptionParams = new List<string> { GE_AdjustmentHelper.FormatParameter(targetKickers[0].GetFullFormattedName(true), null, true) };
                    break;

                case GameEventType.Kicker_Event_Tonguetwister:
                    targetKickers = targetKickers.Take(1).ToList();
                    adjustments.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(targetKickers, 0, 0, -5, null, null, out kickerConsequences);
                    adjustments.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(targetClub, 2, 0, 0, 0, 0, 0, 0, out clubConsequences);
                    consequenceList.AddRange(kickerConsequences);
                    consequenceList.AddRange(clubConsequences);
                    descriptionParams = new List<string>() { GE_AdjustmentHelper.FormatParameter(targetKickers[0].GetFullFormattedName(true), null, true) };
                    break;

                case GameEventType.Kicker_Event_HappyHappiness:
                    adjustments.kickerAdjustment = default; // no kicker adjustment
                    adjustments.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(targetClub, 3, 0, 0, 0, 0, 0, -5000, out clubConsequences);
                    consequenceList.AddRange(clubConsequences);
                    break;

                case GameEventType.Kicker_Event_AIKickers:
                    adjustments.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(targetKickers, 0, -10, 0, null, null, out kickerConsequences);
                    adjustments.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(targetClub, 0, 3, 0, 0, 0, 0, 0, out clubConsequences);
                    consequenceList.AddRange(kickerConsequences);
                    consequenceList.AddRange(clubConsequences);
                    break;
                
                // Only names a kicker. With both adjustments left empty, the action's delegate
                // applies nothing and the consequence list stays empty.
                case GameEventType.Kicker_Event_TheNewEinstein:
                    adjustments.kickerAdjustment = default; // no kicker adjustment
                    adjustments.clubAdjustment = default; // no club adjustment
                    targetKickers = targetKickers.Take(1).ToList();
                    descriptionParams = new List<string> { GE_AdjustmentHelper.FormatParameter(targetKickers[0].GetFullFormattedName(true), null, true) };
                    break;

                // Each choice affects either all kickers or only the club, never both. No kicker
                // is named, so descriptionParams stays null.
                case GameEventType.Kicker_Event_ThreeMoviesForCharlie:
                    switch (choice)
                    {
                        case 0:
                        default:
                            adjustments.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(targetKickers, 0, 0, 5, null, null, out kickerConsequences);
                            adjustments.clubAdjustment = default; // no club adjustment
                            consequenceList.AddRange(kickerConsequences);
                            break;

                        case 1:
                            adjustments.kickerAdjustment = default; // no kicker adjustment
                            adjustments.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(targetClub, 2, 0, 0, 0, 0, 0, 0, out clubConsequences);
                            consequenceList.AddRange(clubConsequences);
                            break;

                        case 2:
                            adjustments.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(targetKickers, 0, 5, 0, null, null, out kickerConsequences);
                            adjustments.clubAdjustment = default; // no club adjustment
                            consequenceList.AddRange(kickerConsequences);
                            break;
                    }
                    break;

                case GameEventType.Kicker_Event_YouShouldBeGlad:
                    // With goodTrait true, only kickers whose OptimistOrTroublemaker trait reports
                    // IsGoodTrait true are kept. The selection runs once before the choice switch,
                    // so both choices target the same kicker.
                    SelectTargetKickerByTrait(ref targetKickers, TrainingEnums.KickerTraits.OptimistOrTroublemaker, true, eType);
                    switch (choice)
                    {
                        case 0: // inspire
                        default:
                            adjustments.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(targetKickers, 0, 0, -15, null, null, out kickerConsequences);
                            adjustments.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(targetClub, 3, 0, 0, 0, 0, 0, 0, out clubConsequences);
                            consequenceList.AddRange(kickerConsequences);
                            break;

                        case 1: // Punish
                            adjustments.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(targetKickers, 0, 0, 15, null, null, out kickerConsequences);
                            adjustments.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(targetClub, -5, 0, 0, 0, 0, 0, 0, out clubConsequences);
                            consequenceList.AddRange(clubConsequences);
                            break;
                    }

                    descriptionParams = new List<string>() { GE_AdjustmentHelper.FormatParameter(targetKickers[0].GetFullFormattedName(true), null, true) };
                    break;

                case GameEventType.Kicker_Event_FatalMisunderstanding:
                    targetKickers = targetKickers.Take(1).ToList();
                    adjustments.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(targetKickers, 0, 0, 0, InjuryID.ToeInjury, null, out kickerConsequences);
                    adjustments.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(targetClub, 1, 0, 0, 0, 0, 0, 0, out clubConsequences);
                    consequenceList.AddRange(kickerConsequences);
                    consequenceList.AddRange(clubConsequences);
                    descriptionParams = new List<string>() { GE_AdjustmentHelper.FormatParameter(targetKickers[0].GetFullFormattedName(true), null, true) };
                    break;

                case GameEventType.Kicker_Event_FreshOutTheOven:
                    switch (choice)
                    {
                        case 0: // Training
                        default:
                            adjustments.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(targetKickers, -5, 0, 5, null, null, out kickerConsequences);
                            adjustments.clubAdjustment = default; // no club adjustment
                            break;


                        case 1: // Exercise
                            adjustments.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(targetKickers, 0, 0, -5, null, null, out kickerConsequences);
                            adjustments.clubAdjustment = default; // no club adjustment
                            break;
                    }
                    // Every branch of the switch above sets kickerConsequences, so one AddRange
                    // after it covers all choices.
                    consequenceList.AddRange(kickerConsequences);
                    break;


                case GameEventType.Kicker_Event_ColdWeather:
                    // Snapshot of the full pool, taken before the trait filter narrows
                    // targetKickers. Choice 1 applies to every kicker, while choices 0 and 2 apply
                    // only to the selected one.
                    var oldTargets = new List<Kicker>(targetKickers);
                    SelectTargetKickerByTrait(ref targetKickers, TrainingEnums.KickerTraits.HomeOrNiceWeather, false, eType);
                    switch (choice)
                    {
                        case 0: // Bring to warm space
                        default:
                            adjustments.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(targetKickers, 0, 0, 20, null, null, out kickerConsequences);
                            adjustments.clubAdjustment = GE_AdjustmentHelper.CreateClubAdjustment(targetClub, -3, 0, 0, 0, 0, 0, -3, out clubConsequences);
                            consequenceList.AddRange(kickerConsequences);
                            consequenceList.AddRange(clubConsequences);
                            break;

                        case 1: // Let him play
                            // Uses oldTargets, so the whole pool is changed, while the description
                            // still names the trait-selected kicker.
                            adjustments.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(oldTargets, -15, 5, 2, null, null, out kickerConsequences);
                            adjustments.clubAdjustment = default; // no club adjustment
                            consequenceList.AddRange(kickerConsequences);
                            break;

                        case 2: // Take it easy on the kicker
                            // Combines InjuryID.Cold with a change in the third numeric position,
                            // and both go to the single selected kicker.
                            adjustments.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(targetKickers, 0, 0, -20, InjuryID.Cold, null, out kickerConsequences);
                            adjustments.clubAdjustment = default; // no club adjustment
                            consequenceList.AddRange(kickerConsequences);
                            break;
                    }
                    // targetKickers here is the one-element list from SelectTargetKickerByTrait,
                    // not oldTargets, whichever choice was taken.
                    descriptionParams = new List<string>() { GE_AdjustmentHelper.FormatParameter(targetKickers[0].GetFullFormattedName(true), null, true) };
                    break;

                // All three choices are kicker-only and squad-wide, and none names a kicker.
                case GameEventType.Kicker_Event_DJ:
                    switch (choice)
                    {
                        case 0: // party(?) until hungover
                        default:
                            adjustments.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(targetKickers, 0, 0, 5, null, null, out kickerConsequences);
                            adjustments.clubAdjustment = default; // no club adjustment
                            break;

                        case 1: // incredible dj kicker
                            adjustments.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(targetKickers, 3, 0, 0, null, null, out kickerConsequences);
                            adjustments.clubAdjustment = default; // no club adjustment
                            break;

                        case 2:// tests his skills
                            adjustments.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(targetKickers, 0, 5, 0, null, null, out kickerConsequences);
                            adjustments.clubAdjustment = default; // no club adjustment
                            break;
                    }
                    consequenceList.AddRange(kickerConsequences);
                    break;

                case GameEventType.Kicker_Event_HotWeather:
                    adjustments.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(targetKickers, 10, 0, 10, null, null, out kickerConsequences);
                    adjustments.clubAdjustment = default; // no club adjustment
                    consequenceList.AddRange(kickerConsequences);
                    break;

                case GameEventType.Kicker_Event_GrandmaOnTour:
                    adjustments.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(targetKickers, -1, 0, 1, null, null, out kickerConsequences);
                    adjustments.clubAdjustment = default; // no club adjustment
                    consequenceList.AddRange(kickerConsequences);

                    // The adjustment above was built on the full pool. This Take(1) narrows the
                    // list only for the name, so one kicker is named while all are affected.
                    targetKickers = targetKickers.Take(1).ToList();
                    descriptionParams = new List<string>() { GE_AdjustmentHelper.FormatParameter(targetKickers[0].GetFullFormattedName(true), null, true) };
                    break;

                case GameEventType.Kicker_Event_Loyality:
                    // Keeps kickers whose LoyalistOrMercenary trait reports IsGoodTrait true, and
                    // the change below goes to the first of them only.
                    SelectTargetKickerByTrait(ref targetKickers, TrainingEnums.KickerTraits.LoyalistOrMercenary, true, eType);
                    adjustments.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(targetKickers, 0, 0, -15, null, null, out kickerConsequences);
                    adjustments.clubAdjustment = default; // no club adjustment
                    consequenceList.AddRange(kickerConsequences);
                    descriptionParams = new List<string>() { GE_AdjustmentHelper.FormatParameter(targetKickers[0].GetFullFormattedName(true), null, true) };

                    break;

                case GameEventType.Kicker_Event_FifisTraining:
                    adjustments.kickerAdjustment = GE_AdjustmentHelper.CreateKickerAdjustment(targetKickers, 2, 0, 0, null, null, out kickerConsequences);
                    adjustments.clubAdjustment = default; // no club adjustment
                    consequenceList.AddRange(kickerConsequences);
                    break;



                default:
                    // Unhandled types are logged instead of thrown, so the event is still built,
                    // with no adjustments, an empty consequence list and null description
                    // parameters. The message includes the type's category from
                    // EnumHelper.GetCategory to point at the class that should build it.
                    Debug.LogException(new NotImplementedException($"Event of type {eType}, Category: {EnumHelper.GetCategory(eType)}, not Implemented in {nameof(GE_KickerEvents)}. Are you using the right Class? E.g. TrainingEvents use {nameof(GE_TrainingEvents)} Class instead of this."));
                    adjustments.kickerAdjustment = default;
                    adjustments.clubAdjustment = default;
                    break;
            }
            return adjustments;
        }

        // MUST be called before applying any treatments!
        // Sets the Target Kicker Array to a Kicker with the corresponding trait
        private static void SelectTargetKickerByTrait(ref List<Kicker> targetKickers, TrainingEnums.KickerTraits traitID, bool goodTrait, GameEventType eType)
        {
            // Removes every kicker that lacks traitID or whose trait's IsGoodTrait differs from
            // goodTrait. For example, with goodTrait false, a kicker whose trait reports true is
            // removed, and so is one without the trait. RemoveAll changes the caller's list in
            // place, so callers pass their own copy.
            targetKickers.RemoveAll(k =>
                {
                    bool contains = k.TryGetTrait(traitID, out var trait);
                    // trait is read only when TryGetTrait returned true, because || stops at
                    // !contains.
                    return !contains || trait.IsGoodTrait != goodTrait;
                });

            // An empty result is logged, not thrown, so execution continues and the caller
            // receives an empty list. Callers then read targetKickers[0], so a kicker with the
            // trait must already exist in the pool.
            if (targetKickers == null || targetKickers.Count <= 0)
            {
                Debug.LogException(new NullReferenceException($"GameEvent {eType}: Could not find a kicker with TraitID {traitID}. DO NOT call events (completely) randomly. Make sure a Kicker with the needed Trait exists before Starting an event."));
            }

            // Assigning through ref replaces the caller's variable with a new list holding at most
            // one kicker, the first match in the shuffled order. Every choice of one event starts
            // from the same order, so each picks the same kicker.
            targetKickers = targetKickers.Take(1).ToList();
        }

    }
}
