/*
 * Runs the contract-negotiation pop-up for buying or renewing a player (Kicker). It shows player
 * and club details, ties each contract term's spin box or toggle to its negotiation data entry,
 * and redraws the demand column each time the negotiation raises its contract-update event.
 * InitializeNegotiation must run first: it stores the negotiation, subscribes UpdateGUI, wires the
 * buttons, seeds the spin boxes and sets the opening feedback line. After the first Renegotiate
 * click, Update counts the negotiation time down every frame and recolours the patience badge.
 * Each GUI update restarts a coroutine that drains the mood badge toward the current mood. When
 * the current contract has a positive exit clause, Accept goes through a finance check instead of
 * the plain accept call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using static FinanceManager;

public class KickerNegotiationsPopUp : MonoBehaviour, IPopUp
{
    /// <summary>
    /// Its click replays RejectBtn's click, so closing the pop-up declines the contract.
    /// </summary>
    [SerializeField] private Button closeButton;

    [Header("Kicker Data")]
    [SerializeField] private Image KickerPortrait;
    [SerializeField] private Button KickerInfo;
    [SerializeField] private TextMeshProUGUI KickerName;
    [SerializeField] private TextMeshProUGUI KickerPosition;
    [SerializeField] private TextMeshProUGUI KickerAge;
    [SerializeField] private TextMeshProUGUI KickerNationality;
    [SerializeField] private Image KickerNationalityFlag;
    [SerializeField] private TextMeshProUGUI KickerMarketworth;
    [SerializeField] private TextMeshProUGUI KickerTrueStrength;

    [Header("Club Data")]
    [SerializeField] private Image ClubCrest;
    [SerializeField] private TextMeshProUGUI ClubName;
    [SerializeField] private TextMeshProUGUI ContractStartDate;
    [SerializeField] private TextMeshProUGUI ContractEndDate;
    [SerializeField] private Button ClubInfo;
    [SerializeField] private Image ClubColorGradient;
    /// <summary>
    /// This row and the two contract rows below it are hidden when the player has no current club.
    /// </summary>
    [SerializeField] private GameObject ClubRow;
    [SerializeField] private GameObject ContractStartRow;
    [SerializeField] private GameObject ContractEndRow;

    [Header("Negotiation Data")]
    [SerializeField] private TextMeshProUGUI Feedback;
    /// <summary>
    /// Fill runs from 0 to 1 and maps mood 0..100 to that range; LerpMoodChange animates it.
    /// </summary>
    [SerializeField] private Image MoodBadgeMask;
    /// <summary>
    /// Fill is the remaining negotiation time divided by the configured time limit, set every frame
    /// by UpdateNegotiationTime.
    /// </summary>
    [SerializeField] private Image PatienceBadgeMask;
    /// <summary>
    /// Each image is lerped between elements 0 and 1 of its colour array, so every array here needs
    /// at least two entries.
    /// </summary>
    [SerializeField] private BadgeColor BadgeColorSettings;
    [Space]
    [SerializeField] private SpinBox Duration;
    [SerializeField] private TextMeshProUGUI DemandDuration;
    [Space]
    [SerializeField] private SpinBox Salary;
    [SerializeField] private TextMeshProUGUI DemandSalary;
    [Space]
    [SerializeField] private SpinBox GameBonus;
    [SerializeField] private TextMeshProUGUI DemandGameBonus;
    [Space]
    [SerializeField] private SpinBox PointBonus;
    [SerializeField] private TextMeshProUGUI DemandPointBonus;
    [Space]
    [SerializeField] private TextMeshProUGUI GoalBonusRowName;
    [SerializeField] private SpinBox GoalBonus;
    [SerializeField] private TextMeshProUGUI DemandGoalBonus;
    [Space]
    [SerializeField] private SpinBox MasteryBonus;
    [SerializeField] private TextMeshProUGUI DemandMasteryBonus;
    [Space]
    [SerializeField] private SpinBox IntCupBonus;
    [SerializeField] private TextMeshProUGUI DemandIntCupBonus;
    [Space]
    [SerializeField] private SpinBox NonRelegationBonus;
    [SerializeField] private TextMeshProUGUI DemandNonRelegationBonus;
    [Space]
    [SerializeField] private SpinBox SigningBonus;
    [SerializeField] private TextMeshProUGUI DemandSigningBonus;
    [Space]
    [SerializeField] private Toggle ExitClauseTgl;
    [SerializeField] private SpinBox ExitClause;
    [SerializeField] private TextMeshProUGUI DemandExitClause;
    [Space]
    [SerializeField] private Toggle RelegationOptionTgl;
    [SerializeField] private SpinBox RelegationOption;
    [SerializeField] private TextMeshProUGUI DemandRelegationOption;
    [Space]
    [SerializeField] private Toggle SalaryReductionRelegationTgl;
    [SerializeField] private SpinBox SalaryReductionRelegation;
    [SerializeField] private TextMeshProUGUI DemandSalaryReductionRelegation;
    [Space]
    [SerializeField] private Toggle ClubRenewalTgl;
    [SerializeField] private Toggle PlayerRenewalTgl;
    [SerializeField] private Toggle GameRenewalTgl;
    [SerializeField] private SpinBox GameRenewal;
    [SerializeField] private TextMeshProUGUI DemandGameRenewal;
    [SerializeField] private Toggle NonRelegationRenewalTgl;

    [SerializeField] private Button RejectBtn;
    [SerializeField] private Button AcceptBtn;
    [SerializeField] private Button RenegotiateBtn;
    [SerializeField] private Button ShowBiddersBtn;
    /// <summary>
    /// Activated only when the player has no current club and no squad type other than none.
    /// </summary>
    [SerializeField] private GameObject NoClub;

    /// <summary>
    /// Shown or hidden from the current user's ShowMoodAndPatienceDuringNegotiation setting.
    /// </summary>
    [SerializeField] private GameObject moodAndPatienceObject;  

    /// <summary>
    /// Picked at random once per negotiation and reused on every portrait refresh, so the face
    /// changes expression with mood but keeps the same gender.
    /// </summary>
    private Enums.Negotiation.UI.MorphFaceGender currentGender;
    /// <summary>
    /// Stays false until the first Renegotiate click. It gates the countdown in Update and the
    /// reaction text and portrait refresh in UpdateGUI.
    /// </summary>
    private bool negotiatedOnce = false;

    /// <summary>
    /// Set by InitializeNegotiation through an 'as' cast from the general negotiation type.
    /// </summary>
    private MELVIREN.Negotiations.KickerPurchaseNegotiation negotiation;
    public PopUpManager Manager { get; set; }

    /// <summary>
    /// Groups the light and dark colour sets for the mood and patience badges, so both theme
    /// variants are recoloured together.
    /// </summary>
    [System.Serializable]
    public struct BadgeColor
    {
        public BadgeColorGradient MoodColorGradientLight;
        public BadgeColorGradient MoodColorGradientDark;
        public BadgeColorGradient PatienceColorGradientLight;
        public BadgeColorGradient PatienceColorGradientDark;
    }

    /// <summary>
    /// Pairs an image with a two-colour gradient. Element 0 is shown at a full badge and element 1
    /// at an empty one, because callers lerp with 1 minus the fill amount.
    /// </summary>
    [System.Serializable]
    public struct BadgeColorGradient
    {
        public Image TopLight;
        public Color[] TopLightGradient;
        public Image Background;
        public Color[] BackgroundGradient;
    }

    /// <summary>
    /// Does nothing; all setup happens in InitializeNegotiation once a negotiation object exists.
    /// </summary>
    public void InitializeGUI() { }

    /// <summary>
    /// Time only runs after the user has renegotiated at least once and stops once the negotiation
    /// is declined.
    /// </summary>
    public void Update()
    {
        if (!negotiation.declined && negotiatedOnce)
            UpdateNegotiationTime();
    }

    private void UpdateNegotiationTime()
    {
        // Frame delta time is passed in, so the countdown follows real seconds at any frame rate.
        negotiation.CountDownTime(Time.deltaTime);
        // InverseLerp clamps to 0..1. With a time limit of 60 and 45 seconds left, the fill is
        // 0.75; negative time gives 0 and time above the limit gives 1.
        PatienceBadgeMask.fillAmount = Mathf.InverseLerp(0, (float)GameDesignData.Negotiation.NegotiationConfig.TimeLimit, negotiation.Time);
        // With fill 0.75 the lerp factor is 0.25, so each colour moves a quarter of the way from
        // element 0 toward element 1 as patience runs out.
        BadgeColorSettings.PatienceColorGradientLight.TopLight.color = Color.Lerp(BadgeColorSettings.PatienceColorGradientLight.TopLightGradient[0], BadgeColorSettings.PatienceColorGradientLight.TopLightGradient[1], 1 - PatienceBadgeMask.fillAmount);
        BadgeColorSettings.PatienceColorGradientLight.Background.color = Color.Lerp(BadgeColorSettings.PatienceColorGradientLight.BackgroundGradient[0], BadgeColorSettings.PatienceColorGradientLight.BackgroundGradient[1], 1 - PatienceBadgeMask.fillAmount);
        BadgeColorSettings.PatienceColorGradientDark.TopLight.color = Color.Lerp(BadgeColorSettings.PatienceColorGradientDark.TopLightGradient[0], BadgeColorSettings.PatienceColorGradientDark.TopLightGradient[1], 1 - PatienceBadgeMask.fillAmount);
        BadgeColorSettings.PatienceColorGradientDark.Background.color = Color.Lerp(BadgeColorSettings.PatienceColorGradientDark.BackgroundGradient[0], BadgeColorSettings.PatienceColorGradientDark.BackgroundGradient[1], 1 - PatienceBadgeMask.fillAmount);
    }

    //this method should be called, once the GUI has been initialized and the negotiation object has been created
    public void InitializeNegotiation(MELVIREN.Negotiations.Negotiation purchaseNegotiation, bool isRenegotiation = false)
    {
        // A negotiation of any other type makes this null, and every later member access here
        // relies on the cast succeeding.
        negotiation = purchaseNegotiation as MELVIREN.Negotiations.KickerPurchaseNegotiation;
        var data = negotiation.GetNegotiationData<MELVIREN.Negotiations.Kickers.KickerPurchaseNegotiationDataHolder>();

        // One user setting controls both the badge visibility and the feedback alignment: top when
        // the badges are shown, middle when they are hidden.
        moodAndPatienceObject.SetActive(GameManager.Instance.GetCurrentUser().userSettings.ShowMoodAndPatienceDuringNegotiation);
        Feedback.verticalAlignment = GameManager.Instance.GetCurrentUser().userSettings.ShowMoodAndPatienceDuringNegotiation ? VerticalAlignmentOptions.Top : VerticalAlignmentOptions.Middle;

        Debug.LogWarning("Initializing Purchase Negotiation");
        // From here on, every contract change recomputed by the negotiation redraws demands,
        // toggles and the mood animation through UpdateGUI.
        negotiation.OnContractUpdate += UpdateGUI;
        // The integer Random.Range overload excludes its upper bound, so this picks 0 or 1.
        currentGender = (Enums.Negotiation.UI.MorphFaceGender)Random.Range(0, 2);

        KickerPortrait.overrideSprite = GameDesignData.NewNegotiationConfigs.GetMorphFace(Enums.Negotiation.UI.MorphFaceType.NegotiationPartner, currentGender, negotiation.CurrentMoodState);
        // A player at a club gets a squad-number prefix such as "#9 " before the name; a clubless
        // player shows the name alone.
        KickerName.text = (negotiation.negotiationObject.CurrentClub != null ? "#" + negotiation.negotiationObject.SquadNumber.ToString() + " " : "") + negotiation.negotiationObject.GetFullFormattedName(false);
        KickerPosition.text = SettingsService.GetLocalizedWord(negotiation.negotiationObject.newPosition.GetLocalizationKey());
        ClubName.text = negotiation.negotiationObject.CurrentClub == null ? SettingsService.GetLocalizedText("Clubless", LocalizationManager.Category.Words) : negotiation.negotiationObject.CurrentClub.Name;
        KickerAge.text = negotiation.negotiationObject.Age.ToString() + " " + SettingsService.GetLocalizedWord("Years");
        KickerNationality.text = negotiation.negotiationObject.NativeCountry.Name;
        KickerNationalityFlag.sprite = GameDesignData.Flags.GetFlag(negotiation.negotiationObject.NativeCountry.ID);
        KickerMarketworth.text = GUIUtilities.GetCurrencyoTokenNumberString(negotiation.negotiationObject.MarketWorth, 2, true);
        KickerTrueStrength.text = negotiation.negotiationObject.GetDisplayValue(CoreSystem.StrengthTypes.ActualStrength);

        // in case of kicker being free agent, but at an active club
        bool isActiveKicker = negotiation.negotiationObject.TryGetSquadType(out Club.SquadType type) && type != Club.SquadType.none;
        Club club = isActiveKicker ? GameManager.Instance.GetClubOfCurrentUser() : negotiation.negotiationObject.CurrentClub;

        ClubCrest.sprite = club == null ? null : club.TeamLogo;
        // The user colour is used when the displayed club is the user's club; any other club,
        // including none, gets the enemy colour.
        ClubColorGradient.color = club == GameManager.Instance.GetClubOfCurrentUser() ? GUIUtilities.GetEnemyOrUserColor(false) : GUIUtilities.GetEnemyOrUserColor(true);
        // "d" is the culture's short date pattern. Without a club, a dash placeholder replaces
        // both dates.
        ContractStartDate.text = club == null ? " - " : negotiation.negotiationObject.GetCurrentContract().StartDate.ToString("d");
        ContractEndDate.text = club == null ? " - " : negotiation.negotiationObject.GetCurrentContract().GetEndDate().ToString("d");
        GoalBonusRowName.text = negotiation.negotiationObject.newPosition == Kicker.NewPositions.GK ? SettingsService.GetLocalizedWord("GoalToZeroBonus") : SettingsService.GetLocalizedWord("GoalBonus");

        // Rows are hidden for every clubless player, but the club info block is swapped for the
        // NoClub marker only when the player is not active at the user's club.
        if (negotiation.negotiationObject.CurrentClub == null)
        {
            if (!isActiveKicker)
            {
                ClubInfo.gameObject.transform.parent.gameObject.SetActive(false);
                NoClub.SetActive(true);
            }
            ClubRow.SetActive(false);
            ContractStartRow.SetActive(false);
            ContractEndRow.SetActive(false);
        }

        // The first click also sets negotiatedOnce, which starts the patience countdown in Update
        // and switches UpdateGUI to show reaction text.
        RenegotiateBtn.onClick.AddListener(() => { negotiation.isUserInputVerified = true;  negotiatedOnce = true; });
        RenegotiateBtn.interactable = true;
        // If the current contract has an exit clause above zero, the clause becomes the temporary
        // transfer sum and the purchase goes through the finance check. Otherwise the contract is
        // accepted directly.
        AcceptBtn.onClick.AddListener(() =>
        {
            KickerContract contract = negotiation.negotiationObject.GetCurrentContract();
            if( contract != null && contract.ExitClause > 0)
            {
                var data = negotiation.GetNegotiationData<MELVIREN.Negotiations.Kickers.KickerPurchaseNegotiationDataHolder>();
                negotiation.negotiationObject.TempTransferSum = negotiation.negotiationObject.GetCurrentContract().ExitClause;
                NegotiationWithExitClauseSuccessfull(negotiation);
            }
            else
                negotiation.UserAcceptContract();
        });
        RejectBtn.onClick.AddListener(() => { negotiation.UserDeclineContract(); });
        closeButton.onClick.AddListener(() => { RejectBtn.onClick.Invoke(); });


        // Bidders are captured at initialization; with no bidders the button stays disabled and
        // gets no listener.
        if (negotiation.Bidders.Count > 0)
            ShowBiddersBtn.onClick.AddListener(() => 
            {
                GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() =>
                {
                    GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.BidderPopUp).GetComponent<BidderPopUp>()
                        .InitializeBidders(negotiation.Bidders, negotiation.currentBidPercentage);
                });
            });
        else
            ShowBiddersBtn.interactable = false;

        // Each optional-term toggle enables its spin box, marks the data entry active and asks the
        // negotiation to recompute, which in turn raises OnContractUpdate.
        ExitClauseTgl.onValueChanged.AddListener(x =>
        {
            ExitClause.Interactable = x;
            data.ExitClause.ActiveForNegotiation = x;
            negotiation.UpdateContractValues(true);
        });

        RelegationOptionTgl.onValueChanged.AddListener(x =>
        {
            RelegationOption.Interactable = x;
            data.RelegationOption.ActiveForNegotiation = x;
            negotiation.UpdateContractValues(true);
        });
        
        SalaryReductionRelegationTgl.onValueChanged.AddListener(x =>
        {
            SalaryReductionRelegation.Interactable = x;
            data.NonRelegationSalaryReduction.ActiveForNegotiation = x;
            negotiation.UpdateContractValues(true);
        });
        
        GameRenewalTgl.onValueChanged.AddListener(x =>
        {
            GameRenewal.Interactable = x;
            data.AutoRenewalAfterGames.ActiveForNegotiation = x;
            negotiation.UpdateContractValues(true);
        });

        // The player's info button opens the spec sheet for a one-item list starting at index 0.
        GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(new List<Kicker>() { negotiation.negotiationObject }, 0, KickerInfo);

        // Spin boxes are wired and seeded before the first redraw, so UpdateGUI finds consistent
        // offer values and the goalkeeper entry already replaced.
        InitSpinBoxes();
        UpdateGUI();

        // UpdateGUI just ran with negotiatedOnce false, so it left Feedback alone and this opening
        // line stays. "XXX" in the template is replaced with the player's name.
        if (isRenegotiation)
            Feedback.text = GameDesignData.NewNegotiationConfigs.GetInitialFeedbackString(Enums.Negotiation.UI.NegotiationType.KickerContractRenewal, negotiation.Mood, false).Replace("XXX", negotiation.negotiationObject.GetFullFormattedName(true));
        else
            Feedback.text = GameDesignData.NewNegotiationConfigs.GetInitialFeedbackString(Enums.Negotiation.UI.NegotiationType.KickerPurchaseLease, negotiation.Mood, false).Replace("XXX", negotiation.negotiationObject.GetFullFormattedName(true));

        // Hands the accept button to a developer-options coroutine on this component.
        this.StartCoroutine<int>(DevOptions.ClickNegotiationAcceptButton(AcceptBtn));
    }

    /// <summary>
    /// The loop only lowers the fill, by 0.01 per frame. From 1.0 with mood 70 the target is 0.7,
    /// reached in 30 frames; if mood has risen, the loop ends at once and the fill stays where it
    /// is.
    /// </summary>
    IEnumerator LerpMoodChange()
    {
        while (MoodBadgeMask.fillAmount > Mathf.InverseLerp(0, 100, (float)negotiation.Mood))
        {
            MoodBadgeMask.fillAmount -= 0.01f;
            BadgeColorSettings.MoodColorGradientLight.TopLight.color = Color.Lerp(BadgeColorSettings.MoodColorGradientLight.TopLightGradient[0], BadgeColorSettings.MoodColorGradientLight.TopLightGradient[1], 1 - MoodBadgeMask.fillAmount);
            BadgeColorSettings.MoodColorGradientLight.Background.color = Color.Lerp(BadgeColorSettings.MoodColorGradientLight.BackgroundGradient[0], BadgeColorSettings.MoodColorGradientLight.BackgroundGradient[1], 1 - MoodBadgeMask.fillAmount);
            BadgeColorSettings.MoodColorGradientDark.TopLight.color = Color.Lerp(BadgeColorSettings.MoodColorGradientDark.TopLightGradient[0], BadgeColorSettings.MoodColorGradientDark.TopLightGradient[1], 1 - MoodBadgeMask.fillAmount);
            BadgeColorSettings.MoodColorGradientDark.Background.color = Color.Lerp(BadgeColorSettings.MoodColorGradientDark.BackgroundGradient[0], BadgeColorSettings.MoodColorGradientDark.BackgroundGradient[1], 1 - MoodBadgeMask.fillAmount);

            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// The data entries are bound first, then every spin box is set to its entry's current offer
    /// value.
    /// </summary>
    private void InitSpinBoxes ()
    {
        SetupNegotiationValueButtons();

        var data = negotiation.GetNegotiationData<MELVIREN.Negotiations.Kickers.KickerPurchaseNegotiationDataHolder>();

        Duration.SetValue(data.Duration.GetOfferValue(), true);
        Salary.SetValue(data.Salary.GetOfferValue(), true);
        GameBonus.SetValue(data.GameBonus.GetOfferValue(), true);
        PointBonus.SetValue(data.PointBonus.GetOfferValue(), true);
        MasteryBonus.SetValue(data.ChampionBonus.GetOfferValue(), true);
        IntCupBonus.SetValue(data.InternationalBonus.GetOfferValue(), true);
        NonRelegationBonus.SetValue(data.LeagueBonus.GetOfferValue(), true);
        SigningBonus.SetValue(data.SigningBonus.GetOfferValue(), true);
        ExitClause.SetValue(data.ExitClause.GetOfferValue(), true);
        RelegationOption.SetValue(data.RelegationOption.GetOfferValue(), true);
        SalaryReductionRelegation.SetValue(data.NonRelegationSalaryReduction.GetOfferValue(), true);
        GameRenewal.SetValue(data.AutoRenewalAfterGames.GetOfferValue(), true);

        // Goalkeepers read the goal-to-zero entry created in SetupNegotiationValueButtons; all
        // others read the goal bonus entry.
        if (negotiation.negotiationObject.newPosition == Kicker.NewPositions.GK)
            GoalBonus.SetValue(data.GoalToZeroBonus.GetOfferValue(), true);
        else
            GoalBonus.SetValue(data.GoalBonus.GetOfferValue(), true);
    }

    /// <summary>
    /// Called once at initialization and then on every contract update from the negotiation.
    /// </summary>
    private void UpdateGUI()
    {
        var data = negotiation.GetNegotiationData<MELVIREN.Negotiations.Kickers.KickerPurchaseNegotiationDataHolder>();

        // Stops every coroutine on this component, including any mood animation still running, so
        // only one drain loop is active at a time.
        StopAllCoroutines();
        StartCoroutine("LerpMoodChange");

        if (negotiatedOnce)
        {
            Feedback.text = negotiation.GetReactionString();
            KickerPortrait.overrideSprite = GameDesignData.NewNegotiationConfigs.GetMorphFace(Enums.Negotiation.UI.MorphFaceType.NegotiationPartner, currentGender, negotiation.CurrentMoodState);
        }

        // Uses the singular word only for exactly 1, e.g. "1 Year" but "3 Years"; the same rule
        // picks "Match" or "Matches" below.
        DemandDuration.text = data.Duration.DemandValue.ToString() + " " + SettingsService.GetLocalizedWord(data.Duration.DemandValue == 1 ? "Year" : "Years");
        DemandSalary.text = data.Salary.GetDemandString();
        DemandGameBonus.text = data.GameBonus.GetDemandString();
        DemandPointBonus.text = data.PointBonus.GetDemandString();
        DemandMasteryBonus.text = data.ChampionBonus.GetDemandString();
        DemandIntCupBonus.text = data.InternationalBonus.GetDemandString();
        DemandNonRelegationBonus.text = data.LeagueBonus.GetDemandString();
        DemandSigningBonus.text = data.SigningBonus.GetDemandString();

        DemandExitClause.text = data.ExitClause.GetDemandString();
        DemandRelegationOption.text = data.RelegationOption.GetDemandString();
        // The salary reduction demand is shown as a raw number with a percent sign, not through
        // GetDemandString.
        DemandSalaryReductionRelegation.text = data.NonRelegationSalaryReduction.DemandValue.ToString() + " %";
        DemandGameRenewal.text = data.AutoRenewalAfterGames.DemandValue.ToString() + " " + SettingsService.GetLocalizedWord(data.AutoRenewalAfterGames.DemandValue == 1 ? "Match" : "Matches");

        if (negotiation.negotiationObject.newPosition == Kicker.NewPositions.GK)
            DemandGoalBonus.text = data.GoalToZeroBonus.GetDemandString();
        else
            DemandGoalBonus.text = data.GoalBonus.GetDemandString();


        // Toggles are synced from the data's active flags. Assigning a different isOn value fires
        // the listeners registered earlier, which write the flag back and ask for a recompute.
        ExitClauseTgl.isOn = data.ExitClause.ActiveForNegotiation;
        RelegationOptionTgl.isOn = data.RelegationOption.ActiveForNegotiation;
        SalaryReductionRelegationTgl.isOn = data.NonRelegationSalaryReduction.ActiveForNegotiation;
        GameRenewalTgl.isOn = data.AutoRenewalAfterGames.ActiveForNegotiation;
        PlayerRenewalTgl.isOn = data.PlayerOptionOneYear.ActiveForNegotiation;
        ClubRenewalTgl.isOn = data.ClubOptionOneYear.ActiveForNegotiation;
        NonRelegationRenewalTgl.isOn = data.AutoRenewalNonRelegation.ActiveForNegotiation;
    }

    /// <summary>
    /// Binds every spin box and the three renewal toggles to their negotiation data entries;
    /// InitSpinBoxes calls this before reading offer values.
    /// </summary>
    private void SetupNegotiationValueButtons()
    {
        var data = negotiation.GetNegotiationData<MELVIREN.Negotiations.Kickers.KickerPurchaseNegotiationDataHolder>();

        SetUpSpinBox(Duration, data.Duration);
        SetUpSpinBox(Salary, data.Salary);
        SetUpSpinBox(GameBonus, data.GameBonus);
        SetUpSpinBox(PointBonus, data.PointBonus);

        if (negotiation.negotiationObject.newPosition == Kicker.NewPositions.GK)
        {
            // For goalkeepers, a fresh goal-to-zero entry replaces the existing one on each call.
            // It is built with the library's current count as first argument and zeros for the
            // rest.
            data.GoalToZeroBonus = new MELVIREN.Negotiations.Kickers.GoalToZeroBonusNegotiationData(data.NegotiationDataLibrary.Count, 0, 0);
            SetUpSpinBox(GoalBonus, data.GoalToZeroBonus);
        }
        else
            SetUpSpinBox(GoalBonus, data.GoalBonus);
        
        SetUpSpinBox(MasteryBonus, data.ChampionBonus);
        SetUpSpinBox(IntCupBonus, data.InternationalBonus);
        SetUpSpinBox(NonRelegationBonus, data.LeagueBonus);
        SetUpSpinBox(SigningBonus, data.SigningBonus);
        SetUpSpinBox(ExitClause, data.ExitClause);
        SetUpSpinBox(RelegationOption, data.RelegationOption);
        SetUpSpinBox(SalaryReductionRelegation, data.NonRelegationSalaryReduction);
        SetUpSpinBox(GameRenewal, data.AutoRenewalAfterGames);
        
        // The renewal options have no spin box: on sends 10 to the negotiation and off sends 0.
        ClubRenewalTgl.onValueChanged.AddListener(x =>
        {
            data.ClubOptionOneYear.ActiveForNegotiation = x;
            negotiation.SetAndUpdateNegotiationValue(data.ClubOptionOneYear, x ? 10 :0);
        });

        PlayerRenewalTgl.onValueChanged.AddListener(x =>
        {
            data.PlayerOptionOneYear.ActiveForNegotiation = x;
            negotiation.SetAndUpdateNegotiationValue(data.PlayerOptionOneYear, x ? 10 : 0);
        });
        
        NonRelegationRenewalTgl.onValueChanged.AddListener(x =>
        {
            data.AutoRenewalNonRelegation.ActiveForNegotiation = x;
            negotiation.SetAndUpdateNegotiationValue(data.AutoRenewalNonRelegation, x ? 10 : 0);
        });
    }

    /// <summary>
    /// Seeds the box with the entry's offer value; every later change sends the box's current value
    /// back to the negotiation for that same entry.
    /// </summary>
    void SetUpSpinBox(SpinBox sBox, MELVIREN.Negotiations.NegotiationData data)
    {
        sBox.SetValue(data.OfferValue, true);
        sBox.onValueChanged.AddListener(x => 
        { 
            negotiation.SetAndUpdateNegotiationValue(data, sBox.GetCurrentValue());
        });
    }

    /// <summary>
    /// Resets the toggle to off and maps on and off to values 10 and 0, like the renewal toggles.
    /// </summary>
    void SetUpToggle(Toggle toggle, MELVIREN.Negotiations.NegotiationData data)
    {
        toggle.isOn = false;
        toggle.onValueChanged.AddListener(x =>
        {
            negotiation.SetAndUpdateNegotiationValue(data, x ? 10 : 0);
        });
    }

    /// <summary>
    /// Disables Renegotiate and Accept; Reject and Close stay usable.
    /// </summary>
    private void BlockNegotiationButtons()
    {
        RenegotiateBtn.interactable = false;
        AcceptBtn.interactable = false;
    }

    /// <summary>
    /// Handles an accept that pays the exit clause. It checks the purchase against finances and
    /// then queues a success pop-up, or declines again if the negotiation was declined in the
    /// meantime.
    /// </summary>
    private void NegotiationWithExitClauseSuccessfull(MELVIREN.Negotiations.KickerPurchaseNegotiation negotiation)
    {
        var data = negotiation.GetNegotiationData<MELVIREN.Negotiations.Kickers.KickerPurchaseNegotiationDataHolder>();

        // Both outcomes end the database query collection that is started just before the finance
        // check.
        System.Action buysPlayer = () =>
        {
            negotiation.HandleSuccessfulNegotiations();
            GameManager.Instance.StopDBCollectAndExecuteQueries();
        };
        System.Action rejectsContract = () =>
        {
            negotiation.UserDeclineContract();
            GameManager.Instance.StopDBCollectAndExecuteQueries();
        };

        // Example: an exit clause of 5,000,000 plus a signing bonus demand of 250,000 gives
        // 5,250,000 to check.
        decimal totalSum = negotiation.negotiationObject.GetCurrentContract().ExitClause;
        if (data != null)
            totalSum += data.SigningBonus.DemandValue;

        // A plainly possible purchase only buys. Credit, overdraft and overdraft-violating
        // purchases each carry buy and reject actions, so the user can still turn the deal down.
        var finData = new FinancesPurchaseCheckData("TransferCost", totalSum, BookingType.KickerTransfers);
        finData.AddData(Purchase.Possible, buysPlayer);
        finData.AddData(Purchase.WithCredit, buysPlayer, rejectsContract);
        finData.AddData(Purchase.WithOverdraft, buysPlayer, rejectsContract);
        finData.AddData(Purchase.ViolateOverdraft, buysPlayer, rejectsContract);

        GameManager.Instance.StartDBCollectQueries();
        // CallOrder.DespawnThenAct means the finance pop-up is removed before the chosen action
        // runs.
        GameManager.Instance.Finances.CheckPurchaseWithPopUp(totalSum, finData, PopUpManager.DisplayOption.None, PopUpManager.CallOrder.DespawnThenAct);

        // Repeats the transfer sum set by the Accept handler, so it holds the exit clause however
        // this method is reached.
        negotiation.negotiationObject.TempTransferSum = negotiation.negotiationObject.GetCurrentContract().ExitClause;

        // Queued rather than shown at once, so it runs after the finance pop-up. By then
        // negotiation.declined shows whether the reject action fired.
        GUIManager.Instance.PopUpMgr.PushPopUp(() =>
        {
            if (!negotiation.declined)
            {
                var popup = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.NegotiationSuccessFailPopUp).GetComponent<WarningView_Negotiation>();
                popup.TxtTitle.text = SettingsService.GetLocalizedText("Negotiations_Head_Successful", LocalizationManager.Category.Phrases);
                // The template comes from the ClubSelling outro. "XXX" becomes the player's name
                // and "YYY" the user's club name.
                popup.TxtWarningText.text = GameDesignData.NewNegotiationConfigs.GetOutroString(Enums.Negotiation.UI.NegotiationType.ClubSelling, true).Replace("XXX", negotiation.negotiationObject.GetFullFormattedName(false)).Replace("YYY", GameManager.Instance.GetClubOfCurrentUser().Name);
                popup.BtnAccept.onClick.AddListener(() =>
                {
                    popup.CloseButton.onClick.Invoke();
                });

                popup.Success = true;
            }
            else
            {
                // On a declined negotiation no result pop-up is spawned; the current pop-up is
                // removed and the next one waiting in the backlog is displayed.
                negotiation.UserDeclineContract();
                GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.OverrideDisplayBlock);
                GUIManager.Instance.PopUpMgr.DisplayFromBacklog();
            }
        });
    }
}
