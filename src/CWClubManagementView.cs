/*
 * Builds and keeps current a club management screen that shows chairman trust, the coach's
 * contract, seasonal goals, club assets, reputation and license status. Start caches the current
 * user and quest manager, hides every goal icon, fills each panel once and wires the contract and
 * license buttons; Update then refreshes only the renewal button and the contract duration text
 * each frame. Chairman trust feeds both the mood face and labels and the contract extension
 * decision, which combines trust, a per-chairman-type modifier and week-based month counts.
 * Cancelling a contract lowers trust through a confirmation pop-up callback and then redraws the
 * chairman panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Career.Quest;
using Enums;
using Enums.Club;
using Enums.Negotiation;
using Enums.Negotiation.Mood;
using Enums.Negotiation.UI;
using TMPro;
using StateMachines;
using UnityEngine;
using UnityEngine.UI;

public class CWClubManagementView : MonoBehaviour
{
    /// <summary>
    /// Chairman panel widgets; Graph bundles the trust history bar graph with the colours passed to
    /// it.
    /// </summary>
    [Header("Chairman")]
    [SerializeField] private Image ChairmanImage;
    [SerializeField] private TextMeshProUGUI ChairmanFeedback;
    [SerializeField] private TextMeshProUGUI ChairmanTrust;
    [SerializeField] private TextMeshProUGUI ChairmanState;
    [SerializeField] private GraphSettings Graph;

    [Space]
    [SerializeField] private TextMeshProUGUI ContractDuration;
    [SerializeField] private TextMeshProUGUI ContractRenewalFeedback;
    [SerializeField] private Button ContractRenewal;


    [SerializeField] private Button ContractCancelation;

    /// <summary>
    /// Colours that GetColoredText wraps around goal progress text, chosen by ProgressType.
    /// </summary>
    [Header("Seasonal Goals")]
    [SerializeField] private Color CompleteColor = Color.green;
    [SerializeField] private Color InProgressColor = Color.yellow;
    [SerializeField] private Color FailedColor = Color.red;

    [Space]
    [SerializeField] private TextMeshProUGUI LeagueGoal;
    [SerializeField] private TextMeshProUGUI LeagueGoalProgress;
    /// <summary>
    /// Each icon list is indexed by the numeric value of ProgressType: SetIcon activates only the
    /// icon at that index.
    /// </summary>
    [SerializeField] private List<GameObject> LeagueGoalProgressIcons = new List<GameObject>();

    [Space]
    [SerializeField] private TextMeshProUGUI NationalCupGoal;
    [SerializeField] private TextMeshProUGUI NationalCupGoalProgress;
    [SerializeField] private List<GameObject> NatCupProgressIcons = new List<GameObject>();
    
    [Space]
    [SerializeField] private TextMeshProUGUI InternationalCupGoal;
    [SerializeField] private TextMeshProUGUI InternationalCupGoalProgress;
    [SerializeField] private List<GameObject> InternationalCupProgressIcons = new List<GameObject>();
    
    [Header("Club Asstes")]
    [SerializeField] private TextMeshProUGUI SquadWorth;
    [SerializeField] private TextMeshProUGUI BuildingWorth;
    [SerializeField] private TextMeshProUGUI Funds;
    [SerializeField] private TextMeshProUGUI CurrentCredit;
    [SerializeField] private TextMeshProUGUI FullWorth;

    [Header("Reputation and Licenses")]
    [SerializeField] private TextMeshProUGUI Popularity;
    [SerializeField] private TextMeshProUGUI LicenseStatus;

    [Header("GDD OPTIONAL")]
    [SerializeField] private Button LicenseRequirements;
    [SerializeField] private GameObject LicenseRequirementsPrefab;
    
    /// <summary>
    /// Cached in Start, so every method except IsRealManagerCareer assumes Start has already run.
    /// </summary>
    private User CurrentUser;
    private QuestManager QuestManager;
    /// <summary>
    /// Reads the game mode from GameManager on every access rather than from the cached
    /// CurrentUser.
    /// </summary>
    private bool IsRealManagerCareer 
    {
        get
        {
            return GameManager.Instance.GetCurrentUser().CurrentGameMode == User.GameMode.RealManagerCareer ? true : false;
        }

    }
    private void Start()
    {
        
        // Registers this view as ClubManagementRef on the club state of the selected
        // GameGUIProcessor's owner.
        SMUtils.Select<GameGUIProcessor>().Owner.ClubProc.Value.ClubManagementRef = this;

        CurrentUser = GameManager.Instance.GetCurrentUser();
        QuestManager = GameManager.Instance.QuestMgr;

        // Icons are hidden before the goal setup, so any goal that never calls SetIcon, such as
        // the international cup, keeps all its icons off.
        DisableQuestProgressIcons();
        SetupSeasonQuestElements();
        SetupClubMarketworth();
        SetupChairmenTrust();

        
        // Outside the real manager career, Update never overwrites this text, so the
        // infinite-duration phrase stays.
        if (!IsRealManagerCareer)
        {
            ContractDuration.text = SettingsService.GetLocalizedText("ClubManagement_InfiniteContractDuration", LocalizationManager.Category.Phrases);
        }

        
        // Set once here; unlike the renewal button, this feedback is not refreshed in Update.
        ContractRenewalFeedback.text = !IsRealManagerCareer ? SettingsService.GetLocalizedText("ClubManagement_OnlyActiveInRealCareer", LocalizationManager.Category.Phrases) : GetClubInterestString();

        
        SetReputationAndLicenseText();
        // One cancellation try per calendar month: CancelContract stores the month, and on
        // reopening the button stays off until the month changes.
        ContractCancelation.interactable = CurrentUser.MonthOfLastContractCancellationTry != GameManager.Instance.Calendar.GetCurrentMonth() && IsRealManagerCareer ? true : false;
        ContractRenewal.onClick.AddListener(StartRenegotiation);
        ContractCancelation.onClick.AddListener(CancelContract);

        LicenseRequirements.interactable = false;
        LicenseRequirements.onClick.AddListener(ShowLicenseRequirementsPopUp);
    }

    private void Update()
    {
        // The && short-circuits, so the willingness check, which reads the current contract, only
        // runs in the real manager career.
        ContractRenewal.interactable = IsRealManagerCareer && GetWillingnessToExtend() == ContractExtensionWillingnes.Willing ? true : false;
       

        if (IsRealManagerCareer)
        {
            // EndDate is formatted as a short date ("d") into the XXX slot, and a second line is
            // added when OptionForClub is positive; without a contract the text is cleared.
            ContractDuration.text = GameManager.Instance.GetCoachOfCurrentUser().CurrentContract != null
                ? SettingsService.GetLocalizedPhrase("ClubManagement_ContractDuration").Replace("XXX", GameManager.Instance.GetCoachOfCurrentUser().CurrentContract.EndDate.ToString("d")) + (GameManager.Instance.GetCoachOfCurrentUser().CurrentContract.OptionForClub > 0 ? "\n" + SettingsService.GetLocalizedPhrase("ClubManagement_ContractOptionAvailable") : "")
                : "";
        }

    }

    /// <summary>
    /// Calculates an initial club offer for the current club and coach and hands it to the
    /// negotiation manager to open the negotiation.
    /// </summary>
    private void StartRenegotiation()
    {

        //Creating Initial Contract Offer
        ClubOfferCalculator concrete = new ClubOfferCalculator();
        ClubOffer newOffer = concrete.CalcualteInitialClubOffer(CurrentUser.currentClub, CurrentUser.UserCoach);
        
        //set the negotiation partner and contract

        GameManager.Instance.NegotiationMgr.SetupAndInitializeCoachNegotiation(CurrentUser.currentClub, CurrentUser.UserCoach, newOffer, null, true);
    }

    /// <summary>
    /// The month is recorded and the button disabled before the pop-up opens, so the try counts
    /// even if the user declines.
    /// </summary>
    private void CancelContract()
    {
        CurrentUser.MonthOfLastContractCancellationTry = GameManager.Instance.Calendar.GetCurrentMonth();
        ContractCancelation.interactable = false;

        ShowQuitConfirmationPopUp();
    }

    private void ShowQuitConfirmationPopUp()
    {
        // Trust points removed when the user confirms; the result is clamped to 45–100, so 48
        // becomes 43 and then 45.
        var trustMalus = 5;

        var cQCC = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.CoachContractCancelationConfirmationPopUp).GetComponent<CoachQuitConfirmationPopUp>();
        cQCC.Init(true);

        // Trust changes only inside this callback, and only when the user accepts.
        cQCC.OnUserSelection.AddListener((userAccepted) =>
        {
            if (userAccepted)
            {
                GameManager.Instance.GetClubOfCurrentUser().Chairmen.ChairmenTrust -= trustMalus;
                GameManager.Instance.GetClubOfCurrentUser().Chairmen.ChairmenTrust = Mathf.Clamp(GameManager.Instance.GetClubOfCurrentUser().Chairmen.ChairmenTrust, 45, 100);

                // Refreshes the chairman labels and graph with the lowered trust, then spawns the
                // second pop-up.
                UpdateChairmenTrust();
                ShowDeclinedPopUp();
            }

        });

        return;
    }

    /// <summary>
    /// Three levels of club interest in extending the contract; GetClubInterestString and the
    /// renewal button both read them.
    /// </summary>
    private enum ContractExtensionWillingnes
    {
        Unwilling,
        SlightlyUnwilling,
        Willing
    }

    /// <summary>
    /// Maps the willingness level to its phrase, falling back to the not-interested phrase for any
    /// other value.
    /// </summary>
    private string GetClubInterestString()
    {
        switch (GetWillingnessToExtend())
        {
            case ContractExtensionWillingnes.Unwilling:
                return SettingsService.GetLocalizedPhrase("ClubManagement_ContractExtNotInterested");
            case ContractExtensionWillingnes.SlightlyUnwilling:
                return SettingsService.GetLocalizedPhrase("ClubManagement_ContractExtSomewhatInterested");
            case ContractExtensionWillingnes.Willing:
                return SettingsService.GetLocalizedPhrase("ClubManagement_ContractExtInterested");
            default:
                return SettingsService.GetLocalizedPhrase("ClubManagement_ContractExtNotInterested");
        }
    }

    private ContractExtensionWillingnes GetWillingnessToExtend()
    {
        // Months are approximated as whole weeks divided by 4 with integer division, so 55 days
        // gives 7 weeks and then 1 month, and 27 days gives 0. A contract with no recorded
        // renegotiation passes the month checks, so only trust and duration decide.
        var monthsSinceLastRenegotiation = GameManager.Instance.GetCoachOfCurrentUser().CurrentContract.LastRenegotiationAttempt == null? int.MaxValue : (GameManager.Instance.Calendar.GetCurrentDate().GetDateTime() - GameManager.Instance.GetCoachOfCurrentUser().CurrentContract.LastRenegotiationAttempt.GetDateTime()).Days / 7 / 4;
        // Zero whole months, meaning under 28 days, blocks renegotiation outright.
        if (monthsSinceLastRenegotiation < 1)
        {
            //Cant renegotiate twice in the same month
            return ContractExtensionWillingnes.Unwilling;
        }

       
        var trustValue = GameManager.Instance.GetClubOfCurrentUser().Chairmen.ChairmenTrust;
        // Willing therefore needs trust of at least 65, at least six week-based months since the
        // last attempt (or none recorded) and a passing duration check; for example trust 70 with
        // a Loyal chairman gives 30 after the modifier, so the result is Willing.
        if (trustValue < 65 || monthsSinceLastRenegotiation < 6)
        {
            //not willing, choose refusing option
            return ContractExtensionWillingnes.Unwilling;
            
        }
        else if (trustValue >= 65 && !ContractRemainingDurationCheck())
        {
            //somewhat willing, increase option chance but dont guarantee success
            return ContractExtensionWillingnes.SlightlyUnwilling;
            
        }
        else if (trustValue >= 65 && ContractRemainingDurationCheck())
        {
            //option should be willingly accepted
            return ContractExtensionWillingnes.Willing;
        }

        return ContractExtensionWillingnes.Unwilling;
    }

    /// <summary>
    /// Per-type offset subtracted from trust in ContractRemainingDurationCheck, rising by 5 from 35
    /// (Undemanding) to 65 (PowderKeg); any other type uses 35.
    /// </summary>
    private int GetTrustModifier()
    {
        switch (GameManager.Instance.GetClubOfCurrentUser().Chairmen.ChairmenCharacter)
        {
            case ChairmenType.Undemanding:
                return 35;
            case ChairmenType.Loyal:
                return 40;
            case ChairmenType.Sovereign:
                return 45;
            case ChairmenType.Normal:
                return 50;
            case ChairmenType.Nervous:
                return 55;
            case ChairmenType.EjectionSeat:
                return 60;
            case ChairmenType.PowderKeg:
                return 65;
            default:
                return 35;
        }
    }

    /// <summary>
    /// Allows extension based on trust minus the chairman modifier and the months left on the
    /// contract, using the same week-based month count.
    /// </summary>
    private bool ContractRemainingDurationCheck()
    {
        // Days are truncated toward zero, so a contract that ended 20 days ago counts as 0 months
        // and falls under every "<= 3" check.
        var monthsUntilContractEnd = (GameManager.Instance.GetCoachOfCurrentUser().CurrentContract.EndDate.GetDateTime() - GameManager.Instance.Calendar.GetCurrentDate().GetDateTime()).Days / 7 / 4;
        var trustUsedInDecision = GameManager.Instance.GetClubOfCurrentUser().Chairmen.ChairmenTrust - GetTrustModifier();
        // Bands of adjusted trust: above 10 always passes; 6 to 10 passes within 12 months of the
        // end; -5 to 5 within 6 months; -10 to -6 within 3 months; below -10 never passes.
        // Example: trust 55 with a Normal chairman gives 5, so it passes only with 6 or fewer
        // months left.
        if (trustUsedInDecision > 10)
        {
            return true;
        }
        else if (trustUsedInDecision > 5 && trustUsedInDecision <= 10)
        {
            if (monthsUntilContractEnd <= 3) return true;
            if (monthsUntilContractEnd <= 6) return true;
            if (monthsUntilContractEnd <= 12) return true;
            return false;
        }
        else if (trustUsedInDecision >= -5 && trustUsedInDecision <= 5)
        {
            if (monthsUntilContractEnd <= 3) return true;
            if (monthsUntilContractEnd <= 6) return true;
            if (monthsUntilContractEnd <= 12) return false;
            return false;
        }
        else if (trustUsedInDecision >= -10 && trustUsedInDecision < -5)
        {
            if (monthsUntilContractEnd <= 3) return true;
            if (monthsUntilContractEnd <= 6) return false;
            if (monthsUntilContractEnd <= 12) return false;
            return false;
        }

        return false;
    }

    /// <summary>
    /// Spawns the same cancellation prefab again, this time initialised with false.
    /// </summary>
    private void ShowDeclinedPopUp()
    {
        GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.CoachContractCancelationConfirmationPopUp)
            .GetComponent<CoachQuitConfirmationPopUp>().Init(false);
    }

    /// <summary>
    /// Decides whether the club agrees to end the contract early, depending on the chairman type
    /// and the months counted against the contract start date.
    /// </summary>
    private bool ClubAllowsContractCancellation()
    {
        // With no recorded cancellation attempt this counts as 0 months, so the check below
        // returns false straight away.
        var monthsSinceLastRenewal = GameManager.Instance.GetCoachOfCurrentUser().CurrentContract.LastCancellationAttempt == null? 0 : (GameManager.Instance.GetCoachOfCurrentUser().CurrentContract.LastCancellationAttempt.GetDateTime() - GameManager.Instance.Calendar.GetCurrentDate().GetDateTime()).Days / 7 / 4;
        if (monthsSinceLastRenewal <= 1) return false;
        
        // The attempt date is stored before the type check, so a refusal still counts as an
        // attempt.
        GameManager.Instance.GetCoachOfCurrentUser().CurrentContract.LastCancellationAttempt = GameManager.Instance.Calendar.GetCurrentDate();
        
        var chairmenType = GameManager.Instance.GetClubOfCurrentUser().Chairmen.ChairmenCharacter;
        var monthsTilStart = (GameManager.Instance.GetCoachOfCurrentUser().CurrentContract.StartDate.GetDateTime() - GameManager.Instance.Calendar.GetCurrentDate().GetDateTime()).Days / 7 / 4;
        
        // Required month counts fall from 12 (Undemanding) in steps of 2 down to 2 (EjectionSeat);
        // PowderKeg always agrees and unknown types never do.
        switch (chairmenType)
        {
            case ChairmenType.Undemanding:
                return monthsTilStart >= 12;
            case ChairmenType.Loyal:
                return monthsTilStart >= 10;
            case ChairmenType.Sovereign:
                return monthsTilStart >= 8;
            case ChairmenType.Normal:
                return monthsTilStart >= 6;
            case ChairmenType.Nervous:
                return monthsTilStart >= 4;
            case ChairmenType.EjectionSeat:
                return monthsTilStart >= 2;
            case ChairmenType.PowderKeg:
                return true;
            default:
                return false;
        }
    }

    private void SetReputationAndLicenseText()
    {
        var reputationLocaKey = GetReputationLocaKey(CurrentUser.currentClub.CurrentTotalReputation);
        // Only the lowest band, reputation below 1, has its XXX slot filled with the club name.
        var reputationText = CurrentUser.currentClub.CurrentTotalReputation < 1 ? SettingsService.GetLocalizedText(reputationLocaKey, LocalizationManager.Category.Phrases).Replace("XXX", CurrentUser.currentClub.Name) : SettingsService.GetLocalizedText(reputationLocaKey, LocalizationManager.Category.Phrases);
        Popularity.text = reputationText + ".";

        // The license line always shows the not-at-risk phrase.
        LicenseStatus.text = SettingsService.GetLocalizedText("ClubManagement_License_NotAtRisk", LocalizationManager.Category.Phrases) + ".";
    }

    /// <summary>
    /// The mood band from trust picks both the chairman's face sprite and the feedback phrase.
    /// </summary>
    private void SetupChairmenTrust()
    {
        var chairmen = CurrentUser.currentClub.Chairmen;
        var stateOfChairmen = GetStateOfChairmen(chairmen.ChairmenTrust);

        ChairmanImage.overrideSprite = GameDesignData.NewNegotiationConfigs.GetMorphFace(MorphFaceType.President, MorphFaceGender.Male, stateOfChairmen);
        ChairmanFeedback.text = SettingsService.GetLocalizedText(GetChairmenCurrentTrustLocaKey(stateOfChairmen), LocalizationManager.Category.Phrases);
        ChairmanTrust.text = chairmen.ChairmenTrust + "%";
        ChairmanState.text = SettingsService.GetLocalizedText(GetChairmenCharacterLocaKey(chairmen.ChairmenCharacter), LocalizationManager.Category.Words);

        // The first call builds the graph from the trust history; later calls only update the
        // existing bars.
        if (!Graph.Graph.Initialized)
        {
            Graph.Graph.Init(chairmen.TrustHistory.ToList(), 12, 100, " %");
        }
        else
        {
            Graph.Graph.UpdateAllBars(chairmen.TrustHistory.ToList());
        }

        Graph.Graph.SetLerpColors(Graph.lowColor, Graph.highColor, Graph.lowGradientColor, Graph.highGradientColor);
    }
    /// <summary>
    /// Same label refresh as SetupChairmenTrust, but it only updates bars, so it relies on Start
    /// having already initialised the graph.
    /// </summary>
    private void UpdateChairmenTrust()
    {
        var chairmen = CurrentUser.currentClub.Chairmen;
        var stateOfChairmen = GetStateOfChairmen(chairmen.ChairmenTrust);

        ChairmanImage.overrideSprite = GameDesignData.NewNegotiationConfigs.GetMorphFace(MorphFaceType.President, MorphFaceGender.Male, stateOfChairmen);
        ChairmanFeedback.text = SettingsService.GetLocalizedText(GetChairmenCurrentTrustLocaKey(stateOfChairmen), LocalizationManager.Category.Phrases);
        ChairmanTrust.text = chairmen.ChairmenTrust + "%";
        ChairmanState.text = SettingsService.GetLocalizedText(GetChairmenCharacterLocaKey(chairmen.ChairmenCharacter), LocalizationManager.Category.Words);

        Graph.Graph.UpdateAllBars(chairmen.TrustHistory.ToList());
    }

    /// <summary>
    /// Inspector-editable group of the bar graph and its low and high bar and gradient colours.
    /// </summary>
    [Serializable]
    private struct GraphSettings
    {
        public BarGraph Graph;
        public Color lowColor;
        public Color highColor;
        public Color lowGradientColor;
        public Color highGradientColor;
    }


    private void SetupSeasonQuestElements()
    {
        var leagueProgress = QuestManager.QuestProgressCheck.GetSeasonLeagueGoalProgressType(CurrentUser);
        LeagueGoal.text = QuestManager.GetSeasonalObjective(CurrentUser, QuestContentTypes.SeasonLeague);
        LeagueGoalProgress.text = SetCurrentLeaguePlacementText(CurrentUser.currentClub, leagueProgress);
        SetIcon(GoalType.League, leagueProgress);
        
        // Progress is read even when the club has no national cup, and the icon below is still set
        // from it.
        var natCupProgress =  QuestManager.QuestProgressCheck.GetNatCupGoalProgressType(CurrentUser);
        if (CurrentUser.currentClub.CurrentNatCup == null)
        {
            NationalCupGoalProgress.text = "-";
            NationalCupGoal.text = SettingsService.GetLocalizedText("NotQualified", LocalizationManager.Category.Words);
        }
        else
        {
            NationalCupGoal.text =  QuestManager.GetSeasonalObjective(CurrentUser, QuestContentTypes.SeasonNational);
            // Only reached when CurrentNatCup is set, which the cup text helpers depend on.
            NationalCupGoalProgress.text = SetCurrentNatCupPlacementText(CurrentUser.currentClub.GetSquad(Club.SquadType.Professional), natCupProgress);
        }
        SetIcon(GoalType.NatCup, natCupProgress);
        
        // International goals always show "not qualified" and a dash, and their icons stay hidden.
        InternationalCupGoal.text = SettingsService.GetLocalizedText("NotQualified", LocalizationManager.Category.Words);
        InternationalCupGoalProgress.text = "-";
    }

    private void SetupClubMarketworth()
    {
        var clubSquadMarketworth = CurrentUser.currentClub.GetClubKickerMarketworth(Club.SquadType.Professional);
        var clubInfrastructure = CurrentUser.currentClub.GetClubInfrastructureMarketworth();

        // decimal.Round with no mode rounds half to even, so 2.5 becomes 2; the rounded values
        // also feed the full worth total.
        clubSquadMarketworth = decimal.Round(clubSquadMarketworth);
        clubInfrastructure = decimal.Round(clubInfrastructure);

        SquadWorth.text = GUIUtilities.ConvertDecimalToStringNoCents(clubSquadMarketworth);
        BuildingWorth.text = GUIUtilities.ConvertDecimalToStringNoCents(clubInfrastructure);
        Funds.text = GUIUtilities.ConvertDecimalToStringNoCents(GameManager.Instance.Finances.Balance);

        

        string credit = GUIUtilities.ConvertDecimalToStringNoCents(GameManager.Instance.Finances.GetCurrentCredit());
        // Positive credit is shown with a leading "- ", marking it as owed.
        CurrentCredit.text = GameManager.Instance.Finances.GetCurrentCredit() > 0 ? "- " + credit : credit;

        // Squad + buildings + balance − credit; for example 1,000,000 + 500,000 + 200,000 −
        // 300,000 shows 1,400,000. The balance is added without rounding.
        FullWorth.text = GUIUtilities.ConvertDecimalToStringNoCents(clubSquadMarketworth + clubInfrastructure + GameManager.Instance.Finances.Balance - GameManager.Instance.Finances.GetCurrentCredit());

        
    }

    private string SetCurrentLeaguePlacementText(Club userClub, ProgressType progress)
    {
        // XXX becomes the current league rank and YYY the quest manager's text for that rank in
        // this nation and league.
        var leaguePlacementText = SettingsService.GetLocalizedText("ClubManagement_SeasonalQuest_LeaguePlacement", LocalizationManager.Category.Phrases).Replace("XXX", userClub.CurrentRankInLeague.ToString()).Replace("YYY", GameManager.Instance.QuestMgr.GetQuestTextForCurrentLeaguePlacement(userClub.CurrentRankInLeague, userClub.NationID, userClub.CurrentLeague.GetLeagueID()));

        return GetColoredText(progress, leaguePlacementText);
    }

    private string SetCurrentNatCupPlacementText(Squad userSquad, ProgressType progress)
    {
        // The status phrase is chosen by GetCupRoundStatusLocaKey, and its XXX slot is filled with
        // the localized name of the round the club reached.
        var cupRoundText = SettingsService.GetLocalizedText(GetCupRoundStatusLocaKey(CurrentUser), LocalizationManager.Category.Phrases)
        .Replace("XXX", SettingsService.GetLocalizedText(GetCupRoundLocaKey(userSquad.CurrentNatCup.ClubReachedRound[userSquad.OwningClub]), LocalizationManager.Category.Words));

        return GetColoredText(progress, cupRoundText);
    }


    /// <summary>
    /// Wraps text in a TextMeshPro rich-text colour tag; green becomes
    /// "&lt;color=#00FF00&gt;text&lt;/color&gt;". Any unknown progress value uses the failed
    /// colour.
    /// </summary>
    private string GetColoredText(ProgressType progress, string text)
    {
        Color color;
        switch (progress)
        {
            case ProgressType.Complete:
                color = CompleteColor;
                break;
            case ProgressType.InProgress:
                color = InProgressColor;
                break;
            case ProgressType.Failed:
                color = FailedColor;
                break;
            default:
                color = FailedColor;
                break;
        }

        var hexColor = "#" + ColorUtility.ToHtmlStringRGB(color);
        return "<color=" + hexColor + ">" + text + "</color>";

    }

    /// <summary>
    /// The button is made non-interactable in Start; when clicked, this spawns the prefab only if
    /// one is assigned.
    /// </summary>
    private void ShowLicenseRequirementsPopUp()
    {
        if (LicenseRequirementsPrefab)
        {
            GUIManager.Instance.PopUpMgr.SpawnPopUp(LicenseRequirementsPrefab);
        }

    }

    private enum GoalType
    {
        League,
        NatCup,
        IntCup
    }

    /// <summary>
    /// Turns on exactly the icon whose list position equals (int)progress, so a value of 1 shows
    /// the second icon; a value beyond the list shows none.
    /// </summary>
    private void SetIcon(GoalType goalType, ProgressType progress)
    {
        switch (goalType)
        {
            case GoalType.League:
                LeagueGoalProgressIcons.ForEach(x => x.SetActive(LeagueGoalProgressIcons.IndexOf(x) == (int)progress));
                break;
            
            case GoalType.NatCup:
                NatCupProgressIcons.ForEach(x => x.SetActive(NatCupProgressIcons.IndexOf(x) == (int)progress));
                break;
        
            case GoalType.IntCup:
                InternationalCupProgressIcons.ForEach(x => x.SetActive(InternationalCupProgressIcons.IndexOf(x) == (int)progress));
                break;
        }
    }

    private void DisableQuestProgressIcons()
    {
        LeagueGoalProgressIcons.ForEach(x => x.SetActive(false));
        NatCupProgressIcons.ForEach(x => x.SetActive(false));
        InternationalCupProgressIcons.ForEach(x => x.SetActive(false));
    }

    /// <summary>
    /// Rounds 1–7 map to keys from first round up to the win; any other value logs an error and
    /// gives no usable key.
    /// </summary>
    private string GetCupRoundLocaKey(int userRound)
    {
        switch (userRound)
        {
            case 1:
                return "FirstRound";
            case 2:
                return "SecondRound";
            case 3:
                return "RoundOfSixteen";
            case 4:
                return "QuarterFinal";
            case 5:
                return "Semifinal";
            case 6:
                return "Final";
            case 7:
                return "Win";
            default:
                Debug.LogError("Round with index of " + userRound.ToString() + " is not valid for NatCup");
                return "";

        }
    }


    private string GetCupRoundStatusLocaKey(User user)
    {
        var natCup = user.currentClub.CurrentNatCup;

        // A match day count beyond the club's reached round means the club is out; exits after
        // round 2 use the late drop-out phrase, the rest use the round one or two phrase.
        if (natCup.GetCurrentMatchDayCount() > natCup.ClubReachedRound[user.currentClub])
        {
            if (user.currentClub.CurrentNatCup.ClubReachedRound[user.currentClub] > 2)
                return "ClubManagement_SeasonalQuest_CupDropOutLate";
            else
                return "ClubManagement_SeasonalQuest_CupRoundOneOrTwoDropOut";
        }
        else

        {
            return "ClubManagement_SeasonalQuest_CurrentCupRound";
        }

    }

    /// <summary>
    /// Appends the enum name, so Nervous gives "ClubManagement_ChairmenTrust_Nervous".
    /// </summary>
    private string GetChairmenCharacterLocaKey(ChairmenType trust)
    {
        return "ClubManagement_ChairmenTrust_" + trust;
    }

    /// <summary>
    /// Maps each mood band to a trust phrase key; an unknown mood logs an error and returns null.
    /// </summary>
    private string GetChairmenCurrentTrustLocaKey(MoodState state)
    {
        switch (state)
        {
            case MoodState.Happy:
                return "ClubManagement_ChairmenTrust_KingOfTheHill";
            case MoodState.Interested:
                return "ClubManagement_ChairmenTrust_Undisputed";
            case MoodState.Neutral:
                return "ClubManagement_ChairmenTrust_BroadTrust";
            case MoodState.SlightlyNegative:
                return "ClubManagement_ChairmenTrust_SomeCritics";
            case MoodState.Dismissive:
                return "ClubManagement_ChairmenTrust_NotSecure";
            case MoodState.Annoyed:
                return "ClubManagement_ChairmenTrust_ExpulsionImminent";
            case MoodState.Angry:
                return "ClubManagement_ChairmenTrust_MiracleStillEmployed";
            default:
                Debug.LogError("State: " + state + " Is not valid");
                return null;
        }
    }

    /// <summary>
    /// Trust bands: 100 Happy, 90–99 Interested, 80–89 Neutral, 70–79 SlightlyNegative, 60–69
    /// Dismissive, 56–59 Annoyed, 55 or less Angry. A value above 100 falls into Interested because
    /// of the &gt; 89 check.
    /// </summary>
    private MoodState GetStateOfChairmen(int trust)
    {
        if (trust == 100)
            return MoodState.Happy;
        if (trust > 89)
            return MoodState.Interested;
        if (trust >= 80)
            return MoodState.Neutral;
        if (trust >= 70)
            return MoodState.SlightlyNegative;
        if (trust >= 60)
            return MoodState.Dismissive;
        if (trust > 55)
            return MoodState.Annoyed;
        if (trust <= 55)
            return MoodState.Angry;

        Debug.LogError("Value: " + trust + " not valid for ChairmenMood");
        return MoodState.Neutral;

    }

    /// <summary>
    /// Thresholds are checked from the top down, so 3.5 gives RegionalFamous and 0.9 gives
    /// NeverHeard.
    /// </summary>
    private string GetReputationLocaKey(decimal reputation)
    {

        if (reputation >= 10)
            return "ClubManagement_Reputation_KnownWorldwide";
        if (reputation >= 8)
            return "ClubManagement_Reputation_InternationallyKnown";
        if (reputation >= 6)
            return "ClubManagement_Reputation_NationwideFamous";
        if (reputation >= 4)
            return "ClubManagement_Reputation_NationwideKnown";
        if (reputation >= 3)
            return "ClubManagement_Reputation_RegionalFamous";
        if (reputation >= 1)
            return "ClubManagement_Reputation_RegionalKnown";
        else
            return "ClubManagement_Reputation_NeverHeard";

    }
}
