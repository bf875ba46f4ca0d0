/*
 * Starts a match from the main menu and prepares the match-day screen. EnterState spawns the
 * match-day prefab under the MatchDayCanvas, marks a match as in progress, and starts
 * InitializeGUI as a coroutine on the owner. InitializeGUI waits one frame and disables the
 * next-turn button. It then picks the day's pairings by calendar event, finds the user's match and
 * fills MatchDayData. Next it runs CalcMatches and InitVisitorsAndTicketSales in that order, then
 * switches the match-day state machine to its announcement view. The order matters: the ticket and
 * visitor step reads matchMgr.UserMatchData, which CalcMatches sets on league and relegation days.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

namespace StateMachines.GameMenuStates
{
    public class ShowMatchView : State<GameGUIProcessor>
    {
        #region SINGLETON PATTERN

        private static ShowMatchView _instance;
        private GameGUIProcessor _Owner;
        private GameObject localGORef;
        /// <summary>
        /// Taken from GameManager in InitializeData. InitVisitorsAndTicketSales uses it afterwards,
        /// so InitializeData must run first.
        /// </summary>
        private MatchManager matchMgr;

        private ShowMatchView()
        {
            if (_instance != null)
            {
                return;
            }

            _instance = this;
        }

        public static ShowMatchView Instance
        {
            get
            {
                if (_instance == null)
                {
                    new ShowMatchView();
                }

                return _instance;
            }
        }

        #endregion

        /// <summary>
        /// The setter stores the value in the base State's ID; the getter stays fixed.
        /// </summary>
        public override StateIDs ID { get => StateIDs.Match; set => base.ID = value; }

        public override void EnterState(GameGUIProcessor _owner)
        {
            _Owner = _owner;

            // Set up the necessary mechanics to release a Match, needed for the window to control.
            localGORef = GUIUtilities.SpawnGUI(SMUtils.Select<MatchDayGUIProcessor>().Owner.MatchDayPrefab, true, GUIManager.Instance.RefLib.MatchDayCanvas.transform);
            // Set before the coroutine starts, so the flag is already true during the frame
            // InitializeGUI waits.
            SMUtils.Select<MatchDayGUIProcessor>().Owner.IsMatchInProgress = true;

            // Runs the setup as a coroutine on the owner so it can wait a frame. The returned
            // Coroutine<int> is passed with a label to CoreUtils.CoroutineExceptionHandling.
            Coroutine<int> coroutine = _Owner.StartCoroutine<int>(InitializeGUI());
            CoreUtils.CoroutineExceptionHandling<int>("ShowMatchView Init", coroutine, _Owner);
        }

        public override void ExitState(GameGUIProcessor _owner)
        {
            // Destroys the spawned match-day object with Unity's Object.Destroy directly.
            Object.Destroy(localGORef);
        }

        private void deactivateMainMenuNextButton()
        {
            // Reaches the main menu through SMUtils rather than _Owner, and makes the next-turn
            // button non-interactable while the match view is up.
            SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.BtnNextTurn.interactable = false;
        }

        private void InitializeData()
        {
            matchMgr = GameManager.Instance.MatchMgr;
            // The spawned view's MatchDayGUI gets the same manager used below, so GUI and data
            // share one MatchManager.
            localGORef.GetComponent<MatchDayGUI>().MatchMgr = matchMgr;

            // Uses the selected line-up of the current user's coach's play style; the enemy
            // line-up is passed as null.
            matchMgr.MatchDayData.
                SetLineUp(GameManager.Instance.GetCoachOfCurrentUser().PlayStyle.SelectedLineUp);
            matchMgr.MatchDayData.SetEnemyLineUp(null);
            matchMgr.MatchDayData.SetCurrentLeagueStats(GameManager.Instance.GetClubOfCurrentUser().CurrentLeague);
            matchMgr.MatchDayData.SetPlaystyles();
            matchMgr.MatchDayData.SetInstructions();
            matchMgr.MatchDayData.SetAutomaticCommitmentReduction(
                                   GameManager.Instance.GetCurrentUser().userSettings.AutomaticCommitmentReduction);

            // Called last, after line-ups, league stats, play styles, instructions and the
            // commitment setting are in place.
            matchMgr.MatchDayData.InitSubstitutionCounter();
        }

        private IEnumerator InitializeGUI()
        {
            /* Enable a one frame buffer for the generated Stuff to "catch up" for its (re)connections */            
            yield return null;

            // Fetched after the one-frame wait so the component is taken from the spawned object
            // once it exists in the scene.
            MatchDayGUI matchDayGUI = localGORef.GetComponent<MatchDayGUI>();

            deactivateMainMenuNextButton();

            // The current date's event picks the pairings source: the friendly configuration, the
            // AM cup, the national cup, or otherwise the league's relegation matches for today.
            if (GameManager.Instance.Calendar.GetCurrentDate().Event == EventDefinitions.Season.MatchFriendly)
            {
                CalDate currentMatchDayDate = GameManager.Instance.Calendar.GetCurrentDate();
                // The friendly configuration is looked up with the current CalDate as key.
                FriendlyMatchManager.FriendlyMatchConfig matchConfig =
                        GameManager.Instance.CompetitionMgr.FriendlyMatchManager.Configurations[currentMatchDayDate];
                matchDayGUI.CurrentPairings = new List<LeaguesV2.IMatch>();
                // The friendly is wrapped in a new LeaguesV2.Match so the GUI gets a one-entry
                // pairing list, like the cup and league paths.
                LeaguesV2.Match friendlyMatch =
                        new LeaguesV2.Match(matchConfig.HomeTeam, matchConfig.AwayTeam, 0, null);
                matchDayGUI.CurrentPairings.Add(friendlyMatch);
            }
            else if (GameManager.Instance.Calendar.GetCurrentDate().Event == EventDefinitions.Season.MatchAmCup)
            {
                if (GameManager.Instance.GetClubOfCurrentUser().CurrentAMCup != GameManager.Instance.CompetitionMgr.theAMCup)
                {
                    // Thrown when the user's club's AM cup is not the competition manager's AM
                    // cup; the match GUI is never set up in that case.
                    throw new System.Exception("Started AMCup with GUI, but UserClub is not in the AMCup!");
                }
                matchDayGUI.CurrentPairings = GameManager.Instance.GetClubOfCurrentUser().CurrentAMCup.GetCurrentPairings();
            }
            else if (GameManager.Instance.Calendar.GetCurrentDate().Event == EventDefinitions.Season.MatchNatCup)
            {
                if (GameManager.Instance.GetClubOfCurrentUser().CurrentNatCup != GameManager.Instance.CompetitionMgr.TheNatCup)
                {
                    // Same membership rule as the AM cup branch, applied to the national cup.
                    throw new System.Exception("Started NatCup with GUI, but UserClub is not in the NatCup!");
                }
                matchDayGUI.CurrentPairings = GameManager.Instance.GetClubOfCurrentUser().CurrentNatCup.GetCurrentPairings();
            }
            else
            {
                matchDayGUI.CurrentPairings = GameManager.Instance.GetClubOfCurrentUser()
                                                                  .CurrentLeague
                                                                  .GetRelegationMatchesOnMatchDay(GameManager.Instance.Calendar.Today);
            }
            string message = "";
            // Stops at the first pairing with the user's club at home or away. Each pairing before
            // it adds one "No User Match" line. Example: if the user's match is third, message
            // gets two lines. If no pairing matches, UserMatch is not assigned and one line per
            // pairing is logged. An empty list logs nothing.
            foreach (LeaguesV2.IMatch currMatch in matchDayGUI.CurrentPairings)
            {
                if (currMatch.HomeClub == GameManager.Instance.GetClubOfCurrentUser() ||
                    currMatch.AwayClub == GameManager.Instance.GetClubOfCurrentUser())
                {
                    matchDayGUI.UserMatch = currMatch;
                    break;
                }
                message = message + "No User Match" + System.Environment.NewLine;
            }
            if (message != "")
            {
                Debug.Log(message);
            }
            
            // Runs after the pairings are chosen and before CalcMatches.
            InitializeData();

            // Yielding the CalcMatches enumerator makes Unity run it as a nested coroutine, so the
            // ticket step waits until it finishes.
            yield return CalcMatches();
            InitVisitorsAndTicketSales();

            // Last step: hands control to the match-day state machine's announcement view.
            StateControl.Switch<MatchDayGUIProcessor>(SMUtils.Select<MatchDayGUIProcessor>(),
                                                      StateMachines.GameMenuStates.MatchDayStates.MatchDayAnnouncementView.Instance);
        }

        /// <summary>
        /// Routine to determine ticket count after all stats have been awarded to the clubs beforehand.
        /// </summary>
        private void InitVisitorsAndTicketSales()
        {
            // Without UserMatchData, only an error is logged; ticket value, weather and
            // ViewerCount are left untouched.
            if (matchMgr.UserMatchData != null)
            {
                var ticketManager = GameManager.Instance.TicketMgr;
                // Seat totals are refreshed before today's ticket income is computed from the user
                // match and the day's event.
                ticketManager.UpdateTotalNumberOfSeats();
                matchMgr.MatchDayData.SetTicketValue(ticketManager
                                                    .CalcTodaysTicketIncome(
                                                    matchMgr.UserMatchData,
                                                    GameManager.Instance.Calendar.GetCurrentDate().Event));

                /* In order to generate Visitors, we need to establish the weather so a match has */
                matchMgr.MatchDayData.Weather = GameDesignData.WeatherProbabilities
                                     .GetWeatherForMonth(GameManager.Instance.Calendar.GetCurrentMonth());

                // Clubs[0] is compared with the user's club. If the user is not the first club,
                // viewers come from the visitor calculator's maximum scaled by a random factor. If
                // the user is the first club, viewers are the sum of the sold tickets.
                if (matchMgr.UserMatchData.Clubs[0] != GameManager.Instance.GetClubOfCurrentUser())
                {
                    float viewers = ticketManager.VisitorCalculator.GetMaxVisitorAmountForMatch(
                                                                        matchMgr.UserMatchData.Clubs[0],
                                                                        matchMgr.UserMatchData.Clubs[1]);
                    var maxVisitors = ticketManager.VisitorCalculator.GetMaxVisitorAmountForMatch(
                                                                        matchMgr.UserMatchData.Clubs[0],
                                                                        matchMgr.UserMatchData.Clubs[1]);
                    // Random.Range picks a float between the prestige multiplier of Clubs[0] and
                    // 1. For example, a maximum of 20000 and a draw of 0.75 gives 15000 viewers
                    // after the int cast truncates toward zero.
                    viewers *= UnityEngine.Random.Range(ClubCalculator.GetPrestigeTicketMultiplicator(matchMgr.UserMatchData.Clubs[0]), 1f);
                    matchMgr.MatchDayData.ViewerCount = (int)viewers;
            }
                else
                {
                    int visitors = 0;
                    // Tickets are calculated with the league match event whatever today's event
                    // is. The entries are summed, so an empty list gives zero viewers.
                    List<int> soldTickets = ticketManager.SoldTicketCalculator.CalcSoldTickets
                                                            (matchMgr.UserMatchData.Clubs[0],
                                                             matchMgr.UserMatchData.Clubs[1],
                                                             EventDefinitions.Season.MatchLeague,
                                                             false);
                    for (int i = 0; i < soldTickets.Count; i++)
                    {
                        visitors += soldTickets[i];
                    }
                    matchMgr.MatchDayData.ViewerCount = visitors;
                }
            }
            else
            {
                Debug.LogError($"{GetType()}.InitVisitorsAndTicketSales() - matchMgr.UserMatchData is null!");
            }
        }

        /// <summary>
        /// This method iterates over all matches and starts their calculation through the manager object.
        /// </summary>
        /// <returns></returns>
        private IEnumerator CalcMatches()
        {
            // Read once. Any event other than the four handled below does nothing except the
            // single yield.
            EventDefinitions.Season currEvent = GameManager.Instance.Calendar.GetCurrentDate().Event;
            // League and relegation days only set the user's match data; the cups and friendlies
            // compute their matches directly.
            if (currEvent == EventDefinitions.Season.MatchLeague || currEvent == EventDefinitions.Season.MatchRelegation)
            {
                Club userClub = GameManager.Instance.GetClubOfCurrentUser();
                LeaguesV2.ILeague userClubLeague = userClub.CurrentLeague;
                // Looks up the user club's fixture for today's date in its current league. Its
                // clubs, match-day index and league go to SetUserMatchData, with true passed as it
                // stands.
                LeaguesV2.IMatch fixture = userClubLeague.GetMatchOnDay(userClub, GameManager.Instance.Calendar.GetCurrentDate());
                matchMgr.SetUserMatchData(new KeyValuePair<Club, Club>(fixture.HomeClub, fixture.AwayClub),
                    fixture.MatchDayIndex, true, userClubLeague.Type, userClubLeague);
            }
            else if (currEvent == EventDefinitions.Season.MatchAmCup)
            {
                ComputeAmMatch();
            }
            else if (currEvent == EventDefinitions.Season.MatchFriendly)
            {
                ComputeFriendly();
            }
            else if (currEvent == EventDefinitions.Season.MatchNatCup)
            {
                ComputeNatMatch();
            }
            // The single yield makes this method an iterator. All work above runs on its first
            // step, before the yield.
            yield return null;
        }

        private void ComputeFriendly()
        {
            // Delegates the friendly's computation to the friendly match manager.
            GameManager.Instance.CompetitionMgr.FriendlyMatchManager.ComputeFriendlyMatch();
        }

        private void ComputeAmMatch()
        {
            // Repeats the membership check from InitializeGUI before the day's AM cup matches are
            // computed with a null argument.
            if (GameManager.Instance.CompetitionMgr.theAMCup != GameManager.Instance.GetClubOfCurrentUser().CurrentAMCup)
            {
                throw new System.Exception("LineUpView Triggered for Non-User-AmCup!");
            }
            GameManager.Instance.GetClubOfCurrentUser().CurrentAMCup.ComputeMatchesForDay(null);
        }


        private void ComputeNatMatch()
        {
            // Same check for the national cup; it throws before any match of the day is computed.
            if (GameManager.Instance.CompetitionMgr.TheNatCup != GameManager.Instance.GetClubOfCurrentUser().CurrentNatCup)
            {
                throw new System.Exception("LineupView Triggered for Non-User-NatCup!");

            }
            GameManager.Instance.GetClubOfCurrentUser().CurrentNatCup.ComputeMatchesForDay(null);

        }
    }
}
