/*
 * Plans all remaining injuries of the match in advance. On entry it counts the minutes left and
 * rolls a per-minute chance to get a total. That total is split between home and away, and each
 * team's roughness setting adds or removes injuries. Each injury then books a time slot or is
 * filed under an overtime half. Finally the owner's scheduled actions are re-sorted by slot and
 * control passes to ME_KickerStatusPreCalculation.
 */
namespace StateMachines.MatchStates
{
    using System.Collections.Generic;
    using Enums.Tactics;
    using Enums.MatchEngine;
    using UnityEngine;

    /// <summary>
    /// State to pre calculate injuries for both teams. The official amount of injuries is dependent on the probabilty of every
    /// single minute. Further the tactical settings of both coaches change these overall chances of gettin an injury.
    /// </summary>
    public class ME_InjuryPreCalculation : State<MatchEngineProcessor>
    {
        static ME_InjuryPreCalculation _instance;

        MatchEngineProcessor _owner;
        int _totalInjuries;
        int _teamIndex;
        float _randomPercentage;
        MatchSegment _segment;
        MatchHalf _halfCacheForOvertime;
        int _minutesCache;

        int _randomActionSlot;

        ME_InjuryPreCalculation()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }

        public static ME_InjuryPreCalculation Instance
        {
            get
            {
                if (_instance == null)
                {
                    new ME_InjuryPreCalculation();
                }
                return _instance;
            }
        }

        public override void EnterState(MatchEngineProcessor owner)
        {
            _owner = owner;

            // Minutes left to plan: in extra time the end is MatchEndingMinute plus
            // ExtraTimeDuration, otherwise MatchEndingMinute alone; e.g. end 90 at current minute
            // 30 gives 60.
            _minutesCache = _owner.CacheContainer.IsInExtraTime ? _owner.MatchEndingMinute + _owner.ExtraTimeDuration - _owner.CurrentMinute :
                _owner.MatchEndingMinute - _owner.CurrentMinute;

            DetermineAmountOfInjuries(_minutesCache);
            DistributeFoulsToTeams(_totalInjuries);
            // Must follow distribution, because it adjusts the per-team counts in InjuriesCache
            // and then recomputes _totalInjuries from them.
            ApplyTacticalSettingBonusActions();

            SetTimingOfInjuries(_owner.CacheContainer.InjuriesCache);

            // Sorting comes after the injuries are added to MatchActions, so their slots are part
            // of the new order.
            _owner.TimeOfAction = _owner.ActionSlotOccupationModule.SortByActionSlots(_owner.MatchActions);

            _owner.stateMachine.ChangeState(ME_KickerStatusPreCalculation.Instance, true, true);
        }

        public override void ExitState(MatchEngineProcessor _owner)
        {

        }

        void DetermineAmountOfInjuries(int minutes)
        {
            _totalInjuries = 0;
            // One trial per remaining minute, each with chance AverageStandaloneInjuries /
            // minutes, so the expected total equals that average; e.g. an average of 0.6 over 60
            // minutes is a 1% chance each minute. With zero minutes the loop never runs and the
            // total stays 0.
            for (int i = 0; i < minutes; i++)
            {
                _totalInjuries += Random.Range(0f, 1f) < _owner.ProbabilityConfigs.KeyValuesConfig.
                    KeyValueHolder.AverageStandaloneInjuries.Value / minutes ? 1 : 0;
            }
        }

        void DistributeFoulsToTeams(int numberOfInjuries)
        {
            // An injury goes to home (index 0) when the roll is at most 0.5, otherwise to away
            // (index 1); counts are added on top of what InjuriesCache already holds.
            float homeTeamDistribution = 0.5f;
            for (int i = 0; i < numberOfInjuries; i++)
            {
                _randomPercentage = Random.Range(0f, 1f);
                _teamIndex = _randomPercentage <= homeTeamDistribution ? 0 : 1;
                _owner.CacheContainer.InjuriesCache[_teamIndex]++;
            }
        }

        void ApplyTacticalSettingBonusActions()
        {
            RoughnessLevels[] roughtnessSetting = _owner.GetRoughnessSettings();
            TacticalRoghnessLevelObject tacSetObj;

            int[] tacAdjustments = new int[2];

            for (int i = 0; i < 2; i++)
            {
                tacSetObj = _owner.ProbabilityConfigs.TacticalSettingsConfig.GetRoughnessObject(roughtnessSetting[i]);
                // NegativeModifier gives a team that many extra trials, each succeeding with
                // chance AverageStandaloneInjuries / MatchEndingMinute; depending on
                // IsForActionRemoval, a success removes or adds one injury.
                for (int j = 0; j < tacSetObj.NegativeModifier; j++)
                {
                    if (tacSetObj.IsForActionRemoval)
                    {
                        tacAdjustments[i] -= Random.Range(0f, 1f) <= _owner.ProbabilityConfigs.KeyValuesConfig.KeyValueHolder.AverageStandaloneInjuries.Value /
                            _owner.MatchEndingMinute ? 1 : 0;
                    }
                    else
                    {
                        tacAdjustments[i] += Random.Range(0f, 1f) <= _owner.ProbabilityConfigs.KeyValuesConfig.KeyValueHolder.AverageStandaloneInjuries.Value /
                            _owner.MatchEndingMinute ? 1 : 0;
                    }
                }
            }

            // The adjustment is applied only if the team's count stays at zero or above, otherwise
            // it is dropped whole; e.g. count 1 with adjustment -2 would give -1, so the count
            // stays 1.
            _owner.CacheContainer.InjuriesCache[0] += _owner.CacheContainer.InjuriesCache[0] + tacAdjustments[0] >= 0 ? tacAdjustments[0] : 0;
            _owner.CacheContainer.InjuriesCache[1] += _owner.CacheContainer.InjuriesCache[1] + tacAdjustments[1] >= 0 ? tacAdjustments[1] : 0;
            _totalInjuries = _owner.CacheContainer.InjuriesCache[0] + _owner.CacheContainer.InjuriesCache[1];
        }

        void SetTimingOfInjuries(int[] injuries)
        {
            for (int i = 0; i < injuries.Length; i++)
            {
                for (int j = 0; j < injuries[i]; j++)
                {
                    _segment = _owner.ProbabilityConfigs.MatchSectionsConfig.ReturnRandomAvailableMatchSegment(_owner);

                    // When no segment is returned, this injury is not scheduled at all.
                    if(_segment != null)
                    {
                        // An EndTimeValue of -1 marks an overtime segment: the injury gets a fixed
                        // time value per half and goes into OvertimeMatchActions instead of
                        // booking a slot.
                        if(_segment.EndTimeValue == -1)
                        {
                            _owner.OvertimeMatchActions[_segment.Half].Add(new InjuryRecord(_segment.Half == MatchHalf.FirstHalf ? 181 : 361,
                                _segment.Half, i == 0 ? _owner.LiveMatchDataHandler.Home : _owner.LiveMatchDataHandler.Away));
                            Debug.Log("OvertimeInjury");
                        }
                        else
                        {
                            // Regular segments book a concrete slot. Candidate slots for the
                            // segment range are prepared, one is rolled and marked used, and the
                            // segment is added to OccupiedSegments once it is full.
                            _owner.ActionSlotOccupationModule.CreateToBookActionTimeSlot(_segment.StartTimeValue, _segment.EndTimeValue);
                            _randomActionSlot = _owner.ActionSlotOccupationModule.RollRandomActionSlot(_owner.ActionSlotOccupationModule.ToBookActionSegmentSlots);
                            _owner.ActionSlotOccupationModule.DefineMinuteAsUsed(_randomActionSlot);
                            if (_owner.ActionSlotOccupationModule.IsSegmentNowFull(_segment.StartTimeValue, _segment.EndTimeValue))
                            {
                                _owner.ActionSlotOccupationModule.OccupiedSegments.Add(_segment);
                            }
                            AddNewInjuryToDictionary(i, _owner.MatchActions, _randomActionSlot);
                        }
                    }
                }
            }
        }

        void AddNewInjuryToDictionary(int team, Dictionary<int, ME_Action> actions, int actionSlot)
        {
            // Half index from the slot: up to MatchHalfTimeMinute * SlotsPerMinute is 0, up to
            // MatchEndingMinute * SlotsPerMinute is 1, up to the end plus half the extra time is
            // 2, beyond that 3. With half time 45, end 90, extra time 30 and 2 slots per minute,
            // slot 100 gives 1 and slot 200 gives 2.
            MatchHalf half = (MatchHalf)(actionSlot <= _owner.MatchHalfTimeMinute * _owner.SlotsPerMinute ? 0 :
                actionSlot <= _owner.MatchEndingMinute * _owner.SlotsPerMinute ? 1 : actionSlot <= 
                (_owner.MatchEndingMinute + _owner.ExtraTimeDuration / 2) * _owner.SlotsPerMinute ? 2 : 3);
            // Dictionary.Add throws ArgumentException if this slot is already a key in the
            // actions.
            if (team == 0)
            {
                actions.Add(actionSlot, new InjuryRecord(actionSlot, half, _owner.LiveMatchDataHandler.Home));
            }
            else
            {
                actions.Add(actionSlot, new InjuryRecord(actionSlot, half, _owner.LiveMatchDataHandler.Away));
            }
        }
    }
}
