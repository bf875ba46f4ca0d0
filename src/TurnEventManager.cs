/*
 * Runs the daily turn cycle for the user's club. OnTurnEndEvents closes a day, runs each
 * subsystem's end-of-turn hook and advances the calendar. OnTurnStartEvents runs as a coroutine:
 * it drains backlogged pop-ups, simulates the day's league and cup matches, then runs
 * start-of-turn hooks and random kicker events. CheckCurrentEvents reads the day's calendar event,
 * queues pop-ups or inbox entries and sets hasTPToStop so the caller knows whether automatic time
 * progression must pause. These methods share the cached user club and GameManager from Start or
 * InitializeUserClub, and the public flags OverrideStop and ShouldComputeUserLeague.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Enums.Users.Settings;
using GameEvents;
using GameEvents.GameEventEnums;
using static GameDesignData;
using LeaguesV2;
using LeaguesV2.CoppaItalia;
using StateMachines;
using UnityEngine;
using Linq = System.Linq.Enumerable;
public class TurnEventManager : MonoBehaviour
{
    /// <summary>
    /// Result flag. CheckCurrentEvents and CheckNextDayPossibility reset it to false at their
    /// start, and SpawnDummyGroupDraw also sets it. True means progression should halt after the
    /// current day's checks.
    /// </summary>
    public bool hasTPToStop { get; private set; }

    public bool HaltButtonWasHit;
    /// <summary>
    /// One-shot flag. When it is set, the next CheckCurrentEvents forces a stop, clears the flag
    /// and returns before the pop-up, Sunday and preview checks.
    /// </summary>
    public bool OverrideStop;
    /// <summary>
    /// Gates the relegation-match update in OnTurnStartEvents. It is cleared after the update runs,
    /// so the update happens only once until the flag is set again.
    /// </summary>
    public bool ShouldComputeUserLeague;
    public bool TurnInProcess;

    /// <summary>
    /// Cached user club, filled by Start when null or by InitializeUserClub. Some helpers query
    /// GameManager.Instance.GetClubOfCurrentUser directly instead.
    /// </summary>
    private Club CurrentUserClub;
    private StateMachine<GameGUIProcessor> gameGuiStateMachine;
    private GameManager gameManager;
    /// <summary>
    /// Written by CheckNextDayPossibility with the calendar's next date.
    /// </summary>
    private CalDate nextDay;

    /// <summary>
    /// Unlike Start, this overwrites an existing cached club. It needs gameManager to be assigned
    /// already, which Start does.
    /// </summary>
    public void InitializeUserClub()
    {
        CurrentUserClub = gameManager.GetClubOfCurrentUser();
    }
    /// <summary>
    /// Simulates the AM cup match day only when the user club is not involved today: either the
    /// active cup is not the user's, or the user has no pairing in it. After computing, it advances
    /// the pairings and yields one frame. When the user does play, nothing is computed here.
    /// </summary>
    private IEnumerator ComputeAMCup()
    {
        if (gameManager.Calendar.GetCurrentDate().Event == EventDefinitions.Season.MatchAmCup)
        {
            if (gameManager.CompetitionMgr.theAMCup != CurrentUserClub.CurrentAMCup)
            {
                gameManager.CompetitionMgr.theAMCup.ComputeMatchesForDay(null);
                gameManager.CompetitionMgr.theAMCup.UpdateNextMatchDayPairings();
                yield return null;
            }
            else if (gameManager.CompetitionMgr.theAMCup == CurrentUserClub.CurrentAMCup)
            {
                if (!isUserClubStillInAmCup())
                {
                    gameManager.CompetitionMgr.theAMCup.ComputeMatchesForDay(null);
                    gameManager.CompetitionMgr.theAMCup.UpdateNextMatchDayPairings();
                    yield return null;
                }
            }
        }
    }
    /// <summary>
    /// Simulates every league of every country for today's date, skipping leagues flagged
    /// SkipLeague. Unlike the cups, the user's league is not excluded.
    /// </summary>
    private void ComputeLeagues(Dictionary<int, Country> countries)
    {
        var calDate = GameManager.Instance.Calendar.GetCurrentDate();
        foreach (var country in countries)
            foreach (var allpair in country.Value.leagues)
            {
                if (!allpair.SkipLeague) allpair.ComputeMatchesForDay(calDate);
            }
    }
    /// <summary>
    /// Same pattern as ComputeAMCup. The user check here also requires today to be the cup's
    /// current match-day date.
    /// </summary>
    private IEnumerator ComputeNatCup()
    {
        if (gameManager.Calendar.GetCurrentDate().Event == EventDefinitions.Season.MatchNatCup)
        {
            if (gameManager.CompetitionMgr.TheNatCup != CurrentUserClub.CurrentNatCup)
            {
                gameManager.CompetitionMgr.TheNatCup.ComputeMatchesForDay(null);
                gameManager.CompetitionMgr.TheNatCup.UpdateNextMatchDayPairings();
                yield return null;
            }
            else if (gameManager.CompetitionMgr.TheNatCup == CurrentUserClub.CurrentNatCup)
            {
                if (!IsUserClubPlayingInCurrentNatCupMatchDay())
                {
                    gameManager.CompetitionMgr.TheNatCup.ComputeMatchesForDay(null);
                    gameManager.CompetitionMgr.TheNatCup.UpdateNextMatchDayPairings();
                    yield return null;
                }
            }
        }
    }
    /// <summary>
    /// True only when the club is in FirstLeague and first in the ranked list. Index 0 needs at
    /// least one ranked club.
    /// </summary>
    bool isUserClubChampion()
    {
        if (CurrentUserClub.CurrentLeague.GetLeagueID() == RulesStore.LeagueID.FirstLeague && CurrentUserClub.CurrentLeague.GetRankedClubs()[0] == CurrentUserClub)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// True when the user club is in the league's demotion list.
    /// </summary>
    private bool IsUserClubDemoted()
    {
        return CurrentUserClub.CurrentLeague.GetDemotions().Contains(CurrentUserClub);
    }
    /// <summary>
    /// Looks up the calendar date of the cup's current match-day index. Only when today equals that
    /// date are the current pairings scanned for the user club. A null cup or any other day gives
    /// false.
    /// </summary>
    private bool IsUserClubPlayingInCurrentNatCupMatchDay()
    {
        var currentNatCup = CurrentUserClub.CurrentNatCup;

        if (currentNatCup != null)
        {
            var currentMatchDayCalDate =
                GameManager.Instance.Calendar.GetCalDateOfMatchDayIndex(currentNatCup.GetCurrentMatchDayCount(),
                    EventDefinitions.Season.MatchNatCup);
            if (GameManager.Instance.Calendar.GetCurrentDate() == currentMatchDayCalDate)
            {
                foreach (var match in currentNatCup.GetCurrentPairings())
                    if (match.HomeClub == CurrentUserClub || match.AwayClub == CurrentUserClub)
                        return true;
            }
        }

        return false;
    }
    private bool IsUserClubPromoted()
    {
        return CurrentUserClub.CurrentLeague.GetPromotions().Contains(CurrentUserClub);
    }
    /// <summary>
    /// Scans only the current pairings of the active AM cup, whether or not it is the user's cup.
    /// </summary>
    private bool isUserClubStillInAmCup()
    {
        foreach (var match in gameManager.CompetitionMgr.theAMCup.GetCurrentPairings())
            if (match.HomeClub == CurrentUserClub || match.AwayClub == CurrentUserClub)
            {
                return true;
            }

        return false;
    }
    /// <summary>
    /// The league returns a match for this club on today's date, or null when the club has no
    /// fixture.
    /// </summary>
    private bool IsUserLeagueDay()
    {
        var club = GameManager.Instance.GetClubOfCurrentUser();

        return club.CurrentLeague.GetMatchOnDay(club, GameManager.Instance.Calendar.GetCurrentDate()) != null;
    }
    /// <summary>
    /// Asks for relegation matches in a one-day period starting today; any match at all counts.
    /// </summary>
    private bool IsUserRelegationDay()
    {
        var club = GameManager.Instance.GetClubOfCurrentUser();

        return GameManager.Instance.CompetitionMgr.GetLeagueRelegationMatches(club,
            TimePeriod.OneDay(GameManager.Instance.Calendar.Today)).Count > 0;
    }
    /// <summary>
    /// Builds a group-draw inbox entry from the country list. Each country becomes a new Club
    /// carrying the country's name and NationID, and the clubs are grouped in fours by list order.
    /// It then pushes a draw pop-up if the user's setting allows it.
    /// </summary>
    private void SpawnDummyGroupDraw()
    {
        var Users = GameManager.Instance.GetCurrentUser();
        var countries = Linq.ToList(GameManager.Instance.Data.Countries.Values);

        var inboxData = new Inbox.GroupDrawContainer(GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(),
            GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(Users), Users.userID, "FinalDrawWmCup");
        // i takes the values 0, 4, …, 28, so there are at most 8 groups covering 32 countries.
        // With 30 countries, the last group starts at 28 and holds only 2 clubs.
        for (int i = 0; i < countries.Count && i <= 28; i += 4)
        {
            var gouper = new List<Club>();
            // The j bound keeps the last group from reading past the list when the country count
            // is not a multiple of four.
            for (int j = i; j < i+4 && j < countries.Count; j++)
            {
                var c = new Club(countries[j].Name, null);
                c.NationID = countries[j].ID;
                gouper.Add(c);
            }
            inboxData.AddGroup(gouper);
        }

        GameManager.Instance.InboxMgr.AddInboxData(inboxData, Users);
        // The pop-up appears only when the dev override is off and the user's WMCup draw option is
        // enabled. The inbox entry is added either way.
        if (!DevOptions.OverrideAutomatedWeekRoutine && GameManager.Instance.GetCurrentUser().userSettings
            .DrawPopupOptions[DrawPopups.WMCup])
        {
            this.hasTPToStop = true;
            // Spawning is wrapped in a delegate given to the pop-up manager. The draw GUI is built
            // whenever that delegate is invoked, using the captured inboxData.
            GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(delegate
            {
                GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.GroupDrawPopUp)
                    .GetComponent<GroupDrawGUI>()
                    .RealInitializeGUI(inboxData.GetAllParticipents(), "FinalDrawWmCup");
            });
        }
    }

    /// <summary>
    /// Fills each field only if it is still unset, so values assigned earlier (for example by
    /// InitializeUserClub) are kept.
    /// </summary>
    private void Start()
    {
        if (gameGuiStateMachine == null)
        {
            gameGuiStateMachine = SMUtils.Select<GameGUIProcessor>();
        }

        if (!gameManager) gameManager = GameManager.Instance;
        if (CurrentUserClub == null)
        {
            CurrentUserClub = gameManager.GetClubOfCurrentUser();
        }
    }

    /// <summary>
    /// Resets hasTPToStop and handles today's event. It then applies the Dec 30 kicker update and
    /// the OverrideStop one-shot. Finally it adds the generic stop conditions: pending pop-ups,
    /// Sunday, and the day before SeasonEnd in preview mode.
    /// </summary>
    public void CheckCurrentEvents(EventDefinitions.Season currentEvent)
    {
        hasTPToStop = false;
        switch (currentEvent)
        {
            case EventDefinitions.Season.TrainingCamp:
                var campMgr = GameManager.Instance.TrainingCampMgr;
                // The start notice fires when today is the first camp day. The end notice fires
                // when today is the last camp day, as an else branch, so a one-day camp only gets
                // the start notice.
                if (campMgr.CampDays.Count > 0 && campMgr.CampDays.First() == GameManager.Instance.Calendar.GetCurrentDate())
                {
                    GameManager.Instance.InboxMgr.AddTrainingCampStartNotificationToInbox(campMgr.CampDays.Count, SettingsService.GetLocalizedWord(campMgr.CurrentCamp.CampLocaKey));
                }
                else if(campMgr.CampDays.Count > 0 && campMgr.CampDays.Last() == GameManager.Instance.Calendar.GetCurrentDate())
                {
                    GameManager.Instance.InboxMgr.AddTrainingCampEndNotificationToInbox(campMgr.CampDays.Count, SettingsService.GetLocalizedWord(campMgr.CurrentCamp.CampLocaKey));
                }
                break;
            case EventDefinitions.Season.Vacation:
                // Each vacation day lowers the user's kicker stats by a random amount.
                DeteriorateKickers();
                break;
            case EventDefinitions.Season.MatchFriendly:
            case EventDefinitions.Season.MatchLeague:
                // A friendly day (only the user's friendlies are booked) always pauses; a league
                // day only if the user club actually has a match today.
                if (currentEvent == EventDefinitions.Season.MatchFriendly || IsUserLeagueDay())
                {
                    hasTPToStop = true;
                    SetupGameGUIButtonsForNextDayMatchDayStart();
                }
                break;
            case EventDefinitions.Season.MatchAmCup:
                // Pauses only when the active AM cup is the user's cup and the user still has a
                // pairing in it.
                if (gameManager.CompetitionMgr.theAMCup == CurrentUserClub.CurrentAMCup && isUserClubStillInAmCup())
                {
                    hasTPToStop = true;
                    SetupGameGUIButtonsForNextDayMatchDayStart();
                }
                break;
            case EventDefinitions.Season.MatchNatCup:
                if (gameManager.CompetitionMgr.TheNatCup == CurrentUserClub.CurrentNatCup &&
                    IsUserClubPlayingInCurrentNatCupMatchDay())
                {
                    hasTPToStop = true;
                    SetupGameGUIButtonsForNextDayMatchDayStart();
                }
                break;
            case EventDefinitions.Season.TournamentSetup:

                // In preview mode, tournament days pass without a pop-up or a stop.
                if (!SettingsService.IsPreviewModeOn)
                {
                    hasTPToStop = true;
                    CreateTournamentPreview();
                }
                break;
            case EventDefinitions.Season.TournamentExecute:
                if (!SettingsService.IsPreviewModeOn)
                {
                    hasTPToStop = true;
                    CreateTournamentExecute();
                }
                break;
            case EventDefinitions.Season.FinalDrawNatCup:
                var cupCompetition = GameManager.Instance.CompetitionMgr.TheNatCup;
                if (cupCompetition != null)
                {
                    // For the CoppaItaliaRuleset, the round reached by late-joining teams is set
                    // before the pairings are read.
                    if (cupCompetition.Ruleset is CoppaItaliaRuleset)
                    {
                        cupCompetition.SetRoundReachedForTeamsJoiningLater();
                    }
                    var natPairings = cupCompetition.GetCurrentPairings();
                    // Because of the OR, the pop-up shows whenever preview mode is off, regardless
                    // of the user's draw option. With preview mode on, it needs the dev override
                    // off and the option enabled.
                    if ((!DevOptions.OverrideAutomatedWeekRoutine && GameManager.Instance.GetCurrentUser().userSettings
                            .DrawPopupOptions[DrawPopups.NatCup])|| !SettingsService.IsPreviewModeOn)
                    {
                        hasTPToStop = true;
                        GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(delegate
                        {
                            GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.KoDrawPopUp)
                                .GetComponent<KoDrawGUI>()
                                .RealInitializeGUI(natPairings, "FinalDrawNatCup", false, EventDefinitions.Season.FinalDrawNatCup);
                        });
                    }

                    // The draw is filed in the inbox whether or not the pop-up was shown.
                    GameManager.Instance.InboxMgr.AddKoDrawToInbox(cupCompetition.GetCurrentPairings(),
                        "FinalDrawNatCup");
                }
                break;
            //Spawn Group Draw
            case EventDefinitions.Season.FinalDrawWmCup:
                // Uses the same routine as the dev key in Update.
                SpawnDummyGroupDraw();
                break;

            case EventDefinitions.Season.MatchRelegation:
                if (IsUserRelegationDay())
                {
                    hasTPToStop = true;
                    SetupGameGUIButtonsForNextDayMatchDayStart();
                }
                break;
            case EventDefinitions.Season.EndOfCalendar:
                // Always pauses at the end of the calendar.
                hasTPToStop = true;
                Debug.Log("<color=white> TurnEventManager: End Of Calendar reached. </color>" + DateTime.Now.ToString());
                break;
            case EventDefinitions.Season.SeasonEnd:
                // The season-end pop-up is pushed first. Then the champion, promoted and relegated
                // pop-ups are pushed in that order, and more than one can queue.
                hasTPToStop = true;
                GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(delegate
                {
                    GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.SeasonEndPopup);
                });
                if (isUserClubChampion())
                {
                    GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(delegate
                    {
                        GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.CompetitionResultPopup)
                            .GetComponent<CompetitionResultPopup>()
                            .InitializeGUI(CompetitionResultPopup.ResultType.LeagueWinner);
                    });
                }
                if (IsUserClubPromoted())
                {
                    GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(delegate
                    {
                        GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.CompetitionResultPopup)
                            .GetComponent<CompetitionResultPopup>()
                            .InitializeGUI(CompetitionResultPopup.ResultType.Promoted);
                    });
                }
                if (IsUserClubDemoted())
                {
                    GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(delegate
                    {
                        GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.CompetitionResultPopup)
                            .GetComponent<CompetitionResultPopup>()
                            .InitializeGUI(CompetitionResultPopup.ResultType.Relegated);
                    });
                }
                Debug.Log("<color=white> TurnEventManager: Season End reached. "+ GameManager.Instance.Calendar.Today + " </color>");
                break;
        }

        // True when today is Dec 30. That is the same day OnTurnEndEvents switches leagues to
        // their second round.
        if (IsNextDayMidSeason())
        {
            GameDesignData.KickerAttributes.Config.UpdateKickerStrengthLevelUp();
        }

        // Returns early, so the pop-up, Sunday and preview checks below never run once
        // OverrideStop has fired.
        if (OverrideStop)
        {
            hasTPToStop = true;
            OverrideStop = false;
            return;
        }

        // Pending pop-up actions force a stop. Otherwise Sundays stop unless automatic gameplay is
        // active. Otherwise, in preview mode, progression stops on the day before SeasonEnd.
        if (GUIManager.Instance.PopUpMgr.PopUpActions.Count > 0)
        {
            hasTPToStop = true;
        }
        else if (IsCurrentDaySunday() && !SettingsService.Instance.ActivateAutomaticGameplay)
        {
            hasTPToStop = true;
        } 
        else if (SettingsService.IsPreviewModeOn && GameManager.Instance.Calendar.GetNextDate().GetEvent() == EventDefinitions.Season.SeasonEnd)
        {
            hasTPToStop = true;
        }
    }

    /// <summary>
    /// Order matters here. The subsystem hooks and counters run for the finishing day, the Dec 30
    /// check runs before the date moves, and SetNextDay then advances the calendar. The Sunday and
    /// month-end checks after it therefore see the new day.
    /// </summary>
    public IEnumerator OnTurnEndEvents()
    {
        // The first argument is true when the user's Match window option is off. Today's date is
        // passed before the calendar advances.
        gameManager.MatchMgr.OnTurnEnd(!gameManager.GetCurrentUser().userSettings.MatchDayWindowOptions[MatchDayWindows.Match], gameManager.Calendar.GetCurrentDate());
        gameManager.Finances.OnTurnEnd(CurrentUserClub);
        gameManager.StaffMgr.OnTurnEnd();
        gameManager.ScoutingMgr.OnTurnEnd();
        gameManager.InjuryMgr.OnTurnEnd();
        gameManager.TrainingMgr2.OnTurnEnd();
        gameManager.Data.Counts.Turns++;
        // SeasonalTurnCount is incremented before being passed to SetNextDay below.
        gameManager.SeasonalTurnCount++;


        // Checked on the old date, before the date step, so the second round is switched on while
        // it is still Dec 30.
        if (gameManager.Calendar.GetCurrentDay() == 30 && gameManager.Calendar.GetCurrentMonth() == 12)
        {
            TriggerLeagueSecondHalf();
        }

        //Date Increase step
        gameManager.Calendar.SetNextDay(gameManager.SeasonalTurnCount);
        // Runs after the date step: motivation updates when the new day is a Sunday that is not a
        // vacation day.
        if (IsCurrentDaySunday() && gameManager.Calendar.GetCurrentDate().GetEvent() != EventDefinitions.Season.Vacation)
        {
            MotivationCalculator.OnTurnEnd(CurrentUserClub, gameManager);
        }
        gameManager.PalinoTipsManager.OnTurnEnd();
        // Clears the active player selection for the new day.
        gameManager.ActivePlayerID = 0;

        // Evaluated on Calendar.Today after the date step.
        if (DateTimeHelper.IsLastDayOfMonth(gameManager.Calendar.Today))
        {
            PrivateLifeManager.EndOfMonthCalculations();
        }

        yield return null;
    }

    /// <summary>
    /// Coroutine. It first refreshes the GUI text, then waits for the pop-up backlog to drain
    /// before simulating any matches. It then runs leagues, the AM cup and the national cup in that
    /// order, followed by the relegation update, the subsystem hooks and the weekday-specific
    /// updates.
    /// </summary>
    public IEnumerator OnTurnStartEvents()
    {
        var gameGUI = SMUtils.Select<GameGUIProcessor>();
        gameGUI.Owner.GUIRef.UpdateDynamicDataText();
        // The user's league is captured before simulation, and it is the league used by the
        // relegation check below.
        ILeague userLeague = CurrentUserClub.CurrentLeague;
        Dictionary<int, Country> Countries = gameManager.Data.Countries;

        gameManager.NegotiationMgr.OnTurnStart();
        // Yielding the nested enumerators makes a Unity coroutine run each one to completion
        // before continuing, so matches are never simulated while pop-ups are still busy.
        yield return HandlePopUpDisplays();
        ComputeLeagues(Countries);
        yield return ComputeAMCup();
        yield return ComputeNatCup();

        LeagueDataObject leagueData = GameDesignData.League.GetLeagueData(userLeague);
        // The update fires once the current match day passes into the final relegation block. With
        // 34 pairings and 2 relegation match days it fires when CurrentMatchDayCount > 32, and
        // only while ShouldComputeUserLeague is set.
        if (userLeague.CurrentMatchDayCount > userLeague.GetAllPairings().Count - leagueData.RelegationMatchDayCount
            && ShouldComputeUserLeague)
        {
            userLeague.Ruleset.Finalizer.UpdateRelegationMatches();
            ShouldComputeUserLeague = false;
        }

        gameManager.SponsorMgr.OnTurnStart();
        gameManager.Finances.OnTurnStart(CurrentUserClub);
        gameManager.StaffMgr.OnTurnStart();
        gameManager.InjuryMgr.OnTurnStart();
        gameManager.TrainingMgr2.OnTurnStart();
        gameManager.MerchandiseMgr.OnTurnStart();
        gameManager.InboxMgr.OnTurnStart(gameManager.GetCurrentUser());

        // During July, season-pass income is booked once per day, and only when it is positive.
        if (gameManager.Calendar.GetCurrentMonth() == 7)
        {
            decimal seasonTicketIncomeForThisDay = gameManager.TicketMgr.CalcDailySeasonPassIncome(CurrentUserClub);
            if (seasonTicketIncomeForThisDay > decimal.Zero)
            {
                gameManager.Finances.ExecuteGain("SeasonTicketsIncome", seasonTicketIncomeForThisDay, FinanceManager.BookingType.SpectatorRevenue, gameManager.Calendar.GetCurrentDate().GetTimeStamp());
            }
        }

        gameManager.TransferSys.OnTurnStart(gameManager.Calendar.GetCurrentDate());
        gameManager.ScoutingMgr.OnTurnStart();

        gameManager.StadiumMgr.stadiumUpgrader.OnTurnStart();
        gameManager.PalinoTipsManager.OnTurnStart();
        gameManager.QuestMgr.OnTurnStart();
        // Each Monday, the current form is recorded into the weekly form average.
        if (gameManager.Calendar.GetCurrentDate().GetDayOfWeek() == DayOfWeek.Monday)
        {
            UpdateUserKickerForm();
        }
        if (gameManager.Calendar.GetCurrentDate().GetDayOfWeek() == DayOfWeek.Sunday)
        {
            // This chairmen trust check runs every Sunday.
            GameManager.Instance.GetClubOfCurrentUser().Chairmen.MonthlyCheckupOnChairmenTrustDevelopment();
        }

        GameEventScheduler.OnTurnStart();
        // Runs last, after all subsystem hooks for the day.
        HandleKickerGameEvents();
    }
    /// <summary>
    /// Looks for a TournamentSetup date in the same month as today. It compares only the month, not
    /// the year, and the loop does not break, so the last matching date wins. A tournament found
    /// this way is queued with PushPopUp; otherwise only a log line is written.
    /// </summary>
    private void CreateTournamentExecute()
    {
        TournamentData tournament = null;
        CalDate curDate = gameManager.Calendar.GetCurrentDate();
        foreach (CalDate date in gameManager.Calendar.Dates)
        {
            if (date.GetMonth() == curDate.GetMonth() && date.Event == EventDefinitions.Season.TournamentSetup)
            {
                tournament = gameManager.CompetitionMgr.TournamentManager.GetTorunamentData(date);
            }
        }
        if (tournament != null)
        {
            GUIManager.Instance.PopUpMgr.PushPopUp(delegate {
                GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.TournamentExecutionPopUp).GetComponent<GUITournamentExecute>().Init(tournament, gameManager.GetClubOfCurrentUser(), curDate);
            });
        }
        else
        {
            Debug.Log("Data not founded");
        }

    }
    /// <summary>
    /// Club, balance and tournament manager are read inside the delegate, so they reflect the state
    /// at the time the pop-up is spawned.
    /// </summary>
    private void CreateTournamentPreview()
    {
        GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(delegate
        {
            GUITournament popup = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.TournamentSetupPopUp).GetComponent<GUITournament>();
            Club currentClub = gameManager.GetClubOfCurrentUser();
            decimal balance = gameManager.Finances.Balance;
            var turnMgr = gameManager.CompetitionMgr.TournamentManager;
            popup.Init(gameManager.Calendar.GetCurrentDate(), currentClub, balance, turnMgr, null);
        });
    }
    /// <summary>
    /// Starts at most one kicker game event per day, because every successful StartEvent_RNG
    /// returns at once. Three special events are tried first on their specific dates. After that, a
    /// 5% roll lets the remaining kicker events be tried in random order.
    /// </summary>
    private void HandleKickerGameEvents()
    {
        // Without a user club there are no kickers to attach events to.
        if (GameManager.Instance.GetClubOfCurrentUser() == null) { return; }
        var today = gameManager.Calendar.GetCurrentDate();

        // AI KICKERS Kicker - Specific Conditions skips over the normal RNG chances
        if (today == TransferPeriodHelper.GetSummerPeriodEndDate(today.GetYear()))
        {
            if (GameEventScheduler.StartEvent_RNG(EnumHelper.GetProbability(GameEventType.Kicker_Event_AIKickers), GameEventType.Kicker_Event_AIKickers))
            {
                return;
            }
        }
        // The New Einstein Kicker - Special Chance to Start on April 1st
        if (today == new CalDate(today.GetYear(), 4, 1, EventDefinitions.Season.None))
        {
            if (GameEventScheduler.StartEvent_RNG(EnumHelper.GetProbability(GameEventType.Kicker_Event_TheNewEinstein), GameEventType.Kicker_Event_TheNewEinstein))
            {
                return;
            }
        }
        // HOT WEATHER Kicker - Specific Conditions skips over the normal RNG chances
        if (today.IsWithinRange((TransferPeriodHelper.GetSummerPeriodStartDate(today.GetYear()), TransferPeriodHelper.GetSummerPeriodEndDate(today.GetYear()))))
        {
            if (GameEventScheduler.StartEvent_RNG(EnumHelper.GetProbability(GameEventType.Kicker_Event_HotWeather), GameEventType.Kicker_Event_HotWeather))
            {
                return;
            }
        }
        // 5% chance that any 1 game event can happen
        if (UnityEngine.Random.value <= 0.05f)
        {
            // Shuffling changes which event gets the first attempt each time.
            List<GameEventType> randomList = Linq.ToList(EnumerableExtension.Shuffle(EnumHelper.GetEventTypesByCategory(GameEventCategory.Kicker)));

            List<Kicker> kickers = GameManager.Instance.GetClubOfCurrentUser().Kickers;
            // Loop Trhough The Possible Game Events Attemption To Start Them On The Way
            foreach (GameEventType eventType in randomList)
            {
                // HAPPY KICKER - Exclude HAPPINESS IS A WARM BALL Kicker event
                if (eventType == GameEventType.Kicker_Event_HappyHappiness) { continue; }
                // AI KICKERS - Exclude ROBOT WORLD CUP Kicker event - Specific Conditions skips over the normal RNG chances
                if (eventType == GameEventType.Kicker_Event_AIKickers) { continue; }
                // THE NEW EINSTEIN - Exclude THE NEW EINSTEIN Kicker event - Specific Conditions skips over the normal RNG chances
                if (eventType == GameEventType.Kicker_Event_TheNewEinstein) { continue; }
                // HOT WEATHER - Exclude HOT WEATHER Kicker event - Specific Conditions skips over the normal RNG chances
                if (eventType == GameEventType.Kicker_Event_HotWeather) { continue; }

                // Requires Trait Check Here
                // If listed and yes these is a required trait, then HANDLE HERE
                (Enums.Training.TrainingEnums.KickerTraits, bool)? requiredTrait = EnumHelper.GetRequiredTrait(eventType);
                // An event with a required trait is tried once per uninjured kicker matching the
                // trait, so more matching kickers mean more rolls. It is never tried without such
                // a kicker.
                if (requiredTrait != null)
                {
                    (Enums.Training.TrainingEnums.KickerTraits requiredTraitType, bool willGain) = requiredTrait.Value;
                    // Loops Through All The Player Kickers
                    foreach (Kicker playerKicker in kickers)
                    {
                        // SKIP KICKER INJURED
                        if (!playerKicker.Injured && playerKicker.HasTrait(requiredTraitType, willGain))
                        {
                            // REQUIRED TRAIT CHECK
                            // START CHECKS FOR WINTER EVENT of COLD WEATHER
                            // If today is the first day of Winter Period then Also Check Start Cold Weather Event
                            if (eventType == GameEventType.Kicker_Event_ColdWeather && today == TransferPeriodHelper.GetWinterPeriodStartDate(gameManager.Calendar.GetCurrentYear()))
                            {
                                // Cold weather is tried only on the first day of the winter period
                                // of the current year.
                                if (GameEventScheduler.StartEvent_RNG(EnumHelper.GetProbability(eventType), eventType)) { return; }
                            }
                            // All Normal Events -- Cold Weather is Skipped
                            else if (eventType != GameEventType.Kicker_Event_ColdWeather)
                            {
                                // REQUIREED TRAIT - Start The Event
                                if (GameEventScheduler.StartEvent_RNG(EnumHelper.GetProbability(eventType), eventType)) { return; }
                            }
                        }
                    }
                    // SKIP TO TYPE - If had Required Trait, don't allow e other possibles processes, will skip to next Game Event
                    continue;
                }

                // REQUIRED TRAIT - No - Start The Event as there is no required Trait
                else
                {
                    // An event with no required trait gets exactly one roll.
                    if (GameEventScheduler.StartEvent_RNG(EnumHelper.GetProbability(eventType), eventType)) { return; }
                }
            }
            // No Game Event Started
        }
    }
    /// <summary>
    /// For each non-null kicker, stamina, freshness and training each lose an independent random
    /// 0–3 (Range with int bounds excludes the upper bound 4), floored at 0. For example, stamina 2
    /// with a roll of 3 becomes 0.
    /// </summary>
    private void DeteriorateKickers()
    {
        for (int i = 0; i < CurrentUserClub.Kickers.Count; i++)
        {
            Kicker kicker = CurrentUserClub.Kickers[i];

            if (kicker != null)
            {
                int random_decrement = UnityEngine.Random.Range(0, 4);
                kicker.Stamina = kicker.Stamina - random_decrement >= 0 ? kicker.Stamina - random_decrement : 0;
                random_decrement = UnityEngine.Random.Range(0, 4);
                kicker.Freshness = kicker.Freshness - random_decrement >= 0 ? kicker.Freshness - random_decrement : 0;
                random_decrement = UnityEngine.Random.Range(0, 4);
                kicker.Training = kicker.Training - random_decrement >= 0 ? kicker.Training - random_decrement : 0;
            }
        }
    }
    /// <summary>
    /// Shows backlogged pop-ups, then yields frame by frame until the pop-up manager stops
    /// reporting busy.
    /// </summary>
    private IEnumerator HandlePopUpDisplays()
    {
        GUIManager.Instance.PopUpMgr.DisplayFromBacklog();
        while (GUIManager.Instance.PopUpMgr.IsPopUpManagerBusy())
            yield return null;
    }
    private bool IsCurrentDaySunday()
    {
        return gameManager.Calendar.GetCurrentDate().GetDayOfWeek() == DayOfWeek.Sunday;
    }
    private bool IsNextDayMidSeason()
    {
        // True only on Dec 30 of the current date.
        if (gameManager.Calendar.GetCurrentDate().GetMonth() == 12 && gameManager.Calendar.GetCurrentDate().GetDay() == 30)
        {
            return true;
        }
        return false;
    }
    private void SetupGameGUIButtonsForNextDayMatchDayStart()
    {
        var gameGUI = SMUtils.Select<GameGUIProcessor>();
        // Switches the game GUI buttons to the next-day match start layout.
        gameGUI.Owner.GUIRef.SetupButtonsForNextDayMatchDayStart();
    }
    private void UpdateUserKickerForm()
    {
        for (int i = 0; i < CurrentUserClub.Kickers.Count; i++)
        {
            Kicker kicker = CurrentUserClub.Kickers[i];
            // Every kicker's current form is written into its weekly average.
            kicker.SetWeeklyFormAverage(kicker.Form);
        }
    }

    /// <summary>
    /// Stores the next date in nextDay and resets the week-cycle button flag when a match falls on
    /// that day. Every path leaves hasTPToStop false.
    /// </summary>
    public void CheckNextDayPossibility()
    {
        hasTPToStop = false;

        nextDay = gameManager.Calendar.GetNextDate();

        if (CheckForMatch(nextDay))
        {
            var sm = SMUtils.Select<GameGUIProcessor>();
            sm.Owner.GUIRef.TriggerWeekCycleOfficeButtonOnce = false;
            hasTPToStop = false;
            return;
        }
        else if (LastDayOfSeason()) { }
        else
        {
            hasTPToStop = false;
            return;
        }
    }
    /// <summary>
    /// League, relegation and friendly days return true without looking at the user's fixtures. Cup
    /// days return true only when their guard holds.
    /// </summary>
    public bool CheckForMatch(CalDate NextDay)
    {
        switch (GameManager.Instance.Calendar.GetCalDate(NextDay).GetEvent())
        {
            case EventDefinitions.Season.MatchLeague:
                goto case EventDefinitions.Season.MatchFriendly;
            case EventDefinitions.Season.MatchRelegation:
                return true;
            // If the when guard fails, control falls to default and returns false.
            case EventDefinitions.Season.MatchAmCup when isUserClubStillInAmCup():
            case EventDefinitions.Season.MatchNatCup when IsUserClubPlayingInCurrentNatCupMatchDay():
                goto case EventDefinitions.Season.MatchFriendly;
            case EventDefinitions.Season.MatchFriendly:
                return true;
            default:
                return false;
        }
    }
    /// <summary>
    /// True once the turn counter exceeds the calendar's end index.
    /// </summary>
    private bool LastDayOfSeason()
    {
        if (GameManager.Instance.Data.Counts.Turns > GameManager.Instance.Calendar.GetEndIndex())
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Called on Dec 30 from OnTurnEndEvents and applies to every league of every country, the
    /// user's included.
    /// </summary>
    private void TriggerLeagueSecondHalf()
    {
        foreach (var countries in gameManager.Data.Countries)
        {
            foreach (var league in countries.Value.leagues)
            {
                league.SetScheduleLimit(CompetitionBase.ScheduleLimitOption.LeagueSecondRound);
            }
        }
    }

    private void Update()
    {
        // Dev key: builds the dummy group draw on any frame where the key check returns true.
        if (DevKeyBoardChecks.SpawnGroupDraw())
        {
            SpawnDummyGroupDraw();
        }
    }
}
