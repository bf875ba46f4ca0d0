/*
 * Lets the user pick commitment, squad win premium and playing technique, and runs the
 * announcement step of the match-day GUI state machine. TacticsPrefabLib restores its selectors
 * from the user's settings on Start and hands itself to a TacticsCalculator, which reads those
 * selectors and the tactics settings. TacticsPrefabLib then writes the results back to the user
 * settings on Start and on every child button click. While the live feed is running it also writes
 * them to the user's team in the current match. MatchDayAnnouncementView either shows an
 * announcement prefab with a Next button or skips ahead; with auto-calculation on it computes the
 * user's match and books the result into league, cup or friendly statistics.
 */
using Assets.Utilities;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;

namespace StateMachines.GameMenuStates.MatchDayStates
{
    /// <summary>
    /// Classes for Instantiation of the upcoming matchday
    /// </summary>	
    // Calculations
    public class TacticsCalculator
    {
        /// <summary>
        /// Back-reference to the component whose selectors and settings every calculation reads; it
        /// is set by Init, so Init must run before any other method here.
        /// </summary>
        private TacticsPrefabLib guiRef;
        private TacticsSettings settings;

        /// <summary>
        /// Copies the squad win premium strings from the settings into a new list, so the settings'
        /// own list keeps its values. For some league types it scales the copies down, then gives
        /// the list to the Premiere selector as its entries.
        /// </summary>
        internal void Init(TacticsPrefabLib guiRef)
        {
            this.guiRef = guiRef;
            settings = guiRef.Settings;
            var squadWinPremiumNew = new List<string>();
            var squadWinPremiumOld = settings.SquadWinPremium;
            foreach (var itemOld in squadWinPremiumOld)
            {
                squadWinPremiumNew.Add(itemOld);
            }

            // Only league types from the one after ProApper up to ArcadeSecond, both inclusive,
            // get scaled-down premiums.
            if (GameManager.Instance.GetClubOfCurrentUser().CurrentLeague.Type >= (LeagueTypes.ProApper + 1)
                && GameManager.Instance.GetClubOfCurrentUser().CurrentLeague.Type <= LeagueTypes.ArcadeSecond)
            {
                for (int premiumIndex = 0; premiumIndex < squadWinPremiumNew.Count; premiumIndex++)
                {
                    // int.Parse throws on an entry that is not a whole number. Zero entries are
                    // left alone; the others are divided by 10 with integer division, so "250"
                    // becomes "25" and "5" becomes "0".
                    if (int.Parse(squadWinPremiumNew[premiumIndex]) != 0)
                    {
                        squadWinPremiumNew[premiumIndex] = (int.Parse(squadWinPremiumNew[premiumIndex]) / 10).ToString();
                    }

                }
            }
            guiRef.Premiere.SetList(squadWinPremiumNew);
        }

        /// <summary>
        /// Maps the commitment selector's current index to a condition effect through the settings.
        /// </summary>
        internal float CalculateConditionsEffect()
        {

            return settings.GetConditionEffect(guiRef.Commitment.GetCurIndex());

        }

        /// <summary>
        /// Builds the total bonus from two capped parts. The commitment part is
        /// BonusStrengthBaseValue plus the default line-up strength times the commitment percent.
        /// The premium part is capped at BonusStrengthPremiumLimit, and the sum at
        /// BonusStrengthTotalLimit. Example: base 2, strength 100 and percent 0.05 give 7; a
        /// premium of 4 with limit 3 gives 3; the sum 10 with a total limit of 8 returns 8.
        /// </summary>
        internal float CalulcateBonusStrengthTeamEffort(MatchDayData matchData, int KickersNewPositionCount)
        {

            float UserDefaultLineUpStrength = matchData.UserLineUp.GetLineUpStrength(CoreSystem.StrengthTypes.DefaultStrength);
            float BonusStrengthTeamEffort = ( settings.BonusStrengthBaseValue + UserDefaultLineUpStrength * settings.GetBonusStrengthPercent(guiRef.Commitment.GetCurIndex()) );

            // A zero percent drops the base value too, so no commitment bonus is given at all.
            if(settings.GetBonusStrengthPercent(guiRef.Commitment.GetCurIndex()) == 0)
            {
                BonusStrengthTeamEffort = 0;
            }
            float BonusStrengthSquadWinPremium = settings.GetBonusStrengthFromPremiumAsInt(guiRef.Premiere.GetCurIndex());
            BonusStrengthSquadWinPremium = CheckSumBiggerThanTheLimit(BonusStrengthSquadWinPremium, guiRef.Settings.BonusStrengthPremiumLimit);

            BonusStrengthTeamEffort = BonusStrengthTeamEffort + BonusStrengthSquadWinPremium;
            BonusStrengthTeamEffort = CheckSumBiggerThanTheLimit(BonusStrengthTeamEffort, guiRef.Settings.BonusStrengthTotalLimit);

            return BonusStrengthTeamEffort;

        }

        /// <summary>
        /// Caps from above only: a value over the limit becomes the limit, and anything equal or
        /// lower, negatives included, comes back unchanged.
        /// </summary>
        private float CheckSumBiggerThanTheLimit(float strength, float limit)
        {
            if (strength > limit)
            {
                return limit;
            }
            
            return strength;
            
        }

        /// <summary>
        /// Returns the selected technique index; SaveData casts it to PlayingTechniques.
        /// </summary>
        internal int CalculateTeamTactics()
        {

            return guiRef.Tactics.GetIndex();

        }

        /// <summary>
        /// Converts the premium entry currently shown to decimal, so it reflects any scaling done
        /// in Init.
        /// </summary>
        internal decimal CalculatePremiere()
        {

            return guiRef.Premiere.GetCurrElementConvertToDecimal();

        }

        internal int GetPremiereIndex()
        {

            return guiRef.Premiere.GetCurIndex();
        }

        /// <summary>
        /// The index is stored as is and, during the live feed, cast to the Commitments enum for
        /// the match team.
        /// </summary>
        internal int CalculateCommitmentIndex()
        {

            return guiRef.Commitment.GetCurIndex();

        }
    }

    /// <summary>
    /// Commitment, Premiere, Tactics and TacticsText are serialized references; Calculator is
    /// replaced with a new instance in Start.
    /// </summary>
    public class TacticsPrefabLib : MonoBehaviour
    {
        public TacticsCalculator Calculator;
        public TacticsSettings Settings;
        public InteractiveProgressBarGUI Commitment;
        public InteractiveProgressBarGUI Premiere;

        public GUIImageSelector Tactics;
        public GUISelectorString TacticsText;

        private Coach userCoach;
        private UserSettings userSettings;
        /// <summary>
        /// True while the match-day GUI is in any state other than the live feed; SaveData then
        /// stores zero effects and leaves the match team untouched.
        /// </summary>
        private bool isPreMatchConfiguration = false;

        /// <summary>
        /// The order matters here. The mode flag and user data are read first. Calculator.Init
        /// fills Premiere's list before Premiere.Init receives the saved index. The selectors are
        /// restored before the first SaveData, so that call writes the restored values back.
        /// </summary>
        public void Start()
        {
            // handling for prematch
            var matchDayGUIProcessor = SMUtils.Select<MatchDayGUIProcessor>();
            if (matchDayGUIProcessor.currentState != MatchDayMatchLiveFeedView.Instance)
            {
                isPreMatchConfiguration = true;
            }

            userCoach = GameManager.Instance.GetCoachOfCurrentUser();
            userSettings = GameManager.Instance.GetCurrentUser().userSettings;

            Calculator = new TacticsCalculator();
            Calculator.Init(this);

            Commitment.Init(userSettings.CommitmentIndex);
            Tactics.Init();
            // Tactics and TacticsText are set from the same saved technique, so the image and the
            // text start on the same entry.
            Tactics.SetSelector((int)userSettings.SelectedPlayingTechnique);
            Premiere.Init(userSettings.SquadWinPremiumIndex);

            TacticsText.Init();

            TacticsText.SetSelector((int)userSettings.SelectedPlayingTechnique);
           
            SaveData();
            // Every active Button below this object re-saves on click, because
            // GetComponentsInChildren leaves inactive ones out by default. This way each selector
            // change is stored at once.
            foreach (Button button in base.gameObject.GetComponentsInChildren<Button>())
            {
                button.onClick.AddListener(() => { SaveData(); });
                
            }
            
        }

        /// <summary>
        /// Reads all selectors through the calculator and writes them to the user settings. Outside
        /// pre-match configuration it also computes the condition effect and bonus strength. It
        /// then applies strength, technique and commitment to the user's team in the current match
        /// data.
        /// </summary>
        public void SaveData()
        {
            float conditionsEffect = 0;
            float bonusStrength = 0;

            MatchDayData matchDayData = GameManager.Instance.MatchMgr.MatchDayData;
            MatchData matchData = GameManager.Instance.MatchMgr.UserMatchData;

            // In pre-match configuration both values stay 0 and are stored as 0 by SetCommitment.
            if (!isPreMatchConfiguration)
            {
                int newKickerPositionsCount = LineUpHelper.KickerNewPositionsCount;
                conditionsEffect = Calculator.CalculateConditionsEffect();
                bonusStrength = Calculator.CalulcateBonusStrengthTeamEffort(matchDayData, newKickerPositionsCount);
            }
            decimal premiere = Calculator.CalculatePremiere();
            Enums.Tactics.PlayingTechniques calculatedTeamTactics = (Enums.Tactics.PlayingTechniques)Calculator.CalculateTeamTactics();
            int commitmentIndex = Calculator.CalculateCommitmentIndex();
            int squadWinPremiumIndex = Calculator.GetPremiereIndex();

            userSettings.SetCommitment(conditionsEffect, bonusStrength, commitmentIndex);
            userSettings.SetPremiere(premiere, squadWinPremiumIndex);
            userSettings.SelectedPlayingTechnique = calculatedTeamTactics;

            if (!isPreMatchConfiguration)
            {
                // Mathf.RoundToInt rounds halves to the even number, so a bonus of 2.5 becomes 2
                // and 3.5 becomes 4.
                matchData.MatchTeams[matchData.GetUserClubIndex()].SetCurrentLineUpStrength(Mathf.RoundToInt(bonusStrength));
                matchData.MatchTeams[matchData.GetUserClubIndex()].PlayingTechnique = calculatedTeamTactics;
                matchData.MatchTeams[matchData.GetUserClubIndex()].Commitment = (Enums.Tactics.Commitments)commitmentIndex;
            }

        }
    }

    /// <summary>
    /// Placeholder state of the match-day machine: EnterState, ExitState and NextState do nothing.
    /// </summary>
    public class Idle : State<MatchDayGUIProcessor>
    {
        // Singleton
        private static Idle _instance;

        /// <summary>
        /// Only the first instance registers itself; Instance creates it on first access, so every
        /// caller shares one object.
        /// </summary>
        private Idle()
        {
            if (_instance != null) return;
            _instance = this;
        }
        public static Idle Instance
        {
            get
            {
                if (_instance == null)
                    new Idle();

                return _instance;
            }
        }

        public override void EnterState(MatchDayGUIProcessor _owner)
        {
        }

        public void NextState()
        {

        }

        public override void ExitState(MatchDayGUIProcessor _owner)
        {
        }
    }

    public class MatchDayAnnouncementView : State<MatchDayGUIProcessor>
    {
        // Singleton
        private static MatchDayAnnouncementView _instance;
        /// <summary>
        /// Set in EnterState and ExitState; SetupState and SetupButton read the GUI references
        /// through it, so they depend on EnterState having run.
        /// </summary>
        MatchDayGUIProcessor _Owner; // Reference to the StateMachine
        /// <summary>
        /// The spawned announcement GUI, destroyed in ExitState.
        /// </summary>
        GameObject Object;

        User currentUser;
        private MatchDayAnnouncementView()
        {
            if (_instance != null) return;
            _instance = this;
        }
        public static MatchDayAnnouncementView Instance
        {
            get
            {
                if (_instance == null)
                    new MatchDayAnnouncementView();

                return _instance;
            }
        }

        public void InitializeGUI()
        {
            // Spawns the announcement prefab under the owner's anchor.
            Object = GUIUtilities.SpawnGUI(_Owner.GUIRef.MatchDayAnnouncementPrefab, true, _Owner.GUIRef.Anchor);
        }

        void SetupState()
        {
            InitializeGUI();
        }

        /// <summary>
        /// Clearing the listeners first keeps repeated entries from stacking handlers, so one click
        /// starts NextButtonMethod once. The coroutine is started on the GameGUIProcessor's GUIRef
        /// component.
        /// </summary>
        void SetupButton()
        {
            _Owner.GUIRef.NextButton.gameObject.SetActive(true);
            _Owner.GUIRef.NextButton.onClick.RemoveAllListeners();
            _Owner.GUIRef.NextButton.onClick.AddListener(() => { SMUtils.Select<GameGUIProcessor>().Value.GUIRef.StartCoroutine(NextButtonMethod()); });
            _Owner.GUIRef.NextButton.interactable = true;
        }

        /// <summary>
        /// Without auto-calculation, plays the live ambience and waits for the game frame fade-out.
        /// With it, computes the user's match at once, books the result, checks quests and
        /// generates the next day's quests. Either way the machine then switches to the live feed
        /// view.
        /// </summary>
        IEnumerator NextButtonMethod()
        {
            if (!GameManager.Instance.MatchMgr.IsAutoCalculateOn)
            {
                SettingsService.SoundMgr.PlayLiveMatchAmbience();
                yield return SMUtils.Select<GameGUIProcessor>().Value.GUIRef.StartCoroutine(GUIManager.Instance.MainCanvasAnim.FadeOutGameFrameCanvas());
            }
            else
            {
                MatchData userMatchData = GameManager.Instance.MatchMgr.UserClubAutomatedMatchHandling();
                CalculateMatchDependingOnTurnamentType(GameManager.Instance.Calendar.GetCurrentDate(), userMatchData);
                GameManager.Instance.QuestMgr.QuestCompl.OnDemandCompl.CheckNextEnemyQuests(GameManager.Instance.GetCurrentUser().userID, userMatchData);
                // Quests are generated for the following day.
                GameManager.Instance.QuestMgr.GenerateNextEnemyQuests(new CalDate(GameManager.Instance.Calendar.GetCurrentDate().AddDays(1), EventDefinitions.Season.None));
            }
            StateControl.Switch(_Owner.stateMachine, MatchDayMatchLiveFeedView.Instance);
            yield return null;
        }

        /// <summary>
        /// Disables Next until the GUI is set up. If the announcement window is switched off or the
        /// line-up is invalid, it goes to the report view and returns before spawning anything,
        /// computing the match first when auto-calculation is on.
        /// </summary>
        public override void EnterState(MatchDayGUIProcessor _owner)
        {
            SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.ShouldHUDCanvasGroupsBeAdjusted = true;
            _Owner = _owner;

            if (_Owner.GUIRef.NextButton != null)
                _Owner.GUIRef.NextButton.interactable = false;

            GameManager gameManager = GameManager.Instance;
            currentUser = gameManager.GetCurrentUser();

            // Skip state when match day announcement is off in settings
            if (SkipState() || !GameManager.Instance.MatchMgr.IsLineUpValid)
            {
                // Same processing as the auto-calculation branch of NextButtonMethod, since this
                // path never shows the Next button.
                if (GameManager.Instance.MatchMgr.IsAutoCalculateOn)
                {
                    MatchData userMatchData = GameManager.Instance.MatchMgr.UserClubAutomatedMatchHandling();
                    CalculateMatchDependingOnTurnamentType(GameManager.Instance.Calendar.GetCurrentDate(), userMatchData);
                    GameManager.Instance.QuestMgr.QuestCompl.OnDemandCompl.CheckNextEnemyQuests(GameManager.Instance.GetCurrentUser().userID, userMatchData);
                    GameManager.Instance.QuestMgr.GenerateNextEnemyQuests(new CalDate(GameManager.Instance.Calendar.GetCurrentDate().AddDays(1), EventDefinitions.Season.None));
                }
                // The skip path leads to the report view, whereas the Next button leads to the
                // live feed view.
                _Owner.stateMachine.ChangeState(MatchDayReportView.Instance);
                return;
            }

            SetupState();
            SetupButton();
        }

        public override void ExitState(MatchDayGUIProcessor _owner)
        {
            _Owner = _owner;
            // Destroys the GUI spawned by the latest SetupState.
            UnityEngine.Object.Destroy(Object);
            
            
        }
        bool SkipState()
        {
            // True when the current user's MatchAnnouncement window option is off; currentUser is
            // set in EnterState, so this call must come after it.
            return !currentUser.userSettings.MatchDayWindowOptions[Enums.Users.Settings.MatchDayWindows.MatchAnnouncement];
        }

        /// <summary>
        /// Books the computed match according to the calendar event of the current date. League and
        /// relegation matches go to the current league. Cup matches update the latest statistics,
        /// standings, the winner's reached round and the temporary winner, then mark the ranking
        /// computed. Friendlies only add statistics, and any other event records nothing.
        /// </summary>
        void CalculateMatchDependingOnTurnamentType(CalDate currentDate, MatchData userMatchData)
        {
            switch (currentDate.Event)
            {
                case EventDefinitions.Season.MatchLeague:
                case EventDefinitions.Season.MatchRelegation:
                    currentUser.currentClub.CurrentLeague.AddResult(userMatchData, currentDate);
                    break;
                case EventDefinitions.Season.MatchNatCup:
                    NatCup natCup = currentUser.currentClub.CurrentNatCup;
                    // Clubs[0] and Clubs[1] are paired as the two sides and filed under the cup's
                    // last match-day count.
                    natCup.LatestStatistics.AddStatistics(natCup.GetLastMatchDayCount(), new KeyValuePair<Club, Club>(userMatchData.Clubs[0], userMatchData.Clubs[1]), userMatchData);
                    natCup.LatestStatistics.UpdateStandings(userMatchData);
                    natCup.GetLastMatchDayCount();
                    natCup.ClubReachedRound[userMatchData.Winner] += 1;
                    natCup.TemporaryWinnersPerMatch.Add(natCup.userMatchIndex, userMatchData.Winner);
                    natCup.MarkRankingAsComputed();
                    break;
                case EventDefinitions.Season.MatchAmCup:
                    AmCup amCup = currentUser.currentClub.CurrentAMCup;
                    amCup.LatestStatistics.AddStatistics(amCup.GetLastMatchDayCount(), new KeyValuePair<Club, Club>(userMatchData.Clubs[0], userMatchData.Clubs[1]), userMatchData);
                    amCup.LatestStatistics.UpdateStandings(userMatchData);
                    amCup.ClubReachedRound[userMatchData.Winner] += 1;
                    amCup.TemporaryWinnersPerMatch.Add(amCup.userMatchIndex, userMatchData.Winner);
                    amCup.MarkRankingAsComputed();

                    break;
                case EventDefinitions.Season.MatchFriendly:
                    GameManager.Instance.CompetitionMgr.FriendlyMatchManager.Statistics.AddStatistics(new KeyValuePair<Club, Club>(userMatchData.Clubs[0], userMatchData.Clubs[1]), userMatchData);
                    break;
            }
        }
    }

}
