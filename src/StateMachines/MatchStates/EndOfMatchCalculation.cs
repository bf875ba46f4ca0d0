/*
 * Runs the bookkeeping that follows a finished match, as a singleton state of the match engine.
 * EnterState only stops the live arrows and switches to Idle. The work sits in ExitState, which
 * runs as the machine leaves. It trains and revalues both sides' kickers and applies morale
 * bonuses. It marks the match national or international and files the result into the competition
 * named by today's calendar event. It then posts the final feed entry, updates per-league kicker
 * stats and side-position training, and resets the minute. Last come reputation, closing the live
 * feed GUI, contract renewals, releasing the match day GUI and stopping the engine.
 */
using Enums.Tactics;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace StateMachines.MatchStates
{
    public class EndOfMatchCalculation : State<MatchEngineProcessor>
    {
        #region Singleton
        private static EndOfMatchCalculation _instance;

        /// <summary>
        /// Processor handed to the latest ExitState; it is set at the start of that method so every
        /// later step reads the same owner.
        /// </summary>
        private MatchEngineProcessor _Owner;

        /// <summary>
        /// Instance builds the single object on first use; the private constructor registers only
        /// the first one, so _Owner below is shared by every match that reaches this state.
        /// </summary>
        private EndOfMatchCalculation()
        {
            if (_instance != null)
                return;
            _instance = this;
        }

        public static EndOfMatchCalculation Instance
        {
            get
            {
                if (_instance == null)
                    new EndOfMatchCalculation();
                return _instance;
            }
        }
        #endregion

        public override void EnterState(MatchEngineProcessor _owner)
        {
            // Changing to Idle here leaves this state at once, which is what runs the bookkeeping
            // in ExitState.
            LiveMatchArrowVisualization.StopLiveArrowVisualization();
            _owner.stateMachine.ChangeState(Idle.Instance);
        }

        public override void ExitState(MatchEngineProcessor _owner)
        {
            var gameManager = GameManager.Instance;
            Debug.Log("<color=magenta> End of Engine </color>");

            _Owner = _owner;

            // Apply training for kickers who participated in the match, before removing mojo
            gameManager.TrainingMgr2.TrainMatchKickers(_Owner.LiveMatchDataHandler.Home, _Owner.LiveMatchDataHandler.UserClub, _Owner.LiveMatchDataHandler.MatchStats.MatchAbort);
            gameManager.TrainingMgr2.TrainMatchKickers(_Owner.LiveMatchDataHandler.Away, _Owner.LiveMatchDataHandler.UserClub, _Owner.LiveMatchDataHandler.MatchStats.MatchAbort);

            // Recalculate KickerMarketworth to remove Mojo-amount
            for (int i = 0, iLength = _Owner.LiveMatchDataHandler.Home.MatchKickers.Count; i < iLength; i++)
            {
                // Each kicker's worth is recomputed against its own club with the final flag true;
                // this loop and the next cover Home and Away, so every match kicker is revalued.
                _Owner.LiveMatchDataHandler.Home.MatchKickers.Values.ElementAt(i).Kicker.MarketWorth = KickerCalculator.CalculateKickerMarketworth(_Owner.LiveMatchDataHandler.Home.MatchKickers.Values.ElementAt(i).Kicker, _Owner.LiveMatchDataHandler.Home.Club, true);
            }
            for (int i = 0, iLength = _Owner.LiveMatchDataHandler.Away.MatchKickers.Count; i < iLength; i++)
            {
                _Owner.LiveMatchDataHandler.Away.MatchKickers.Values.ElementAt(i).Kicker.MarketWorth = KickerCalculator.CalculateKickerMarketworth(_Owner.LiveMatchDataHandler.Away.MatchKickers.Values.ElementAt(i).Kicker, _Owner.LiveMatchDataHandler.Away.Club, true);
            }


            // MOTIVATION RELATED
            MotivationCalculator.ApplyMatchEndMoraleBonus(_Owner.LiveMatchDataHandler.MatchStats);
            MotivationCalculator.ApplyKickerGradeMoraleBonus(_Owner.LiveMatchDataHandler.MatchStats);

            Club userClub = gameManager.GetClubOfCurrentUser();
            LeaguesV2.ILeague league = userClub.CurrentLeague;
            AmCup amCup = userClub.CurrentAMCup;
            NatCup natCup = userClub.CurrentNatCup;

            // The premium bonus applies only on match days 2 through 33, e.g. a count of 1 fails
            // the > 1 test and a count of 34 fails the < 34 test.
            if (league.GetCurrentMatchDayCount() > 1 && league.GetCurrentMatchDayCount() < 34)   //no premium morale bonus at last match day because new season starts
            {
                // The user club's kickers are copied into a new list, so the bonus call gets its
                // own list rather than the club's collection.
                List<Kicker> kickers = new List<Kicker>();

                for (int i = 0; i < userClub.Kickers.Count; i++)
                {
                    kickers.Add(userClub.Kickers[i]);
                }
                MotivationCalculator.ApplyKickerPremiumMoraleBonus(kickers);
            }

            // Clubs of different nations make the match International, otherwise National; the
            // type is set before the statistics below record MatchStats.
            if (_Owner.LiveMatchDataHandler.MatchStats.Clubs[0].Nation != _Owner.LiveMatchDataHandler.MatchStats.Clubs[1].Nation)
            {
                _Owner.LiveMatchDataHandler.MatchStats.Type = MatchData.MatchType.International;
            }
            else
            {
                _Owner.LiveMatchDataHandler.MatchStats.Type = MatchData.MatchType.National;
            }

            Debug.Log("<color=green> CURRENT MATCH DAY of League IS NOW: " + league.GetCurrentMatchDayCount() + "</color>");
            Debug.Log("LAST MATCH DAY of League IS NOW: " + league.GetLastMatchDayCount());

            // Pair of clubs in MatchStats order (index 0, then 1), passed to every AddStatistics
            // call below.
            KeyValuePair<Club, Club> matchUp = new KeyValuePair<Club, Club>(_Owner.LiveMatchDataHandler.MatchStats.Clubs[0], _Owner.LiveMatchDataHandler.MatchStats.Clubs[1]);

            EventDefinitions.Season todaysEvent = gameManager.Calendar.GetCurrentDate().Event;

            // Today's calendar event chooses which competition records the result; any event other
            // than the five match kinds throws, so this state must only be left on a match day.
            switch (todaysEvent)
            {
                case EventDefinitions.Season.MatchLeague:
                    league.LatestStatistics.AddStatistics(league.GetLastMatchDayCount(), matchUp, _Owner.LiveMatchDataHandler.MatchStats);
                    league.LatestStatistics.UpdateStandings(_Owner.LiveMatchDataHandler.MatchStats);

                    league.MarkRankingAsComputed();

                    // Relegation pairings are refreshed only when the league reports that its next
                    // match is a relegation match, after the ranking has been marked computed.
                    if (league.IsNextMatchRelegation())
                    {
                        league.Ruleset.Finalizer.UpdateRelegationMatches();
                    }

                    GameManager.Instance.QuestMgr.QuestCompl.OnDemandCompl.CheckNextEnemyQuests(GameManager.Instance.GetCurrentUser().userID, _Owner.LiveMatchDataHandler.MatchStats);
                    // Next enemy quests are generated for the day after today, with no event
                    // attached to that date.
                    GameManager.Instance.QuestMgr.GenerateNextEnemyQuests(new CalDate(GameManager.Instance.Calendar.GetCurrentDate().AddDays(1), EventDefinitions.Season.None));

                    break;
                case EventDefinitions.Season.MatchFriendly:
                    gameManager.CompetitionMgr.FriendlyMatchManager.Statistics.AddStatistics(matchUp, _Owner.LiveMatchDataHandler.MatchStats);
                    break;
                case EventDefinitions.Season.MatchAmCup:
                    amCup.LatestStatistics.AddStatistics(amCup.GetLastMatchDayCount(), matchUp, _Owner.LiveMatchDataHandler.MatchStats);
                    amCup.LatestStatistics.UpdateStandings(_Owner.LiveMatchDataHandler.MatchStats);

                    // The winner's reached-round counter rises by one, and the winner is stored
                    // under the user's match index for this cup.
                    amCup.ClubReachedRound[_Owner.LiveMatchDataHandler.MatchStats.Winner]++;

                    amCup.TemporaryWinnersPerMatch.Add(amCup.userMatchIndex, _Owner.LiveMatchDataHandler.MatchStats.Winner);
                    amCup.MarkRankingAsComputed();
                    break;
                case EventDefinitions.Season.MatchNatCup:
                    natCup.LatestStatistics.AddStatistics(natCup.GetLastMatchDayCount(), matchUp, _Owner.LiveMatchDataHandler.MatchStats);
                    natCup.LatestStatistics.UpdateStandings(_Owner.LiveMatchDataHandler.MatchStats);

                    natCup.ClubReachedRound[_Owner.LiveMatchDataHandler.MatchStats.Winner]++;

                    natCup.TemporaryWinnersPerMatch.Add(natCup.userMatchIndex, _Owner.LiveMatchDataHandler.MatchStats.Winner);
                    natCup.MarkRankingAsComputed();
                    break;
                case EventDefinitions.Season.MatchRelegation:
                    // A relegation match is recorded under the last match day but, unlike the
                    // league case, standings are not updated, and the relegation matches are
                    // always refreshed.
                    league.LatestStatistics.AddStatistics(league.GetLastMatchDayCount(), matchUp, _Owner.LiveMatchDataHandler.MatchStats);

                    league.MarkRankingAsComputed();
                    league.Ruleset.Finalizer.UpdateRelegationMatches();

                    break;
                default: throw new Exception("Event " + GameManager.Instance.Calendar.GetCurrentDate().Event.ToString() + "not implemented as Match");
            }

            // A Winner equal to Clubs[0] selects MatchTeams[0]; any other Winner value selects
            // MatchTeams[1]. The match-end feed entry is posted only when MatchAbort.Key is false.
            var teamResult = _Owner.LiveMatchDataHandler.MatchStats.Winner == _Owner.LiveMatchDataHandler.MatchStats.Clubs[0] ? _Owner.LiveMatchDataHandler.MatchStats.MatchTeams[0] : _Owner.LiveMatchDataHandler.MatchStats.MatchTeams[1];
            if (!_Owner.LiveMatchDataHandler.MatchStats.MatchAbort.Key)
            {
                _owner.SetGUIData(teamResult, StateMachines.MatchViewStates.UpdateLiveFeed.ActionType.MatchEnd, _Owner.CurrentMinute);
            }

            MatchClubCache[] clubs = _Owner.LiveMatchDataHandler.MatchStats.MatchTeams;
            // Every kicker on both MatchTeams gets this match's stats added under the match's
            // LeagueID, before side-position training reads the same clubs.
            for (int i = 0, iLength = clubs.Length; i < iLength; i++)
            {
                for (int j = 0, jLength = clubs[i].MatchKickers.Count; j < jLength; j++)
                {
                    clubs[i].MatchKickers.Values.ElementAt(j).Kicker.Statistics.UpdateKickerStatsPerLeague((int)_Owner.LiveMatchDataHandler.MatchStats.LeagueID, clubs[i].MatchKickers.Values.ElementAt(j).Stats);
                }
            }

            gameManager.TrainingMgr2.SidePositionTraining.TrainKickersAfterMatch(clubs);

            // The minute goes back to 0 only after the feed entry above has used it.
            _Owner.CurrentMinute = 0;

            // Friendlies skip reputation; every other match passes the league's current match day
            // results, including on cup days.
            if (GameManager.Instance.Calendar.GetCurrentDate().Event != EventDefinitions.Season.MatchFriendly)
            {
                GameManager.Instance.ReputationMgr.CalculateMatchEndReputationBonus(league.GetCurrentMatchDayResults());
            }

            // Only when the live feed GUI exists are pause and kicker dragging disabled and the
            // Next button's click triggered from code.
            if (SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef != null)
            {
                SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.BtnPause.interactable = false;
                SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.SetDragabilityOfAllKicker(false);
                SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.BtnNext.onClick.Invoke();
            }

            Debug.LogWarning("Match ExitState EndOfMatchCalculation. 2");
            GameManager.Instance.TransferSys.ContractHandler.CheckClubKickersForAutomaticContractRenewalAfterMatch(_Owner.LiveMatchDataHandler.UserClub);

            // get back to operating mode by releasing the referee
            SMUtils.Select<MatchDayGUIProcessor>().Owner.Release();

            // Stopping the calculation is the final step, after all results are stored and the
            // match day GUI is released.
            _Owner.StopCalculation();
        }
    }
}
