/*
 * Builds the special and random training-camp game events and applies their effects to the current
 * user's club. Each builder first rolls a TrainingCampEventEffects value and turns its non-zero
 * fields into a consequence list for the event text. It then wraps an apply method in the event
 * action's callback, so the numbers shown to the player are the same ones applied later. Special
 * events depend on the camp and the training duration. Random events pick one of three camp
 * settings (food, freedom, control) and use the user's current choice for that setting. The apply
 * methods re-read the current camp or settings from GameManager when the action runs, so the
 * effect follows whatever is current at that moment.
 */
using UnityEngine;
using System.Collections.Generic;
using Enums.Training;

using static GameEvents.GameEventActionBuilder;
using GameEvents.GameEventEnums;

using Random = UnityEngine.Random;

namespace GameEvents.GameEventCollection
{
    /// <summary>
    /// A static class with no fields of its own; all the state it reads or changes is reached
    /// through GameManager.Instance.
    /// </summary>
    public static class GE_TrainingCampEvents
    {
        #region Training Camp Event

        /// <summary>
        /// Always returns an event. The effects are rolled once, shown in the description and
        /// captured by the action lambda, so the text and the applied result agree.
        /// </summary>
        public static GameEvent BuildTrainingCampSpecialEvent (TrainingCamp camp)
        {
            // This is the only place the random values are rolled; calling the calculator again
            // would give numbers that differ from those shown.
            var calculatedEffects = CalculateSpecialEventAttributeGains(camp.CampID);

            var descriptionLocaKey = GameEventActionBuilder.BuildDescription(camp.CampSpecialEventLocaKey);
            // Only non-zero fields become consequence lines, so a camp that falls to the default
            // branch gets an empty list.
            var consequences = GameEventActionBuilder.BuildConsequences((TrainingCampEventEffectsToConsequenceList(calculatedEffects)));
            var actionString = GameEventActionBuilder.BuildGameEventResponse(descriptionLocaKey, consequences);

            // The effect is applied only when the action is invoked. The apply method chooses its
            // branch from TrainingCampMgr.CurrentCamp, not from the camp passed in here.
            var action = BuildGameEventAction(null, () =>
            {
                ApplyTrainingCampSpecialEventEffect(calculatedEffects);
            }, actionString);

            var e = new GameEvent(camp.CampLocaKey, 
                                  descriptionLocaKey, action, 
                                  GameEventType.TrainingCamp_SpecialEvent);
            return e;
        }

        /// <summary>
        /// Returns null when the rolled category meets a setting that has no effect, such as
        /// Normal, so callers must check the result before using it.
        /// </summary>
        public static GameEvent BuildTrainingCampRandomEvent (TrainingCamp camp)
        {
            // The category and the description key come from the same roll, and reType is passed
            // on so the action applies that same category.
            var calculatedEffects = CalculateRandomEventAttributeGains(out TrainingCampRandomEventType reType, out string eventDescriptionlocaKey);

            if (!calculatedEffects.HasValue)
            {
                return null;
            }
            // The description comes from the random roll; the camp only supplies the event title.
            var descriptionLocaKey = GameEventActionBuilder.BuildDescription(eventDescriptionlocaKey);
            var consequences = GameEventActionBuilder.BuildConsequences((TrainingCampEventEffectsToConsequenceList(calculatedEffects.Value)));
            var actionString = GameEventActionBuilder.BuildGameEventResponse(descriptionLocaKey, consequences);

            var action = BuildGameEventAction(null, () =>
            {
                // The nullable is passed through unchanged, and the apply method repeats the
                // HasValue check.
                TrainingCampRandomEventEffect (calculatedEffects, reType);                                                           
            }, actionString);

            var e = new GameEvent(camp.CampLocaKey,
                                  descriptionLocaKey, action,
                                  GameEventType.TrainingCamp_RandomEvent);
            return e;
        }

        /// <summary>
        /// Integer Random.Range excludes its upper bound, so Range(1, 4) yields 1 to 3 and Range(2,
        /// 4) yields 2 to 3. Duration-based camps read the day count from TrainingCampMgr settings.
        /// </summary>
        private static TrainingCampEventEffects CalculateSpecialEventAttributeGains (TrainingEnums.TrainingCamps CampID)
        {
            int trainingdays = GameManager.Instance.TrainingCampMgr.TrainingCampUserSettings.Duration;
            switch (CampID)
            {
                case TrainingEnums.TrainingCamps.Davos:
                    int stamina = Random.Range(1, 4);

                    return new TrainingCampEventEffects{KickerStamina = stamina};
                      
                case TrainingEnums.TrainingCamps.Andes:
                    int stamina2 = Random.Range (2, 4);

                    return new TrainingCampEventEffects{ KickerStamina = stamina2 };


                case TrainingEnums.TrainingCamps.Netherlands:
                    // Integer division: 7 days give 2 kickers, and fewer than 3 days give 0, so no
                    // kicker is picked and no consequence line appears.
                    int count3 = (trainingdays / 3);

                    return new TrainingCampEventEffects{ AffectedKickerCount = count3 };

                case TrainingEnums.TrainingCamps.RioDeJaneiro:
                    int motivation4 = Random.Range(1, 4);
                    
                    return new TrainingCampEventEffects{ ClubMotivation = motivation4 };

                case TrainingEnums.TrainingCamps.Lhasa:
                    // Guarantees at least one kicker even for short camps: 4 days give max(1, 0) =
                    // 1, and 12 days give 2.
                    int count5 = Mathf.Max(1, trainingdays / 5);     

                    return new TrainingCampEventEffects{ AffectedKickerCount = count5 };

                case TrainingEnums.TrainingCamps.Orlando:
                    int freshness6 = Random.Range(1, 4);

                    return new TrainingCampEventEffects{ KickerFreshness = freshness6 };

                case TrainingEnums.TrainingCamps.BocaChica:
                    // A fixed amount with no random roll.
                    return new TrainingCampEventEffects{ SpaceStationStamina = 5 };

                case TrainingEnums.TrainingCamps.Marbella:
                    int teamtrust8 = Random.Range(1, 4);

                    return new TrainingCampEventEffects{ ClubTeamTrust = teamtrust8 };

                case TrainingEnums.TrainingCamps.Belek:
                    int teamtrust9 = Random.Range(2, 4);

                    return new TrainingCampEventEffects{ ClubTeamTrust = teamtrust9 };

                case TrainingEnums.TrainingCamps.Doha:
                    
                    // Fixed sponsor values, independent of the duration and of any roll.
                    return new TrainingCampEventEffects{ SponsorMoney = 50000, SponsorDuration = 2 };

                case TrainingEnums.TrainingCamps.Nuuk:
                    int freshness11 = Random.Range(2, 4);

                    return new TrainingCampEventEffects{ KickerFreshness = freshness11 };

                case TrainingEnums.TrainingCamps.Johannesburg:
                    int trinkwille12 = Random.Range(1, 4);

                    return new TrainingCampEventEffects{ ClubWillToWin = trinkwille12 };

                case TrainingEnums.TrainingCamps.Christchurch:
                    int motivation13 = Random.Range(2, 4);

                    return new TrainingCampEventEffects{ ClubMotivation = motivation13 };

                case TrainingEnums.TrainingCamps.Jakutsk:
                    int trinkwille14 = Random.Range(2, 4);

                    return new TrainingCampEventEffects{ ClubWillToWin = trinkwille14 };

                case TrainingEnums.TrainingCamps.Atlantis:
                    // Atlantis rolls each of its five values independently in the range 1 to 3.
                    int stamina15 = Random.Range(1, 4);
                    int freshness15 = Random.Range(1, 4);
                    int teamtrust15 = Random.Range(1, 4);
                    int trinkwille15 = Random.Range(1, 4);
                    int motivation15 = Random.Range(1, 4);

                    // Float Random.Range includes both ends, so the chance is days × 0.06: 10 days
                    // give 60%, and from 17 days on (1.02) the bonus is certain. Only the three
                    // club values are raised here; stamina and freshness get their own per-kicker
                    // rolls when applied.
                    if (Random.Range(0f, 1f) <= (trainingdays * 0.06f))
                    {
                        teamtrust15++;
                        trinkwille15++;
                        motivation15++;
                    }

                    // A second, independent roll at 4% per day (10 days give 40%, certain from 25
                    // days). If both rolls hit, each club value gains 2, so the maximum is 5.
                    if (Random.Range(0f, 1f) <= (trainingdays * 0.04f))
                    {
                        teamtrust15++;
                        trinkwille15++;
                        motivation15++;
                    }

                    return new TrainingCampEventEffects{ 
                        KickerStamina = stamina15, KickerFreshness = freshness15, ClubTeamTrust = teamtrust15,
                        ClubWillToWin = trinkwille15, ClubMotivation = motivation15};

                // Any camp not listed yields all-zero effects, which produce no consequence lines
                // and match no case in the apply switch.
                default:
                    return new TrainingCampEventEffects();
            }
        }

        /// <summary>
        /// Branches on the camp that is current when the action runs. Kicker stamina and freshness
        /// are clamped to 0–100, but the club's MoodBonus, TeamTrust and WillToWin are added
        /// without a clamp here.
        /// </summary>
        private static void ApplyTrainingCampSpecialEventEffect (TrainingCampEventEffects? calculatedEffects)
        {
            if (!calculatedEffects.HasValue)
            {
                return;
            }
            TrainingCampEventEffects newcalculatedEffects = calculatedEffects.Value;

            TrainingEnums.TrainingCamps CampID = GameManager.Instance.TrainingCampMgr.CurrentCamp.CampID;
            // This is the club's own list, so changes go straight to the kicker objects.
            List<Kicker> allKickers = GameManager.Instance.GetClubOfCurrentUser().Kickers;
            // The duration is read again rather than stored in the effects, so the Netherlands
            // freshness gain and the Atlantis chances use its value at apply time.
            int trainingdays = GameManager.Instance.TrainingCampMgr.TrainingCampUserSettings.Duration;

            switch (CampID)
            {
                case TrainingEnums.TrainingCamps.Davos:
                    int stamina = newcalculatedEffects.KickerStamina;

                    foreach (Kicker k in allKickers)
                    {
                        k.Stamina += stamina;
                        // Clamping after the addition keeps stamina within 0–100; for example, 99
                        // + 3 becomes 100.
                        k.Stamina = Mathf.Clamp(k.Stamina, 0, 100);
                    }

                    break;

                case TrainingEnums.TrainingCamps.Andes:
                    int stamina2 = newcalculatedEffects.KickerStamina;

                    foreach (Kicker k in allKickers)
                    {
                        k.Stamina += stamina2;
                        k.Stamina = Mathf.Clamp (k.Stamina, 0, 100);
                    }

                    break;

                case TrainingEnums.TrainingCamps.Netherlands:
                    int count3 = newcalculatedEffects.AffectedKickerCount;

                    // Picks are made with replacement, so the same kicker can be drawn more than
                    // once and gets the bonus each time.
                    for (int _ = 0; _ < count3; _++)
                    {
                        var randopdood = Random.Range (0, allKickers.Count);
                        Kicker k = allKickers[randopdood];
                        // The gain is half the days rounded up: 7 days give ceil(3.5) = 4
                        // freshness per pick, no matter what the displayed count says.
                        k.Freshness += (int)Mathf.Ceil(trainingdays * 0.5f);
                        k.Freshness = Mathf.Clamp(k.Freshness, 0, 100);
                    }

                    break;

                case TrainingEnums.TrainingCamps.RioDeJaneiro:
                    int motivation4 = newcalculatedEffects.ClubMotivation;

                    GameManager.Instance.GetClubOfCurrentUser().MoodBonus += motivation4;

                    break;

                case TrainingEnums.TrainingCamps.Lhasa:
                    int count5 = newcalculatedEffects.AffectedKickerCount;

                    // As with Netherlands, kickers are drawn with replacement, once per affected
                    // count.
                    for (int _ = 0; _ < count5; _++)
                    {
                        Kicker k = allKickers[Random.Range(0, allKickers.Count)];

                        // If a kicker has flaws, the training progress of one random flaw is reset
                        // to 0. Otherwise, one unfinished skill is set to full progress.
                        if (k.Skills.GetAllFlaws().Count > 0)
                        {
                            k.Skills.SetSkillTrainingProgress(k.Skills.GetAllFlaws()[Random.Range (0, k.Skills.GetAllFlaws().Count)], 0f);
                        }
                        else
                        {
                            var available = new List<KickerSkillObject>();
                            available.AddRange (k.Skills.GetAllSkills());
                            // Removes skills already at or above progress 1, so the completion
                            // lands on an unfinished skill; a kicker with every skill complete is
                            // left unchanged.
                            available.RemoveAll(x => k.Skills.GetSkillTrainingProgress(x.skillID) >= 1f);

                            if (available.Count > 0)
                                k.Skills.SetSkillTrainingProgress (available[Random.Range (0, available.Count)].skillID, 1f);
                        }
                    }

                    break;

                case TrainingEnums.TrainingCamps.Orlando:
                    int freshness6 = newcalculatedEffects.KickerFreshness;

                    // Iterates the same club list that allKickers refers to and adds the rolled
                    // freshness, clamped.
                    foreach (Kicker k in GameManager.Instance.GetClubOfCurrentUser().Kickers)
                    {
                        k.Freshness += freshness6;
                        k.Freshness = Mathf.Clamp(k.Freshness, 0, 100);
                    }

                    break;

                case TrainingEnums.TrainingCamps.BocaChica:
                    break;

                case TrainingEnums.TrainingCamps.Marbella:
                    int teamtrust8 = newcalculatedEffects.ClubTeamTrust;

                    // The team trust is added as rolled, with no upper bound applied in this
                    // method.
                    GameManager.Instance.GetClubOfCurrentUser().TeamTrust += teamtrust8;

                    break;

                case TrainingEnums.TrainingCamps.Belek:
                    int teamtrust9 = newcalculatedEffects.ClubTeamTrust;

                    GameManager.Instance.GetClubOfCurrentUser().TeamTrust += teamtrust9;

                    break;

                case TrainingEnums.TrainingCamps.Doha:
                    break;

                case TrainingEnums.TrainingCamps.Nuuk:
                    int freshness11 = newcalculatedEffects.KickerFreshness;

                    foreach (Kicker k in GameManager.Instance.GetClubOfCurrentUser().Kickers)
                    {
                        k.Freshness += freshness11;
                        k.Freshness = Mathf.Clamp(k.Freshness, 0, 100);
                    }

                    break;

                case TrainingEnums.TrainingCamps.Johannesburg:
                    int trinkwille12 = newcalculatedEffects.ClubWillToWin;

                    GameManager.Instance.GetClubOfCurrentUser().WillToWin += trinkwille12;
                    break;

                case TrainingEnums.TrainingCamps.Christchurch:
                    int motivation13 = newcalculatedEffects.ClubMotivation;

                    GameManager.Instance.GetClubOfCurrentUser().MoodBonus += motivation13;
                    break;

                case TrainingEnums.TrainingCamps.Jakutsk:
                    int trinkwille14 = newcalculatedEffects.ClubWillToWin;

                    GameManager.Instance.GetClubOfCurrentUser().WillToWin += trinkwille14;
                    break;

                case TrainingEnums.TrainingCamps.Atlantis:
                    // The club values are used exactly as shown in the event. Stamina and
                    // freshness are only base values, and each kicker may receive a bonus on top.
                    int stamina15 = newcalculatedEffects.KickerStamina;
                    int freshness15 = newcalculatedEffects.KickerFreshness;
                    int teamtrust15 = newcalculatedEffects.ClubTeamTrust;
                    int trinkwille15 = newcalculatedEffects.ClubWillToWin;
                    int motivation15 = newcalculatedEffects.ClubMotivation;

                    foreach (Kicker k in allKickers)
                    {
                        // Reset for each kicker so that one kicker's bonus does not carry over to
                        // the next.
                        stamina15 = newcalculatedEffects.KickerStamina;
                        freshness15 = newcalculatedEffects.KickerFreshness;

                        // Random.value lies in [0, 1], and the same 6% and 4% per-day chances are
                        // rolled separately for each kicker. A kicker can therefore get up to 2
                        // more than the displayed value: a base of 2 with both rolls hitting gives
                        // +4.
                        if (UnityEngine.Random.value <= (trainingdays * 0.06f))
                        {
                            stamina15++;
                            freshness15++;
                        }

                        if (UnityEngine.Random.value <= (trainingdays * 0.04f))
                        {
                            stamina15++;
                            freshness15++;
                        }

                        k.Stamina += stamina15;
                        k.Freshness += freshness15;

                        k.Stamina = Mathf.Clamp(k.Stamina, 0, 100);
                        k.Freshness = Mathf.Clamp(k.Freshness, 0, 100);
                    }

                    // The club values are added once after the loop, not once per kicker.
                    GameManager.Instance.GetClubOfCurrentUser().TeamTrust += teamtrust15;
                    GameManager.Instance.GetClubOfCurrentUser().WillToWin += trinkwille15;
                    GameManager.Instance.GetClubOfCurrentUser().MoodBonus += motivation15;

                    break;
            }
        }

        /// <summary>
        /// Picks a category with a one-in-three chance each and returns the effects for the user's
        /// choice in that category, or null when that choice has no case. Settings come from
        /// GetCurrentUser().userSettings, which is not the TrainingCampMgr path the special events
        /// use.
        /// </summary>
        private static TrainingCampEventEffects? CalculateRandomEventAttributeGains(out TrainingCampRandomEventType reType, out string eventDescriptionlocaKey)
        {
            var settings = GameManager.Instance.GetCurrentUser().userSettings.TrainingCampSettings;
            var fooState = settings.FoodType;
            var freeState = settings.FreedomType;
            var conState = settings.ControlType;
            // Integer Range(0, 3) yields 0, 1 or 2. The cast depends on the enum declaring
            // FoodState, FreedomState and ControlState in that order.
            var randoEventType = (TrainingCampRandomEventType)Random.Range(0, 3);

            reType = randoEventType;
            // The key is built from the setting's enum name; for example, a FoodType of FastFood
            // gives "TrainingCamp_FoodStates_FastFood_EventText". A key is produced even when the
            // effects below turn out to be null.
            eventDescriptionlocaKey = randoEventType switch
            {
                TrainingCampRandomEventType.FoodState => 
                $"TrainingCamp_FoodStates_{fooState}_EventText",
                TrainingCampRandomEventType.FreedomState => 
                $"TrainingCamp_FreedomStates_{freeState}_EventText",
                TrainingCampRandomEventType.ControlState => 
                $"TrainingCamp_ControlStates_{conState}_EventText",
                _ => null
            };

            // FastFood, OpenEnd and Barracks each pair a gain of 1 to 3 with a cost of -1.
            // Healthy, Sandman and LongLeash give only -1 on one club value. Any other setting,
            // such as Normal, returns null.
            return randoEventType switch
            {
                //Food_State Random Event:
                TrainingCampRandomEventType.FoodState => fooState switch
                {
                    TrainingCampManager.CampFoodStates.FastFood => new TrainingCampEventEffects
                    {
                        ClubMotivation = Random.Range(1, 4),
                        KickerStamina = -1
                    }
                    ,
                    TrainingCampManager.CampFoodStates.Healthy =>

                    new TrainingCampEventEffects
                    {
                        ClubMotivation = -1
                    }
                    ,
                    _ => null
                    ,
                },
                TrainingCampRandomEventType.FreedomState => freeState switch
                {
                    TrainingCampManager.CampFreedomStates.OpenEnd =>

                    new TrainingCampEventEffects
                    {
                        ClubTeamTrust = Random.Range(1, 4),
                        KickerFreshness = -1
                    }
                    ,
                    TrainingCampManager.CampFreedomStates.Sandman =>

                    new TrainingCampEventEffects
                    {
                        ClubTeamTrust = -1
                    }
                    ,
                    _ => null
                    ,
                },
                TrainingCampRandomEventType.ControlState => conState switch
                {
                    TrainingCampManager.CampControlStates.LongLeash =>

                    new TrainingCampEventEffects
                    {
                        ClubWillToWin = -1
                    }
                    ,
                    TrainingCampManager.CampControlStates.Barracks =>

                    new TrainingCampEventEffects
                    {
                        ClubWillToWin = Random.Range(1, 4),
                        ClubMotivation = -1
                    }
                    ,
                    _ => null
                    ,
                },
                _ => null
                ,
            };
        }
        /// <summary>
        /// Re-reads the user's settings when the action runs and branches on the category and on
        /// those current settings; the Normal cases change nothing.
        /// </summary>
        private static void TrainingCampRandomEventEffect (TrainingCampEventEffects? calculatedEffects, TrainingCampRandomEventType reType)
        {
            if (!calculatedEffects.HasValue)
            {
                return;
            }
            TrainingCampEventEffects newcalculatedEffects = calculatedEffects.Value;

            TrainingCampUserSettings userSettings = GameManager.Instance.GetCurrentUser().userSettings.TrainingCampSettings;
            TrainingCampManager.CampFoodStates fooState = userSettings.FoodType;
            TrainingCampManager.CampFreedomStates freeState = userSettings.FreedomType;
            TrainingCampManager.CampControlStates conState = userSettings.ControlType;

            switch (reType)
            {
                case TrainingCampRandomEventType.FoodState:
                    switch (fooState)
                    {
                        case TrainingCampManager.CampFoodStates.Normal:
                            break;

                        case TrainingCampManager.CampFoodStates.FastFood:
                            // FastFood adds the motivation to the club's MoodBonus and adds the -1
                            // stamina to every kicker, clamped to 0–100.
                            GameManager.Instance.GetClubOfCurrentUser().MoodBonus += newcalculatedEffects.ClubMotivation;

                            foreach (Kicker k in GameManager.Instance.GetClubOfCurrentUser().Kickers)
                            {
                                k.Stamina += newcalculatedEffects.KickerStamina;
                                k.Stamina = Mathf.Clamp(k.Stamina, 0, 100);
                            }

                            break;

                        case TrainingCampManager.CampFoodStates.Healthy:
                            GameManager.Instance.GetClubOfCurrentUser().MoodBonus += newcalculatedEffects.ClubMotivation;

                            break;
                    }

                    break;

                case TrainingCampRandomEventType.FreedomState:
                    switch (freeState)
                    {
                        case TrainingCampManager.CampFreedomStates.Normal:
                            break;

                        case TrainingCampManager.CampFreedomStates.OpenEnd:
                            // OpenEnd raises club team trust, then lowers each kicker's freshness,
                            // which is clamped to 0–100.
                            GameManager.Instance.GetClubOfCurrentUser().TeamTrust += newcalculatedEffects.ClubTeamTrust;

                            foreach (Kicker k in GameManager.Instance.GetClubOfCurrentUser().Kickers)
                            {
                                k.Freshness += newcalculatedEffects.KickerFreshness;
                                k.Freshness = Mathf.Clamp(k.Freshness, 0, 100);
                            }

                            break;

                        case TrainingCampManager.CampFreedomStates.Sandman:
                            GameManager.Instance.GetClubOfCurrentUser().TeamTrust += newcalculatedEffects.ClubTeamTrust;

                            break;
                    }

                    break;

                case TrainingCampRandomEventType.ControlState:
                    switch (conState)
                    {
                        case TrainingCampManager.CampControlStates.Normal:
                            break;

                        case TrainingCampManager.CampControlStates.LongLeash:
                            // LongLeash only adjusts the club value, by the -1 that the calculator
                            // produced.
                            GameManager.Instance.GetClubOfCurrentUser().WillToWin += newcalculatedEffects.ClubWillToWin;

                            break;

                        case TrainingCampManager.CampControlStates.Barracks:
                            // Barracks adds the rolled will to win to the club. The ClubMotivation
                            // value (-1) goes to individual kickers' Motivation, each with about a
                            // 50% chance, and is not clamped here.
                            GameManager.Instance.GetClubOfCurrentUser().WillToWin += newcalculatedEffects.ClubWillToWin;

                            foreach (Kicker k in GameManager.Instance.GetClubOfCurrentUser().Kickers)
                            {
                                if (Random.Range(0f, 1f) <= 0.5f)
                                {
                                    k.Motivation += newcalculatedEffects.ClubMotivation;
                                }
                            }

                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// Converts each non-zero field into a localization key and parameter pair, in a fixed
        /// order. FormatParameter is passed true for attribute changes and false for the kicker
        /// count and the sponsor duration.
        /// </summary>
        private static List<(string,string[])> TrainingCampEventEffectsToConsequenceList (TrainingCampEventEffects calculatedEffects)
        {
            var ret = new List<(string, string[])>();

            if (calculatedEffects.KickerStamina != 0)
                ret.Add(GameEventActionBuilder.BuildConsequence("GameEvent_Consequence_Stamina", GE_AdjustmentHelper.FormatParameter(calculatedEffects.KickerStamina, true)));

            if (calculatedEffects.KickerFreshness != 0)
                ret.Add(GameEventActionBuilder.BuildConsequence("GameEvent_Consequence_Freshness", GE_AdjustmentHelper.FormatParameter(calculatedEffects.KickerFreshness, true)));

            if (calculatedEffects.ClubMotivation != 0)
                ret.Add(GameEventActionBuilder.BuildConsequence("GameEvent_Consequence_Motivation", GE_AdjustmentHelper.FormatParameter(calculatedEffects.ClubMotivation, true)));

            if (calculatedEffects.ClubWillToWin != 0)
                ret.Add(GameEventActionBuilder.BuildConsequence("GameEvent_Consequence_TeamWillToWin", GE_AdjustmentHelper.FormatParameter(calculatedEffects.ClubWillToWin, true)));

            if (calculatedEffects.ClubTeamTrust != 0)
                ret.Add(GameEventActionBuilder.BuildConsequence("GameEvent_Consequence_TeamTrust", GE_AdjustmentHelper.FormatParameter(calculatedEffects.ClubTeamTrust, true)));

            if (calculatedEffects.AffectedKickerCount != 0)
                ret.Add(GameEventActionBuilder.BuildConsequence("GameEvent_Consequence_AffectedKickerCount", GE_AdjustmentHelper.FormatParameter(calculatedEffects.AffectedKickerCount, false)));
           
            // SpaceStationStamina uses the same key as kicker stamina, so it appears as a second
            // stamina line.
            if (calculatedEffects.SpaceStationStamina != 0)
                ret.Add(GameEventActionBuilder.BuildConsequence("GameEvent_Consequence_Stamina", GE_AdjustmentHelper.FormatParameter(calculatedEffects.SpaceStationStamina, true)));
            
            if (calculatedEffects.SponsorDuration != 0)
                ret.Add(GameEventActionBuilder.BuildConsequence("GameEvent_Consequence_Duration", GE_AdjustmentHelper.FormatParameter(calculatedEffects.SponsorDuration, false)));
           
            // Money is formatted through GUIUtilities instead of FormatParameter and wrapped in
            // bold tags.
            if (calculatedEffects.SponsorMoney != 0)
                ret.Add(GameEventActionBuilder.BuildConsequence("GameEvent_Consequence_Money", "<b>" + GUIUtilities.ConvertDecimalToStringNoCents((decimal)calculatedEffects.SponsorMoney) + "</b>"));

            return ret;
        }

        /// <summary>
        /// A value type holding one event's rolled changes. Unset fields are zero, which the
        /// consequence builder treats as absent, and the nullable form of this type stands for "no
        /// event".
        /// </summary>
        private struct TrainingCampEventEffects
        {
            public int KickerStamina;
            public int KickerFreshness;

            public int ClubMotivation;
            public int ClubWillToWin;
            public int ClubTeamTrust;

            public int AffectedKickerCount;
            public int SpaceStationStamina;

            public int SponsorDuration;
            public int SponsorMoney;
        }

        /// <summary>
        /// The declaration order matters, because CalculateRandomEventAttributeGains casts a random
        /// integer from 0 to 2 to this enum.
        /// </summary>
        private enum TrainingCampRandomEventType
        {
            FoodState,
            FreedomState,
            ControlState
        }

        #endregion
    }
}
