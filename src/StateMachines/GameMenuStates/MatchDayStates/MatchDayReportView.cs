/*
 * Books the finances of the user's finished match and shows the match report. On entry it caches
 * the game, club, user, calendar and match data, then advances the next cup pairings and records
 * the match's incomes and costs in the finance manager. After that it either skips to MDES_ShowGUI
 * or spawns the report and wires Next to it, and finally applies the chairmen's trust change for
 * league and national cup matches. The is/has helpers read the cached date and match data, so they
 * only give valid results after EnterState has filled those fields. SetFinanceGUIValues and its
 * helpers fill an MDFinancesLib screen from the same MatchDayData.
 */
using Enums;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace StateMachines.GameMenuStates.MatchDayStates
{
    public class MatchDayReportView : State<MatchDayGUIProcessor>
    {
        static MatchDayReportView _instance;
        MatchDayGUIProcessor _Owner;
        private GameObject Object;

        /// <summary>
        /// These fields are refreshed on every EnterState and shared by all the helpers below.
        /// </summary>
        GameManager gameMgr;
        Club userClub;
        User currentUser;
        CalendarManager calendarMgr;
        CompetitionManager competitionMgr;
        MatchDayData CurrentMatchData;
        MatchData userMatchData;
        CalDate currentDate;

        /// <summary>
        /// Only the first constructed object is stored, and Instance creates it on first access, so
        /// every caller shares one state object and its cached fields.
        /// </summary>
        MatchDayReportView()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        public static MatchDayReportView Instance
        {
            get
            {
                if (_instance == null)
                    new MatchDayReportView();

                return _instance;
            }
        }

        public override void EnterState(MatchDayGUIProcessor _owner)
        {
            SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.ShouldHUDCanvasGroupsBeAdjusted = true;
            _Owner = _owner;
            gameMgr = GameManager.Instance;
            userClub = gameMgr.GetClubOfCurrentUser();
            currentUser = gameMgr.GetCurrentUser();
            
            calendarMgr = gameMgr.Calendar;
            currentDate = calendarMgr.GetCurrentDate();

            competitionMgr = gameMgr.CompetitionMgr;

            CurrentMatchData = _Owner.GUIRef.MatchMgr.MatchDayData;
            userMatchData = _Owner.GUIRef.MatchMgr.UserMatchData;

            _Owner.GUIRef.NextButton.gameObject.SetActive(true);
            // The report relies on the GUI's MatchMgr being the same object as
            // GameManager.Instance.MatchMgr. Any other instance makes entry throw before anything
            // is booked.
            if (_Owner.GUIRef.MatchMgr != GameManager.Instance.MatchMgr)
            {
                throw new System.Exception("Why is MatchMgr of MatchDAyGUIProcessor different from GameManager.Instance.MatchMgr");
            }

            Debug.Log("CURRENT DATE EVENT: " + currentDate.Event);

            // Re-shows the GUI object that MatchDayMatchLiveFeedView hid while the feed ran.
            _Owner.GUIRef.gameObject.SetActive(true);

            // Pairings and finances are handled before the skip check, so they happen whether or
            // not the report is shown.
            UpdatePairingsForCups(userClub);

            SetFinancesValues(userClub, userMatchData);


            if (SkipState())
                StateControl.Switch<MatchDayGUIProcessor>(_Owner.stateMachine, MDES_ShowGUI.Instance);
            else
                InitializeGUI();

            // The trust change runs after the switch call in either branch, and only for league
            // and national cup matches. Friendlies and AM cup matches change no trust here.
            if (currentDate.Event == EventDefinitions.Season.MatchLeague)
                userClub.Chairmen.ComputeLeagueTrustChange(currentUser);
            else if (currentDate.Event == EventDefinitions.Season.MatchNatCup)
                userClub.Chairmen.ComputeNatCupTrustChange(currentUser, userMatchData);
        }


        public override void ExitState(MatchDayGUIProcessor _owner)
        {
            // Pool.Destroy receives the report spawned by InitializeGUI, or whatever Object last
            // held when the report was skipped.
            Pool.Destroy(Object);
        }

       

        void InitializeGUI()
	    {
            // The report prefab is spawned under the owner's anchor. Next is then rewired, so only
            // the switch to MDES_ShowGUI remains on it.
            Object = GUIUtilities.SpawnGUI(_Owner.GUIRef.MatchDayMatchReportPrefab, true, _Owner.GUIRef.Anchor);

            _Owner.GUIRef.NextButton.onClick.RemoveAllListeners();
            _Owner.GUIRef.NextButton.onClick.AddListener(() =>
            {
                _Owner.stateMachine.ChangeState(MDES_ShowGUI.Instance);
            });

            _Owner.GUIRef.NextButton.interactable = true;
	    }

        bool SkipState()
		{
            // Returns true when the user has switched off the MatchReport window in the match-day
            // window options.
            return !currentUser.userSettings.MatchDayWindowOptions[Enums.Users.Settings.MatchDayWindows.MatchReport];
        }

        void UpdatePairingsForCups(Club userClub)
        {
            Debug.Log("AM CUP UpdateNextMatchDayPairings after UserMatch might be moved to another better State?");
            // Only the cup being played on this match day gets its next pairings updated; league
            // and friendly dates leave both cups untouched.
            if (isAmCup()) userClub.CurrentAMCup.UpdateNextMatchDayPairings();
            else if (isNatCup()) userClub.CurrentNatCup.UpdateNextMatchDayPairings();
        }

        void SetFinancesValues(Club userClub, MatchData userStats)
        {
            FinanceManager financeRef = gameMgr.Finances;
            TicketManager ticketRef = gameMgr.TicketMgr;

            // Every booking below sits between StartDBCollectQueries and
            // StopDBCollectAndExecuteQueries, so the closing call must stay last in this method.
            gameMgr.StartDBCollectQueries();

            if (IsFriendlyGame() == false)
            {
                // For competitive matches, the ticket income passed to SetValues is the value
                // CurrentMatchData already returns from GetIncomeTicket.
                CurrentMatchData.SetValues(userClub, userStats, gameMgr.SponsorMgr.GetMainSponsor(), CurrentMatchData.GetIncomeTicket(), isHomeGame(), hasUserWon(), hasUserCompeted(), IsFriendlyGame());

                // Ticket and home sponsor income are booked only for a home match the user took
                // part in. An away match, or one aborted with abort value 0, books neither.
                if (isHomeGame() == true && hasUserCompeted() == true)
                {
                    if (CurrentMatchData.GetIncomeTicket() > 0)
                        financeRef.ExecuteGain("TicketIncome", CurrentMatchData.GetIncomeTicket(), FinanceManager.BookingType.SpectatorRevenue, currentDate.GetTimeStamp());

                    if (CurrentMatchData.GetIncomeHomeGameSponsor() > 0)
                        financeRef.ExecuteGain("HomeSponsorPremium", CurrentMatchData.GetIncomeHomeGameSponsor(), FinanceManager.BookingType.Sponsors, currentDate.GetTimeStamp());
                }

                // A win books the main sponsor's win premium as income and the squad win premium
                // as a cost, each only when above zero. For example, a 20000 sponsor premium and a
                // 15000 squad premium book a gain of 20000 and a cost of 15000.
                if (hasUserWon() == true)
                {
                    if (CurrentMatchData.GetIncomeMainSponsorWin() > 0)
                        financeRef.ExecuteGain("WinPremium", CurrentMatchData.GetIncomeMainSponsorWin(), FinanceManager.BookingType.Sponsors, currentDate.GetTimeStamp());

                    if (CurrentMatchData.GetCostSquadWinPremium() > 0)
                        financeRef.ExecuteCost("SquadWinPremium", CurrentMatchData.GetCostSquadWinPremium(), FinanceManager.BookingType.Premiums, currentDate.GetTimeStamp());
                }

                // The appearance bonus needs only participation, not a win or a home match.
                if (hasUserCompeted() == true && CurrentMatchData.GetIncomeMainSponsorAppearance() > 0)
                    financeRef.ExecuteGain("AppearanceBonus", CurrentMatchData.GetIncomeMainSponsorAppearance(), FinanceManager.BookingType.Sponsors, currentDate.GetTimeStamp());

            }
            else
            {
                // user played a friendlyMatch => Use decimal value and not the round one of the MatchDayData Ref!
                FriendlyMatchManager.FriendlyMatchConfig friendlyConfig =
                            competitionMgr.FriendlyMatchManager.GetConfig()[currentDate];
                // The friendly's config is looked up by the current CalDate, and its total stadium
                // win becomes the ticket income that SetValues stores.
                decimal stadiumIncome = friendlyConfig.GetTotalStadiumWin();
                CurrentMatchData.SetValues(userClub, userStats, gameMgr.SponsorMgr.GetMainSponsor(), stadiumIncome, isHomeGame(), hasUserWon(), hasUserCompeted(), IsFriendlyGame());

                // The saved fee is kept in MatchDayData so the finance screen can show it later
                // through GetFeeValue.
                int fee = friendlyConfig.SavedFee;
                CurrentMatchData.SetFeeValue(fee);

                // The opponent is whichever side of the config is not the user's club, and its ID
                // goes into the localised booking text for the fee.
                Club otherClub = (friendlyConfig.HomeTeam == userClub) ? friendlyConfig.AwayTeam : friendlyConfig.HomeTeam;
                var LocWordWpara = new LocalizableWordWithParameter("FriendlyGameWith", LocalizableWordWithParameter.ParamInterpretation.ClubID, otherClub.ID, LocalizableWordWithParameter.ParamLocation.Behind);

                // The fee flows one way by venue: as host the user pays it and also books ticket
                // income, and as guest the user receives it. With a fee of 5000, a home friendly
                // books a cost of 5000 plus tickets, and an away one books a gain of 5000.
                if (hasUserCompeted() == true)
                {
                    if (isHomeGame())
                    {
                        financeRef.ExecuteCost(LocWordWpara, fee, FinanceManager.BookingType.Other, currentDate.GetTimeStamp());

                        if (CurrentMatchData.GetIncomeTicket() > 0)
                            financeRef.ExecuteGain("TicketIncomeFriendlyGame", CurrentMatchData.GetIncomeTicket(), FinanceManager.BookingType.Other, currentDate.GetTimeStamp());
                    }
                    else
                        financeRef.ExecuteGain(LocWordWpara, fee, FinanceManager.BookingType.Other, currentDate.GetTimeStamp());
                }
            }

            // Squad bonuses are calculated after SetValues for both kinds of match, and before the
            // premium getters below are read.
            CurrentMatchData.CalculateAllSquadBoni();

            Debug.Log("<color=green> HomeGame: " + isHomeGame() + System.Environment.NewLine + "UserWon: "
            + hasUserWon() + System.Environment.NewLine + "UserCompeted" + hasUserCompeted() + System.Environment.NewLine
            + "FriendlyMatch " + IsFriendlyGame() + ". </color>");

            // These bookings apply to friendlies and competitive matches alike, and each is
            // skipped when its amount is zero.
            if (CurrentMatchData.GetIncomeMerchandising() != 0)
                financeRef.ExecuteGain("Merchandise", CurrentMatchData.GetIncomeMerchandising(), FinanceManager.BookingType.Merchandising, currentDate.GetTimeStamp());

            // Cup sponsor bonuses are booked only on the matching cup date, so at most one of the
            // two applies.
            if (isNatCup() && CurrentMatchData.GetIncomeNatCupBonus() != 0)
                financeRef.ExecuteGain("SponsorBonusNatCupProgress", CurrentMatchData.GetIncomeNatCupBonus(), FinanceManager.BookingType.Sponsors, currentDate.GetTimeStamp());

            if (isAmCup() && CurrentMatchData.GetIncomeAmCupBonus() != 0)
                financeRef.ExecuteGain("SponsorBonusAmCupProgress", CurrentMatchData.GetIncomeAmCupBonus(), FinanceManager.BookingType.Sponsors, currentDate.GetTimeStamp());

            if (CurrentMatchData.GetCostSquadGamePremium() != 0)
                financeRef.ExecuteCost("SquadGamePremium", CurrentMatchData.GetCostSquadGamePremium(), FinanceManager.BookingType.Premiums, currentDate.GetTimeStamp());

            if (CurrentMatchData.GetCostSquadGoalPremium() != 0)
                financeRef.ExecuteCost("SquadGoalPremium", CurrentMatchData.GetCostSquadGoalPremium(), FinanceManager.BookingType.Premiums, currentDate.GetTimeStamp());

            if (CurrentMatchData.GetCostSquadPointPremium() != 0)
                financeRef.ExecuteCost("SquadPointPremium", CurrentMatchData.GetCostSquadPointPremium(), FinanceManager.BookingType.Premiums, currentDate.GetTimeStamp());

            if (CurrentMatchData.GetCostVIPCare() != 0)
                financeRef.ExecuteCost("VIPCare", CurrentMatchData.GetCostVIPCare(), FinanceManager.BookingType.Stadium, currentDate.GetTimeStamp());

            gameMgr.StopDBCollectAndExecuteQueries();
        }

        /// <summary>
        /// PositiveFee starts hidden, and only SetGUIForFriendlyGame turns it on. The friendly
        /// layout is applied first, then the normal and standard values are written over the same
        /// screen.
        /// </summary>
        void SetFinanceGUIValues(MDFinancesLib financeScreen)
        {
            financeScreen.PositiveFee.ActivateObj(false);

            if (IsFriendlyGame() == true)
                SetGUIForFriendlyGame(financeScreen, CurrentMatchData);

            SetGUIForNormalGame(financeScreen, CurrentMatchData);
            SetStandardGUI(financeScreen, CurrentMatchData);
        }

        void SetGUIForFriendlyGame(MDFinancesLib financeScreen, MatchDayData dataRef)
        {
            // All income rows are hidden first, then only the rows that fit the venue are shown
            // again.
            financeScreen.AppearanceBonus.ActivateObj(false);
            financeScreen.JerseySponsor.ActivateObj(false);
            financeScreen.HomeGameSponsor.ActivateObj(false);
            financeScreen.TrophyBonus.ActivateObj(false);
            financeScreen.Merchandising.ActivateObj(false);
            financeScreen.TicketSales.ActivateObj(false);
            financeScreen.Fee.ActivateObj(false);

            if (hasUserCompeted() == true)
            {
                // A home friendly shows ticket sales and the paid fee. An away friendly shows the
                // received fee in the PositiveFee row instead.
                if (isHomeGame() == true)
                {
                    SetGUIText(financeScreen.TicketSales.Value, dataRef.GetIncomeTicket());
                    financeScreen.TicketSales.ActivateObj(true);

                    SetGUIText(financeScreen.Fee.Value, dataRef.GetFeeValue());
                    financeScreen.Fee.ActivateObj(true);
                }
                else
                {
                    SetGUIText(financeScreen.PositiveFee.Value, dataRef.GetFeeValue());
                    financeScreen.PositiveFee.ActivateObj(true);
                }
            }

            SetGUIText(financeScreen.AccountBalanceText, GameManager.Instance.Finances.Balance);
        }

        void SetGUIForNormalGame(MDFinancesLib financeScreen, MatchDayData dataRef)
        {
            // Set received money
            SetGUIText(financeScreen.TicketSales.Value, dataRef.GetIncomeTicket());
            SetGUIText(financeScreen.AppearanceBonus.Value, dataRef.GetIncomeMainSponsorAppearance());
            SetGUIText(financeScreen.JerseySponsor.Value, dataRef.GetIncomeMainSponsorWin());

            // Away matches hide the home game sponsor row instead of writing a value.
            if (isHomeGame() == true) SetGUIText(financeScreen.HomeGameSponsor.Value, dataRef.GetIncomeHomeGameSponsor());
            else financeScreen.HomeGameSponsor.ActivateObj(false);

            // TrophyBonus takes its label and value from whichever cup is being played. On league
            // or friendly dates neither branch runs, and the row keeps its current label and
            // value.
            if (isAmCup() == true)
            {
                financeScreen.TrophyBonus.Name.text = SettingsService.Localization.GetLocalizedValue("SponsorBonusAmCupProgress", LocalizationManager.Category.Words);
                SetGUIText(financeScreen.TrophyBonus.Value, dataRef.GetIncomeAmCupBonus());
            }

            if (isNatCup() == true)
            {
                financeScreen.TrophyBonus.Name.text = SettingsService.Localization.GetLocalizedValue("SponsorBonusNatCupProgress", LocalizationManager.Category.Words);
                SetGUIText(financeScreen.TrophyBonus.Value, dataRef.GetIncomeNatCupBonus());
            }

            SetGUIText(financeScreen.Merchandising.Value, dataRef.GetIncomeMerchandising());
            SetGUIText(financeScreen.Fee.Value, dataRef.GetFeeValue());

            // Sum kickerbonusses
            SetGUIText(financeScreen.KickerBonus.Value, dataRef.GetCostSquadGamePremium() + dataRef.GetCostSquadGoalPremium() + dataRef.GetCostSquadPointPremium());
            SetGUIText(financeScreen.AccountBalanceText, GameManager.Instance.Finances.Balance);
        }

        void SetStandardGUI(MDFinancesLib financeScreen, MatchDayData dataRef)
        {
            // Set loses
            SetGUIText(financeScreen.WinBonus.Value, dataRef.GetCostSquadWinPremium());
            SetGUIText(financeScreen.GameBonuses.Value, dataRef.GetCostSquadGamePremium());
            SetGUIText(financeScreen.GoalBonuses.Value, dataRef.GetCostSquadGoalPremium());
            SetGUIText(financeScreen.PointBonuses.Value, dataRef.GetCostSquadPointPremium());
            SetGUIText(financeScreen.VIPCare.Value, dataRef.GetCostVIPCare());

            // Set summary
            SetGUIText(financeScreen.ProfitText, dataRef.GetTotalProfit());
            SetGUIText(financeScreen.AccountBalanceText, GameManager.Instance.Finances.Balance);
            // KickerBonus is the sum of the game, goal and point premiums; with 300, 120 and 80 it
            // shows 500.
            SetGUIText(financeScreen.KickerBonus.Value, dataRef.GetCostSquadGamePremium() + dataRef.GetCostSquadGoalPremium() + dataRef.GetCostSquadPointPremium());
        }

        void SetTotalColor(MDFinancesLib financeScreen, MatchDayData dataRef)
        {
            // A positive profit turns the profit text and its headline to PosColor, and a negative
            // one turns them to NegColor. A profit of exactly zero leaves both colours as they
            // were.
            decimal profit = dataRef.GetTotalProfit();

            if (profit > 0)
            {
                financeScreen.ProfitText.color = financeScreen.PosColor;
                financeScreen.ProfitTExtHeadline.color = financeScreen.PosColor;
            }
            else if (profit < 0)
            {
                financeScreen.ProfitText.color = financeScreen.NegColor;
                financeScreen.ProfitTExtHeadline.color = financeScreen.NegColor;
            }
        }

        /// <summary>
        /// Every amount on the screen goes through GUIUtilities.ConvertDecimalToString for its
        /// format.
        /// </summary>
        void SetGUIText(TMPro.TextMeshProUGUI txt, decimal v) { txt.text = GUIUtilities.ConvertDecimalToString(v); }

        bool isAmCup()
        {
            return (currentDate.Event == EventDefinitions.Season.MatchAmCup);
        }

        bool isNatCup()
        {
            return (currentDate.Event == EventDefinitions.Season.MatchNatCup);
        }

        bool IsFriendlyGame()
        {
            return (currentDate.Event == EventDefinitions.Season.MatchFriendly);
        }

        bool isHomeGame()
        {
            // The user's club counts as host when it is the first entry of the match's Clubs.
            return (userMatchData.Clubs[0] == userClub);
        }


        bool hasUserCompeted()        
        {
            // The user counts as not having competed only when the match was aborted and its abort
            // value is exactly 0. An abort with any other value still counts as competed.
            return !(userMatchData.MatchAbort.Key == true && userMatchData.MatchAbort.Value == 0);
        }

        bool hasUserWon()
        {
            // Returns true only when Winner is the user's club itself.
            if (userMatchData.Winner != userClub) return false;
            else return true;
        }
    }
}
