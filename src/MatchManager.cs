/*
 * Runs match results through MatchAutoCalculation and keeps the user's pending match and UI flags.
 * Its services (training, transfers, core data, calendar, injuries and the user club) are resolved
 * lazily: each Check method fills a field from GameManager.Instance only while it is null, and
 * each Override method sets it directly, so an override made before a Check survives. ComputeMatch
 * resolves every service, builds a MatchData and hands it to the calculator, while
 * SetUserMatchData only stores the user's match for UserClubAutomatedMatchHandling to compute
 * later. Awake must have run first, since it creates the calculator.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;


#pragma warning disable CC0021
public class MatchManager : MonoBehaviour, ITestableUserClub, ITestableInjuryManager, ITestableCalendarManager, ITestableTrainingManager, ITestableTrainingManager2, ITestableTransferSystem
{
    public MatchAutoCalculation AutoCalculator;
    public MatchData UserMatchData;
    
    /// <summary>
    /// Whether or not the manager option for auto calculation of matches is on
    /// </summary>
    public bool IsAutoCalculateOn = true;
    /// <summary>
    /// These service fields are filled by the matching Check or Override method and stay null until
    /// then.
    /// </summary>
    private TrainingCampManager TMgr;
    private TrainingManager2 TMgr2;
    private TransferSystem TransferSys;
    private CoreData Data;
    private CalendarManager Calendar;
    public MatchDayData MatchDayData;
    public TextMode TextModeManager;
    private Club userClub;
    private InjuryManager injuryManager;

    /// <summary>
    /// Used for live match only to block user from hitting KO when the lineup is invalid
    /// </summary>
    public bool IsLineUpValid;
    /// <summary>
    /// Within this class it is only cleared, by OnTurnEnd on match events.
    /// </summary>
    public bool IsMatchDataForNextPairingUIAvailable;


    public MatchData ComputeMatch(KeyValuePair<Club, Club> Pairing, int MatchDayIndex, bool trackable, RulesStore.LeagueID competitionType, 
        LeaguesV2.ICompetitionBase competition, bool allowDraw = true, StadiumSpace.Stadium stadion = null)
    {
        CheckUserClub();
        CheckInjuryManager();
        CheckCalendarManager();
        CheckTrainingManager();
        CheckTrainingManager2();
        CheckTransferSystem();
        CheckData();

        // The pairing's key is passed as the first club and its value as the second, with both
        // numeric arguments starting at 0.
        MatchData standing = new MatchData(Pairing.Key, Pairing.Value, trackable, competitionType, 0, 0, allowDraw, competition, MatchDayIndex);
        // Each match computed here takes the NPC path, which passes no MatchDayData.
        return NPCHandling(standing, stadion);
    }

    public void SetUserMatchData(KeyValuePair<Club, Club> Pairing, int MatchDayIndex, bool trackable, RulesStore.LeagueID competitionType, 
        LeaguesV2.ICompetitionBase competition, bool allowDraw = true, StadiumSpace.Stadium stadion = null)
    {
        // Only stores the match; no service is resolved and nothing is calculated until
        // UserClubAutomatedMatchHandling runs.
        MatchData standing = new MatchData(Pairing.Key, Pairing.Value, trackable, competitionType, 0, 0, allowDraw, competition, MatchDayIndex);
        UserMatchData = standing;
    }

    /// <summary>
    /// Compute match standings
    /// calculate one and two home and away teams where needed
    /// </summary>
    /// <returns>Match Standing</returns>
    private MatchData UserClubHandling(MatchData standing, StadiumSpace.Stadium stadion)
    {
        this.UserMatchData = standing;
        if (!IsLineUpValid && !this.IsAutoCalculateOn) // when the lineup is incorrect, we force an autocalc
        {
            return AutoCalculator.CalcMatch(TMgr2, TMgr, TransferSys, Data, Calendar, standing, userClub, injuryManager, this.MatchDayData, this, stadion);
        }

        // Reached only with a valid lineup: with auto calculation off, the match comes back
        // uncalculated, exactly as built.
        if (!this.IsAutoCalculateOn)
        {
            return standing;
        }

        // Auto calculation is on here, whatever the lineup state.
        return AutoCalculator.CalcMatch(TMgr2, TMgr, TransferSys, Data, Calendar, standing, userClub, injuryManager, this.MatchDayData, this, stadion);
    } 

    public MatchData UserClubAutomatedMatchHandling()
    {
        // Only three services are resolved here; TMgr, Data, Calendar and injuryManager are passed
        // as they stand, and UserMatchData must already be set.
        CheckUserClub();
        CheckTrainingManager2();
        CheckTransferSystem();
        
        return AutoCalculator.CalcMatch(TMgr2, TMgr, TransferSys, Data, Calendar, this.UserMatchData, userClub, injuryManager, this.MatchDayData, this, null);
    }
    
    /// <returns>Match Standing</returns>
    /// <param name="standing">Standing.</param>
    private MatchData NPCHandling(MatchData standing, StadiumSpace.Stadium stadion)
    {

        // Passes null where the user paths pass MatchDayData.
        return AutoCalculator.CalcMatch(TMgr2, TMgr, TransferSys, Data, Calendar, standing, userClub, injuryManager, null, this, stadion);
        
    }

    /// <summary>
    /// Used at the end of the turn to be sure it's ready for the game sim or just auto-calculation
    /// </summary>
    public void OnTurnEnd(bool autoCalcOption, CalDate currentDate)
    {
        // UserClubHandling reads this value to choose between calculating and returning the match
        // as built.
        this.IsAutoCalculateOn = autoCalcOption;

        ResetValueForUIPairing(currentDate);
    }

    /// <summary>
    /// Checks if the UIPairing manager will suffice for lowerleagues at the middle and end of the season
    /// </summary>
    private void ResetValueForUIPairing(CalDate date)
    {
        // Only the event of the date decides the outcome.
        var matchType = date.Event;


        // The match events clear the next-pairing UI flag; any other event leaves it as it is.
        switch (matchType)
        {
            case EventDefinitions.Season.MatchLeague:
            case EventDefinitions.Season.MatchAmCup:
            case EventDefinitions.Season.MatchFriendly:
            case EventDefinitions.Season.MatchCupGroupSec:
            case EventDefinitions.Season.MatchCupFinalsFir:
            case EventDefinitions.Season.MatchCupFinalsSec:
            case EventDefinitions.Season.MatchNatCup:
            case EventDefinitions.Season.MatchRelegation:
                this.IsMatchDataForNextPairingUIAvailable = false;
                break;
            default:
                return;
        }
    }

    private void Awake()
    {
        // Unity calls Awake once when the component loads, so the calculator exists before other
        // components' Start methods can call ComputeMatch.
        AutoCalculator = new MatchAutoCalculation();
        this.MatchDayData = new MatchDayData();
        this.TextModeManager = new TextMode();
        // The script resource is loaded once, here.
        this.TextModeManager.LoadScriptResource();
    }

    public void OverrideUserClub(Club club)
    {
        this.userClub = club;
    }

    public void CheckUserClub()
    {
        // Fills the field only when it is empty, so a club set through OverrideUserClub is kept.
        if (this.userClub == null)
        {
            this.userClub = GameManager.Instance.GetClubOfCurrentUser();
        }
    }

    public void OverrideInjuryManager(InjuryManager injMan)
    {
        this.injuryManager = injMan;
    }

    public void CheckTransferSystem()
    {
        if (this.TransferSys == null)
        {
            this.TransferSys = GameManager.Instance.TransferSys;
        }
    }

    public void OverrideTransferSystem(TransferSystem transferSys)
    {
        this.TransferSys = transferSys;
    }

    public void CheckTrainingManager2()
    {
        if (this.TMgr2 == null)
        {
            this.TMgr2 = GameManager.Instance.TrainingMgr2;
        }
    }

    public void OverrideTrainingManager2(TrainingManager2 tMgr2)
    {
        this.TMgr2 = tMgr2;
    }

    public void CheckTrainingManager()
    {
        if (this.TMgr == null)
        {
            this.TMgr = GameManager.Instance.TrainingCampMgr;
        }
    }

    public void OverrideTrainingManager(TrainingCampManager tMgr)
    {
        this.TMgr = tMgr;
    }

    private void CheckData()
    {
        if (this.Data == null)
        {
            this.Data = GameManager.Instance.Data;
        }
    }

    public void OverrideData(CoreData data)
    {
        this.Data = data;
    }

    public void CheckInjuryManager()
    {
        if (this.injuryManager == null)
        {
            this.injuryManager = GameManager.Instance.InjuryMgr;
        }
    }

    public void OverrideCalendarManager(CalendarManager calMan)
    {
        this.Calendar = calMan;
    }

    public void CheckCalendarManager()
    {
        if (this.Calendar == null)
        {
            this.Calendar = GameManager.Instance.Calendar;
        }
    }

    private void Update()
    {
    }
}
