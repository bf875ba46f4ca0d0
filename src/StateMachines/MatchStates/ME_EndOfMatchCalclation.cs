/*
 * Finishes a match once the engine reaches its end. EnterState only captures the user's club and
 * competitions, the two clubs as a pairing, the team caches and the team picked by Winner, then
 * switches the engine to Idle. ExitState does the post-match work with those cached fields in a
 * fixed order: training and market worth, morale and freshness, match type, the result recorded
 * for the day's calendar event, the MVP entry, per-league kicker stats, reputation, and the live
 * feed's next button. It then refreshes the league table and resets the engine's counters and
 * flags for the next match.
 */
using static EventDefinitions;
using System;
using StateMachines.MatchViewStates;
using LeaguesV2;
using System.Linq;
using System.Collections.Generic;

namespace StateMachines.MatchStates
{
    using static MatchData;
    using static StateMachines.MatchViewStates.UpdateLiveFeed;
    public class ME_EndOfMatchCalclation : State<MatchEngineProcessor>
    {
        private static ME_EndOfMatchCalclation _instance;
        /// <summary>
        /// Set in EnterState and read by ExitState, so ExitState relies on EnterState having run
        /// for the same match.
        /// </summary>
        private MatchEngineProcessor _Owner;
        private GameManager _gameManager;
        private Club _userClub;
        private ILeague _currentLeague;
        private AmCup _currentAmCup;
        private NatCup _currentNatCup;
        /// <summary>
        /// Clubs[0] as key and Clubs[1] as value, handed as one pairing to the status, trait and
        /// statistics calls.
        /// </summary>
        private KeyValuePair<Club, Club> _currentPairing;
        private MatchClubCache _matchteamCache;
        private MatchClubCache[] _teamsCache;
        private Kicker _kickerCache;
        private ME_EndOfMatchCalclation()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }

        public static ME_EndOfMatchCalclation Instance
        {
            get
            {
                if (_instance == null)
                {
                    new ME_EndOfMatchCalclation();
                }

                return _instance;
            }
        }

        public override void EnterState(MatchEngineProcessor owner)
        {
            _Owner = owner;
            _gameManager = GameManager.Instance;
            _userClub = _gameManager.GetClubOfCurrentUser();
            _currentLeague = _userClub.CurrentLeague;
            _currentAmCup = _userClub.CurrentAMCup;
            _currentNatCup = _userClub.CurrentNatCup;
            _currentPairing = new KeyValuePair<Club, Club>(_Owner.LiveMatchDataHandler.MatchStats.Clubs[0], _Owner.LiveMatchDataHandler.MatchStats.Clubs[1]);
            // Takes MatchTeams[0] when Winner is Clubs[0]; any other Winner value selects
            // MatchTeams[1]. This team is passed to the match-end GUI entry.
            _matchteamCache = _Owner.LiveMatchDataHandler.MatchStats.Winner == _Owner.LiveMatchDataHandler.MatchStats.Clubs[0] ? _Owner.LiveMatchDataHandler.MatchStats.MatchTeams[0] : _Owner.LiveMatchDataHandler.MatchStats.MatchTeams[1];
            _teamsCache = _Owner.LiveMatchDataHandler.MatchStats.MatchTeams;

            StateControl.Switch(_Owner.stateMachine, Idle.Instance);
        }

        public override void ExitState(MatchEngineProcessor owner)
        {

            //TRAINING POST-MATCH


            _gameManager.TrainingMgr2.TrainMatchKickers(_Owner.LiveMatchDataHandler.Home, _Owner.LiveMatchDataHandler.UserClub, _Owner.LiveMatchDataHandler.MatchStats.MatchAbort);
            _gameManager.TrainingMgr2.TrainMatchKickers(_Owner.LiveMatchDataHandler.Away, _Owner.LiveMatchDataHandler.UserClub, _Owner.LiveMatchDataHandler.MatchStats.MatchAbort);

            foreach (var matchKicker in _Owner.LiveMatchDataHandler.Home.MatchKickers.Values)
            {
                // Recomputed after both training calls, from the kickers as they are after
                // training; each side uses its own club.
                matchKicker.Kicker.MarketWorth = KickerCalculator.CalculateKickerMarketworth(matchKicker.Kicker, _Owner.LiveMatchDataHandler.Home.Club, true);
            }
            foreach (var matchKicker in _Owner.LiveMatchDataHandler.Away.MatchKickers.Values)
            {
                matchKicker.Kicker.MarketWorth = KickerCalculator.CalculateKickerMarketworth(matchKicker.Kicker, _Owner.LiveMatchDataHandler.Away.Club, true);
            }

            // MORALE UPDATES POST-MATCH

            MotivationCalculator.ApplyMatchEndMoraleBonus(_Owner.LiveMatchDataHandler.MatchStats);
            MotivationCalculator.ApplyKickerGradeMoraleBonus(_Owner.LiveMatchDataHandler.MatchStats);

            // The premium morale bonus applies only on league match days 2 to 33; on match day 1
            // or 34 it is skipped.
            if (_currentLeague.GetCurrentMatchDayCount() > 1 && _currentLeague.GetCurrentMatchDayCount() < 34)
            {
                // Holds every kicker of the user's club, copied in list order, not only those who
                // played.
                List<Kicker> _longtimeSubs = new List<Kicker>();

                for (int i = 0; i < _userClub.Kickers.Count; i++)
                {
                    _longtimeSubs.Add(_userClub.Kickers[i]);
                }
                MotivationCalculator.ApplyKickerPremiumMoraleBonus(_longtimeSubs);
            }

            //MORALE & FRESHNESS RECALCS AFTER MATCH
            _Owner.StatusUpdateModule.SetFreshnessAndRatingChangeAfterMatch(_currentPairing);
            _Owner.SkillTraitModule.SetTraitInducedMotivationChangeAfterMatch(_currentPairing);

            //CHECK IF INTERNATIONAL MATCH
            if (_Owner.LiveMatchDataHandler.MatchStats.Clubs[0].Nation != _Owner.LiveMatchDataHandler.MatchStats.Clubs[1].Nation)
                _Owner.LiveMatchDataHandler.MatchStats.Type = MatchData.MatchType.International;
            else
                _Owner.LiveMatchDataHandler.MatchStats.Type = MatchData.MatchType.National;

            // MATCH EVENT UPDATES
            switch (_gameManager.Calendar.GetCurrentDate().Event)
            {
                // League and relegation matches are handled alike: the result goes to the current
                // league under today's date, enemy quests are checked against this match, and new
                // ones are generated for the following day.
                case Season.MatchLeague:
                    _currentLeague.AddResult(_Owner.LiveMatchDataHandler.MatchStats, _gameManager.Calendar.GetCurrentDate());
                    GameManager.Instance.QuestMgr.QuestCompl.OnDemandCompl.CheckNextEnemyQuests(GameManager.Instance.GetCurrentUser().userID, _Owner.LiveMatchDataHandler.MatchStats);
                    GameManager.Instance.QuestMgr.GenerateNextEnemyQuests(new CalDate(_gameManager.Calendar.GetCurrentDate().AddDays(1), Season.None));
                    break;
                case Season.MatchFriendly:
                    _gameManager.CompetitionMgr.FriendlyMatchManager.Statistics.AddStatistics(_currentPairing, _Owner.LiveMatchDataHandler.MatchStats);
                    break;
                // Cup matches record statistics under the cup's last match day, update standings,
                // advance the winner by one round and store it under the user's match index before
                // marking the ranking as computed; the national cup follows the same steps.
                case Season.MatchAmCup:
                    _currentAmCup.LatestStatistics.AddStatistics(_currentAmCup.GetLastMatchDayCount(),_currentPairing, _Owner.LiveMatchDataHandler.MatchStats);
                    _currentAmCup.LatestStatistics.UpdateStandings(_Owner.LiveMatchDataHandler.MatchStats);
                    _currentAmCup.ClubReachedRound[_Owner.LiveMatchDataHandler.MatchStats.Winner] += 1;
                    _currentAmCup.TemporaryWinnersPerMatch.Add(_currentAmCup.userMatchIndex, _Owner.LiveMatchDataHandler.MatchStats.Winner);
                    _currentAmCup.MarkRankingAsComputed();
                    break;
                case Season.MatchNatCup:
                    _currentNatCup.LatestStatistics.AddStatistics(_currentNatCup.GetLastMatchDayCount(), _currentPairing, _Owner.LiveMatchDataHandler.MatchStats);
                    _currentNatCup.LatestStatistics.UpdateStandings(_Owner.LiveMatchDataHandler.MatchStats);
                    _currentNatCup.ClubReachedRound[_Owner.LiveMatchDataHandler.MatchStats.Winner] += 1;
                    _currentNatCup.TemporaryWinnersPerMatch.Add(_currentNatCup.userMatchIndex, _Owner.LiveMatchDataHandler.MatchStats.Winner);
                    _currentNatCup.MarkRankingAsComputed();
                    break;
                case Season.MatchRelegation:
                    _currentLeague.AddResult(_Owner.LiveMatchDataHandler.MatchStats, _gameManager.Calendar.GetCurrentDate());
                    GameManager.Instance.QuestMgr.QuestCompl.OnDemandCompl.CheckNextEnemyQuests(GameManager.Instance.GetCurrentUser().userID, _Owner.LiveMatchDataHandler.MatchStats);
                    GameManager.Instance.QuestMgr.GenerateNextEnemyQuests(new CalDate(_gameManager.Calendar.GetCurrentDate().AddDays(1), Season.None));
                    break;
                default:
                    // Any other calendar event is not a match day and raises an exception.
                    throw new Exception("Event " + GameManager.Instance.Calendar.GetCurrentDate().Event.ToString() + "not implemented as Match");
            }

            //ASK IF MVP
            if (!_Owner.LiveMatchDataHandler.MatchStats.MatchAbort.Key)
            {
                // The match-end entry with the MVP is added only when the match was not aborted.
                _Owner.SetGUIData(_matchteamCache, ActionType.MatchEnd, _Owner.CurrentMinute, GetMVP().MatchKicker, null, null);
            }

            //UPDATE STATS
            for (int matchTeamIndex = 0, matchKeysCount = _teamsCache.Length; matchTeamIndex < matchKeysCount; matchTeamIndex++)
            {
                // Each kicker in both team caches has its match stats added under this match's
                // league ID.
                foreach (var kv in _teamsCache[matchTeamIndex].MatchKickers)
                {
                    kv.Value.Kicker.Statistics.UpdateKickerStatsPerLeague((int)_Owner.LiveMatchDataHandler.MatchStats.LeagueID, kv.Value.Stats);
                }
            }

            //TRAINING POST-MATCH FOR ALL
            _gameManager.TrainingMgr2.SidePositionTraining.TrainKickersAfterMatch(_teamsCache);

            //REPUTATION BONUSES (CALCULATED AT END OF MATCH DAY, IF CURRENT EVENT IS NOT FRIENDLY MATCH)
            if (GameManager.Instance.Calendar.GetCurrentDate().Event != Season.MatchFriendly)
                GameManager.Instance.ReputationMgr.CalculateMatchEndReputationBonus(_currentLeague.GetCurrentMatchDayResults());

            // These three listeners run only when the user presses next, after this method has
            // returned. They save the player prefs, reset the live values of both clubs' kickers
            // including bench and goalkeeper, and stop the ambience sound.
            SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.BtnNext.onClick.AddListener(() =>
            {
                SettingsService.AppSettings.SavePlayerPrefs();
            });
            SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.BtnNext.onClick.AddListener(() =>
            {
                ResetMatchKickerCacheValues(new MatchClubCache[] { _currentPairing.Key.MatchTeam, _currentPairing.Value.MatchTeam });
            });

            SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.BtnNext.onClick.AddListener(() =>
            {
                SettingsService.SoundMgr.StopLiveMatchAmbience();
            });

            if (SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef != null)
            {
                // The next button opens, while pause, substitutions and kicker dragging are
                // disabled for the finished match.
                SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.BtnNext.OpenButton(false, PallinoAnimation.PallinoAnimations.ThumbsUp);
                SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.BtnPause.interactable = false;
                SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.BtnSubstitution.interactable = false;
                SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.SetDragabilityOfAllKicker(false);
                SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.IsMatchFinished = true;
            }

            // The flag is true only while this switch runs and is cleared right after it, so only
            // this league table update counts as the end-of-match one.
            UpdateLeagueTable.Instance.IsEndOfMatch = true;
            StateControl.Switch(SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.stateMachine, UpdateLeagueTable.Instance);
            UpdateLeagueTable.Instance.IsEndOfMatch = false;
            LiveMatchArrowVisualization.StopLiveArrowVisualization();
            GameManager.Instance.TransferSys.ContractHandler.CheckClubKickersForAutomaticContractRenewalAfterMatch(_Owner.LiveMatchDataHandler.UserClub);

            // GUI listeners are unregistered, the match day GUI is released, the action queue and
            // penalties are cleared, slot and minute go back to 0, calculation stops and the three
            // cache flags are cleared, so the next match starts from zero.
            _Owner.MatchLiveFeedGUIProcessor.GUIRef.UnregisterAfterMatch();
            SMUtils.Select<MatchDayGUIProcessor>().Owner.Release();
            _Owner.ClearActionQueue();
            _Owner.ResetPenalties();
            _Owner.CurrentActionSlot = 0;
            _Owner.CurrentMinute = 0;
            _Owner.StopCalculation();
            _Owner.IsEngineRunning = false;
            _Owner.CacheContainer.IsInExtraTime = false;
            _Owner.CacheContainer.IsInOvertime = false;
            _Owner.CacheContainer.IsPausedByUser = false;
        }

        /// <summary>
        /// Runs only from the next-button listener, so the live values stay in place until the user
        /// presses next.
        /// </summary>
        private void ResetMatchKickerCacheValues(MatchClubCache[] matchClubs)
        {
            foreach (var matchClub in matchClubs)
            {
                foreach (var matchKicker in matchClub.GetKickersWithBenchAndGoalkeeper())
                {
                    matchKicker.ResetLiveMatchValues();
                }
            }
        }

        /// <summary>
        /// Scans both teams for the lowest positive currentRating; ratings of 0 or below are
        /// ignored. On a tie, a kicker with more goals replaces the pick; failing that, one with
        /// more assists does, even with fewer goals. Returns null when no kicker has a positive
        /// rating. Example: two kickers rated 1.5, the first with 1 goal and the second with 0,
        /// keep the first unless the second has more assists.
        /// </summary>
        private Kicker GetMVP()
        {
            MatchKickerCache mvpCache = null;
            // Starting at float.MaxValue makes the first positive rating become the pick.
            var mvpValue = float.MaxValue;
            foreach (var matchTeamCache in _Owner.LiveMatchDataHandler.MatchStats.MatchTeams)
            {
                foreach (var kickerCache in matchTeamCache.MatchKickers.Values)
                {
                    if (kickerCache.currentRating > 0.00f)
                    {
                        if (kickerCache.currentRating < mvpValue)
                        {
                            mvpCache = kickerCache;
                            mvpValue = kickerCache.currentRating;
                            continue;
                        }
                        else if (kickerCache.currentRating == mvpValue && mvpCache != null)
                        {
                            if (kickerCache.Goals > mvpCache.Goals)
                            {
                                mvpCache = kickerCache;
                                continue;
                            }
                            else if (kickerCache.Assists > mvpCache.Assists)
                            {
                                mvpCache = kickerCache;
                            }
                        }
                    }
                }
            }
            return mvpCache != null ? mvpCache.Kicker : null;
        }
    }
}
