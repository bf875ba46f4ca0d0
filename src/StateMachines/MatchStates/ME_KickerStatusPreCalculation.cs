/*
 * Refreshes kicker morale, rating, freshness and stamina each time the engine enters this step,
 * then hands control to ME_TimeUpdate. At minute 0 every kicker of both squads, bench included,
 * gets a base morale. On every entry, on-field kickers with unset values get starting values.
 * Team-wide trait bonuses from egoists, leaders and team players are then recomputed per team.
 * Bonuses granted on the previous entry are subtracted using remembered flags, current ones are
 * added, and the flags are saved for the next entry. Trait effects on real strength are applied
 * last.
 */
namespace StateMachines.MatchStates
{
    using System.Collections.Generic;

    /// <summary>
    /// State to calculate the kickers morale and rating for the current match minute. Further the traits effects 
    /// on kicker morale are calculated.
    /// </summary>
    public class ME_KickerStatusPreCalculation : State<MatchEngineProcessor>
    {
        static ME_KickerStatusPreCalculation _instance;

        MatchEngineProcessor _owner;
        /// <summary>
        /// Re-read on each entry and used both when removing and when adding the new-kicker bonus.
        /// </summary>
        int _newKickerBonus;

        /// <summary>
        /// Per-team flags saved by the previous SetTeamMorale call, index 0 home and 1 away; the
        /// removal step uses them to undo the bonuses granted then.
        /// </summary>
        bool[] _wasLeaderOnPitch;
        bool[] _wasEgoistOnPitch;
        bool[] _wasTeamPlayerOnPitch;

        /// <summary>
        /// Scratch flags for the kicker being processed, shared by the add and remove methods,
        /// which each reset them before scanning traits.
        /// </summary>
        bool _isKickerEgoist;
        bool _isKickerLeader;
        bool _isKickerTeamPlayer;

        ME_KickerStatusPreCalculation()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }

        public static ME_KickerStatusPreCalculation Instance
        {
            get
            {
                if (_instance == null)
                {
                    new ME_KickerStatusPreCalculation();
                }
                return _instance;
            }
        }

        public override void EnterState(MatchEngineProcessor owner)
        {
            _owner = owner;

            // Clears the Has-on-pitch flags before SetTeamMorale calls CheckForTeamAffectingTraits
            // and reads them; at minute 0 or earlier it also allocates the previous-entry arrays.
            ResetTraitsOnPitch(_owner.LiveMatchDataHandler.Home, _owner.LiveMatchDataHandler.Away);

            _newKickerBonus = _owner.ProbabilityConfigs.KickerTraitsConfig.KickerTraitProbabilityHolder.TeamPlayer.ValueA;
            //Initialize Kickermorale for every kicker at the very first minute. All other kickers come from the bench with motivation as morale
            if (_owner.CurrentMinute == 0)
            {
                InitializeAllTeamKickersMorale(_owner.LiveMatchDataHandler.Home);
                InitializeAllTeamKickersMorale(_owner.LiveMatchDataHandler.Away);
            }

            // Runs on every entry so kickers who came on since the last entry get starting values
            // too; only fields still at 0 are filled.
            SetInitialKickerRatingsFreshnessAndStamina(_owner.LiveMatchDataHandler.Home);
            SetInitialKickerRatingsFreshnessAndStamina(_owner.LiveMatchDataHandler.Away);

            SetTeamMorale(_owner.LiveMatchDataHandler.Home, 0);
            SetTeamMorale(_owner.LiveMatchDataHandler.Away, 1);

            // Runs only after morale for both teams is final.
            _owner.SkillTraitModule.ModifyRealStrengthByTraits(new List<MatchClubCache>() { _owner.LiveMatchDataHandler.Home, _owner.LiveMatchDataHandler.Away });

            StateControl.Switch(_owner.stateMachine, ME_TimeUpdate.Instance, shouldExitState: true, forceChangeState: true);
        }

        public override void ExitState(MatchEngineProcessor owner)
        {
        }

        void ResetTraitsOnPitch(MatchClubCache homeClub, MatchClubCache awayClub)
        {
            homeClub.HasLeaderOnPitch = false;
            homeClub.HasTeamPlayerOnPitch = false;
            homeClub.HasEgoistOnPitch = false;

            awayClub.HasLeaderOnPitch = false;
            awayClub.HasTeamPlayerOnPitch = false;
            awayClub.HasEgoistOnPitch = false;

            // The arrays are allocated only at or before minute 0 and kept afterwards, so later
            // entries still see the flags saved on the previous entry.
            if(_owner.CurrentMinute <= 0)
            {
                _wasLeaderOnPitch = new bool[2];
                _wasEgoistOnPitch = new bool[2];
                _wasTeamPlayerOnPitch = new bool[2];
            }
        }

        void SetInitialKickerRatingsFreshnessAndStamina(MatchClubCache matchClub)
        {
            foreach (MatchKickerCache matchKicker in matchClub.KickersOnField.Values)
            {
                // 0 counts as not yet set; goalkeepers start at GoalkeeperStartRating, everyone
                // else at FieldkickerStartRating.
                if(matchKicker.TemporaryRating == 0)
                {
                    matchKicker.TemporaryRating = matchKicker.CurrentPosition == Kicker.NewPositions.GK ? _owner.ProbabilityConfigs.KeyValuesConfig.
                        KeyValueHolder.GoalkeeperStartRating.Value : _owner.ProbabilityConfigs.KeyValuesConfig.KeyValueHolder.FieldkickerStartRating.Value;
                }
                // Freshness and stamina likewise take the kicker's own values only while the
                // temporary value is still 0.
                if (matchKicker.TemporaryFreshness == 0)
                {
                    matchKicker.TemporaryFreshness = matchKicker.Kicker.Freshness;
                }
                if(matchKicker.TemporaryStamina == 0)
                {
                    matchKicker.TemporaryStamina = matchKicker.Kicker.Stamina;
                }
            }
        }

        void SetTeamMorale(MatchClubCache matchClub, int team)
        {
            string moraleForDebug = "";
            // Runs before the per-kicker loop, which reads matchClub's Has-on-pitch flags when
            // adding bonuses.
            _owner.StatusUpdateModule.CheckForTeamAffectingTraits(matchClub, _owner.StatusUpdateModule.TeamAffectingMoraleTraits, true);
            foreach (MatchKickerCache matchKicker in matchClub.KickersOnField.Values)
            {
                // Only kickers who have already played carry bonuses from an earlier entry, so
                // only they have the old ones subtracted first. E.g. with a leader bonus of 2 and
                // morale 10 while a leader stays on, removal gives 8 and adding gives 10 again; if
                // the leader went off, the kicker stays at 8.
                if(matchKicker.playedTime > 0)
                {
                    RemoveTraitKickerDependentBoniFromKicker(matchKicker, team);
                }

                AddTraitKickerDependendBoniToKicker(matchKicker);
                moraleForDebug += "New KickerMorale of " + matchKicker.Kicker.LastName + ": " + matchKicker.TemporaryMorale + System.Environment.NewLine;
            }

            UnityEngine.Debug.Log("Morale of " + matchClub.Club.Name + " Kickers: " + System.Environment.NewLine + moraleForDebug);

            // Saved after the loop so the next entry's removal step knows which bonuses were
            // granted now.
            _wasEgoistOnPitch[team] = matchClub.HasEgoistOnPitch;
            _wasLeaderOnPitch[team] = matchClub.HasLeaderOnPitch;
            _wasTeamPlayerOnPitch[team] = matchClub.HasTeamPlayerOnPitch;
        }

        void InitializeAllTeamKickersMorale(MatchClubCache matchClub)
        {
            string kickerMorale = "";
            // Includes the bench so substitutes already have a morale when they come on; this runs
            // only at minute 0.
            foreach (MatchKickerCache matchKicker in matchClub.GetKickersWithBenchAndGoalkeeper())
            {
                // Base morale is Motivation, plus the self-affecting trait modificator when the
                // kicker has any traits.
                matchKicker.TemporaryMorale = matchKicker.Kicker.Motivation;
                if (matchKicker.Kicker.Traits.Count > 0)
                {
                    matchKicker.TemporaryMorale += _owner.StatusUpdateModule.GetMoraleModificator(matchKicker, matchClub,
                        _owner.StatusUpdateModule.SelfAffectingMoraleTraits, false);
                }
                kickerMorale += matchKicker.Kicker.LastName + "s Morale: " + matchKicker.TemporaryMorale + System.Environment.NewLine;
            }
            UnityEngine.Debug.Log(matchClub.Club.Name + "s Kickers BaseMorale has been set:" + System.Environment.NewLine + kickerMorale);
        }

        void AddTraitKickerDependendBoniToKicker(MatchKickerCache matchKicker)
        {
            // Reset per kicker because these are shared fields; otherwise the previous kicker's
            // traits would carry over.
            _isKickerEgoist = false;
            _isKickerLeader = false;
            _isKickerTeamPlayer = false;

            //Determine which self affecting trait kickers have.
            foreach(KickerTraitObject kickerTrait in matchKicker.Kicker.Traits)
            {
                // Traits are matched by localization key; one trait object sets at most one flag,
                // but a kicker with several traits can set several.
                if(kickerTrait.NameLocaKey == "KickerTraitEgoist")
                {
                    _isKickerEgoist = true;
                }
                else if(kickerTrait.NameLocaKey == "KickerTraitLeader")
                {
                    _isKickerLeader = true;
                }
                else if(kickerTrait.NameLocaKey == "KickerTraitTeamplayer")
                {
                    _isKickerTeamPlayer = true;
                }
            }

            //If an egoist is on pitch, all kickers gain a small moraleboost (independent from trait self affection)
            if (matchKicker.MatchTeam.HasEgoistOnPitch && !_isKickerEgoist)
            {
                // The egoist bonus is Egoist.ValueB, while the leader bonus is Leader.ValueA; a
                // kicker with the trait itself never receives that trait's bonus.
                matchKicker.TemporaryMorale += _owner.ProbabilityConfigs.KickerTraitsConfig.KickerTraitProbabilityHolder.Egoist.ValueB;
            }
            
            //If a leader is on pitch, all kickers gain a small moraleboost (independent from trait self affection)
            if(matchKicker.MatchTeam.HasLeaderOnPitch && !_isKickerLeader)
            {
                matchKicker.TemporaryMorale += _owner.ProbabilityConfigs.KickerTraitsConfig.KickerTraitProbabilityHolder.Leader.ValueA;
            }

            //If a teamplayer is on pitch, all new kickers gain a moraleboost (independent from trait self affection)
            if (matchKicker.MatchTeam.HasTeamPlayerOnPitch && IsKickerNew(matchKicker) && !_isKickerTeamPlayer)
            {
                matchKicker.TemporaryMorale += _newKickerBonus;
            }
        }

        void RemoveTraitKickerDependentBoniFromKicker(MatchKickerCache matchKicker, int homeTeam)
        {
            // Mirror of the add step, but driven by the flags saved on the previous entry;
            // homeTeam is the team index, 0 home and 1 away.
            _isKickerEgoist = false;
            _isKickerLeader = false;
            _isKickerTeamPlayer = false;

            foreach (KickerTraitObject kickerTrait in matchKicker.Kicker.Traits)
            {
                if (kickerTrait.NameLocaKey == "KickerTraitEgoist")
                {
                    _isKickerEgoist = true;
                }
                else if (kickerTrait.NameLocaKey == "KickerTraitLeader")
                {
                    _isKickerLeader = true;
                }
                else if (kickerTrait.NameLocaKey == "KickerTraitTeamplayer")
                {
                    _isKickerTeamPlayer = true;
                }
            }

            //If an Egoist was on pitch, the egoist boni needs to be removed for all kickers in this team
            if (_wasEgoistOnPitch[homeTeam] && !_isKickerEgoist)
            {
                matchKicker.TemporaryMorale -= _owner.ProbabilityConfigs.KickerTraitsConfig.KickerTraitProbabilityHolder.Egoist.ValueB;
            }

            //If a teamplayer was on pitch, the teamplayer boni needs to be removed for all kickers in this team
            if (_wasTeamPlayerOnPitch[homeTeam] && IsKickerNew(matchKicker) && !_isKickerTeamPlayer)
            {
                matchKicker.TemporaryMorale -= _newKickerBonus;
            }

            //If a leader was on pitch, the leader boni needs to be removed for all kickers in this team
            if (_wasLeaderOnPitch[homeTeam] && !_isKickerLeader)
            {
                matchKicker.TemporaryMorale -= _owner.ProbabilityConfigs.KickerTraitsConfig.KickerTraitProbabilityHolder.Leader.ValueA;
            }
        }

        bool IsKickerNew(MatchKickerCache matchKicker)
        {
            // A kicker is new when he has no previous contract, or one with a different club, and
            // the current contract started fewer than 365 days ago. E.g. a transfer 200 days ago
            // counts as new, one 400 days ago does not, and a renewal at the same club never does.
            if (matchKicker.Kicker.GetPreviousContract() == null || matchKicker.Kicker.GetPreviousContract().CurrentClub !=
                matchKicker.Kicker.GetCurrentContract().CurrentClub)
            {
                if (CalDate.GetDayDifference(matchKicker.Kicker.GetCurrentContract().StartDate, GameManager.Instance.Calendar.GetCurrentDate()) < 365)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
