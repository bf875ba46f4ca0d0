/*
 * Runs the pop-up in which the user, as coach, negotiates a contract with a club president.
 * InitializeNegotiation binds a ClubCoachNegotiation to the pop-up. It fills the current-contract
 * column (renegotiations only), sets each spin box so that its changes go into the negotiation,
 * and subscribes UpdateGUI to OnContractUpdate. UpdateGUI rewrites the demand texts, changes the
 * president's message and portrait only after a Negotiate click, and restarts a coroutine that
 * drains the mood bar. Once the user has negotiated and the negotiation is not declined, Update
 * counts down the time each frame and tints the patience badges. InitializeNegotiation must run
 * before the first Update, because Update reads the negotiation field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MELVIREN.Negotiations;
using MELVIREN.Negotiations.ClubNegotiation;
using Enums.Negotiation;
using Enums.Negotiation.UI;
using static Extensions;
using static GameDesignData;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class CoachNegotiationsPopUp : MonoBehaviour, IPopUp {

    #region Negotiation Elements    
    public PopUpManager Manager { get; set; }
    
    [Space]
    [SerializeField] private TextMeshProUGUI PopUpHeader;
    /// <summary>
    /// Hidden when the negotiation is not a renegotiation, because there is no current contract to
    /// show; left unchanged otherwise.
    /// </summary>
    [SerializeField] private List<GameObject> CurrentContractColumnObjects = new List<GameObject>();
    
    #region Negotiation Fields

    [Space] 
    [Header("Negotiation Fields")]
    [SerializeField] private TextMeshProUGUI SalaryCurrent;

    [SerializeField] private TextMeshProUGUI SalaryOffer;
    [SerializeField] private SpinBox SalarySB;
    
    [Space]
    [SerializeField] private TextMeshProUGUI PointPremiumCurrent;

    [SerializeField] private TextMeshProUGUI PointPremiumOffer;
    [SerializeField] private SpinBox PointPremiumSB;
    
    [Space]
    [SerializeField] private TextMeshProUGUI PerCupRoundCurrent;

    [SerializeField] private TextMeshProUGUI PerCupRoundOffer;
    [SerializeField] private SpinBox PerCupRoundSB;
    
    [Space]
    [SerializeField] private TextMeshProUGUI PerTitleCurrent;

    [SerializeField] private TextMeshProUGUI PerTitleOffer;
    [SerializeField] private SpinBox PerTitleSB;
    
    [Space]
    [SerializeField] private TextMeshProUGUI SeasonGoalCurrent;
    [SerializeField] private TextMeshProUGUI SeasonGoalOffer;
    
    [Space]
    [SerializeField] private TextMeshProUGUI BonusCurrent;
    [SerializeField] private TextMeshProUGUI BonusOffer;
    [SerializeField] private SpinBox BonusSB;
    
    [Space]
    [SerializeField] private TextMeshProUGUI DurationCurrent;

    [SerializeField] private TextMeshProUGUI DurationOffer;
    [SerializeField] private SpinBox DurationSB;
    
    [Space]
    [SerializeField] private TextMeshProUGUI ClubOptionCurrent;

    [SerializeField] private TextMeshProUGUI ClubOptionOffer;
    [SerializeField] private SpinBox ClubOptionSB;

    #endregion

    #region Portrait Patience Mood

    [Space]
    [Header("Portrait, Mood, Patience")]
    [SerializeField] private TextMeshProUGUI ClubName;
    [SerializeField] private TextMeshProUGUI ClubLeague;

    [SerializeField] private Image ClubLogo;
    [SerializeField] private Image ClubBGGradient;
    [SerializeField] private Image NegotiationPartner;

    [SerializeField] private Image PresidentMood;
    [SerializeField] private Image CountdownImg;
    
    [Header("Feedback")]
    [SerializeField] private TextMeshProUGUI PresidentMessage;

    #endregion

    #region Buttons

    [Space]
    [Header("Buttons")]
    [SerializeField] private Button NegotiateBtn;
    [SerializeField] private Button AcceptNegotiationBtn;
    [SerializeField] private Button DeclineNegotiationBtn;
    [SerializeField] private Button CloseBtn;
    [SerializeField] private GameObject moodAndPatienceObject;

    #endregion
    
    #endregion Negotiation Elements

    /// <summary>
    /// Assigned once in InitializeNegotiation; Update, every button and spin box handler, and
    /// UpdateGUI read it.
    /// </summary>
    private ClubCoachNegotiation negotiation;
    /// <summary>
    /// Set only by the Negotiate button and never reset. It gates both the countdown in Update and
    /// the message and portrait refresh in UpdateGUI.
    /// </summary>
    private bool negotiatedOnce; //hack, hidden some UI until the manager makes an offer
    /// <summary>
    /// Raised by each Negotiate click and cleared after UpdateGUI refreshes the message and
    /// portrait, so each click allows at most one refresh.
    /// </summary>
    private bool textAndPortraitDirty;
    private MorphFaceGender currentGender;

    /// <summary>
    /// Captured at initialization; the season goal text in InitializeOfferTexts and UpdateGUI comes
    /// from this offer, not from the live negotiation data.
    /// </summary>
    private ClubOffer _initialClubOffer;
    
    #region Colors

    /// <summary>
    /// Light and dark colour sets for the mood and patience badges, each tinted from the fill
    /// amount of its bar.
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
    /// Both colour arrays are read at index 0 and 1, so each needs at least two entries. Index 0 is
    /// the colour at a full bar and index 1 the colour at an empty bar.
    /// </summary>
    [System.Serializable]
    public struct BadgeColorGradient
    {
        public Image TopLight;
        public Color[] TopLightGradient;
        public Image Background;
        public Color[] BackgroundGradient;
    }

    [SerializeField] [Space] private BadgeColor BadgeColorSettings;
    
    #endregion
    
    private void Update()
    {
        // The countdown waits for the first Negotiate click, so the president's patience does not
        // drain while the user only looks at the offer.
        if (!negotiation.declined && negotiatedOnce)
        {
            UpdateNegotiationTime();
        }
    }

    private void UpdateNegotiationTime()
    {
        // The negotiation owns the remaining time, and this method only mirrors it. InverseLerp
        // clamps to 0..1; for example, a limit of 60 with 45 left gives a fill of 0.75, so the
        // colours sit a quarter of the way toward gradient index 1.
        negotiation.CountDownTime(Time.deltaTime);
        
        CountdownImg.fillAmount = Mathf.InverseLerp(0f, GameDesignData.Negotiation.NegotiationConfig.TimeLimit, negotiation.Time);
        
        BadgeColorSettings.PatienceColorGradientLight.TopLight.color = Color.Lerp(BadgeColorSettings.PatienceColorGradientLight.TopLightGradient[0], BadgeColorSettings.PatienceColorGradientLight.TopLightGradient[1], 1f - CountdownImg.fillAmount);
        BadgeColorSettings.PatienceColorGradientLight.Background.color = Color.Lerp(BadgeColorSettings.PatienceColorGradientLight.BackgroundGradient[0], BadgeColorSettings.PatienceColorGradientLight.BackgroundGradient[1], 1f - CountdownImg.fillAmount);
        
        BadgeColorSettings.PatienceColorGradientDark.TopLight.color = Color.Lerp(BadgeColorSettings.PatienceColorGradientDark.TopLightGradient[0], BadgeColorSettings.PatienceColorGradientDark.TopLightGradient[1], 1f - CountdownImg.fillAmount);
        BadgeColorSettings.PatienceColorGradientDark.Background.color = Color.Lerp(BadgeColorSettings.PatienceColorGradientDark.BackgroundGradient[0], BadgeColorSettings.PatienceColorGradientDark.BackgroundGradient[1], 1f - CountdownImg.fillAmount);
    }
    
    /// <summary>
    /// Listeners are added, not replaced, so a second call on the same instance would attach every
    /// handler twice. The renegotiation branch reads the parameter, because the field is only
    /// assigned after it.
    /// </summary>
    public void InitializeNegotiation(ClubCoachNegotiation negotiation, bool renegotiation)
    {
        //hack, hidden these columns when there is no current contract
        if (!renegotiation)
        {
            foreach (GameObject obj in CurrentContractColumnObjects)
            {
                obj.SetActive(false);
            }
        }
        else
        {
            SetCurrentContractData(negotiation.NegotiationObject.CurrentContract);
        }
        
        this.negotiation = negotiation;
        // Stored before any spin box changes, so the season goal shown never changes during the
        // negotiation.
        _initialClubOffer = negotiation.ClubOffer;
        
        CoachNegotiationDataHolder playerData = this.negotiation.GetNegotiationData<CoachNegotiationDataHolder>();
        Club club = negotiation.Initiator;
        
        ClubBGGradient.color = GUIUtilities.GetEnemyOrUserColor(enemy: false);
        ClubName.text = club.Name;
        ClubLogo.overrideSprite = club.TeamLogo;
        // Builds the localized league name, a comma, the club's table position and the localized
        // word for place, e.g. "League, 3. Place".
        ClubLeague.text = SettingsService.GetLocalizedText(club.CurrentLeague.GetLeagueID().GetLocalizationKey(), LocalizationManager.Category.Words) + ", " + club.CurrentLeague.GetPositionOfClub(club) + ". " + SettingsService.GetLocalizedWord("Place");

        // Subscribed before the spin boxes are wired, so every value change they push comes back
        // here as a repaint.
        this.negotiation.OnContractUpdate += UpdateGUI;

        PopUpHeader.text = SettingsService.GetLocalizedWord(renegotiation ? "CoachNegotiation_Header_Renegotiation" : "CoachNegotiation_Header");
        // Only hides the badges; the countdown and mood animation keep running whether or not they
        // are visible.
        moodAndPatienceObject.SetActive(GameManager.Instance.GetCurrentUser().userSettings.ShowMoodAndPatienceDuringNegotiation);

        SetUpSpinBox(SalarySB, playerData.Salary);
        SetUpSpinBox(PointPremiumSB, playerData.PointBonus);
        SetUpSpinBox(PerCupRoundSB, playerData.CupRoundBonus);
        SetUpSpinBox(PerTitleSB, playerData.TitlePromotionBonus);
        SetUpSpinBox(BonusSB, playerData.SeasonGoalBonus);
        SetUpSpinBox(DurationSB, playerData.Duration);
        SetUpSpinBox(ClubOptionSB, playerData.OptionForClub);

        PresidentMessage.text = this.negotiation.GetReactionString();

        // Overwrites the president message set just above with the initial feedback string, and
        // sets the starting portrait.
        InitializeOfferTexts(playerData, negotiation.Initiator);

        DeclineNegotiationBtn.onClick.AddListener((() => { negotiation.UserDeclineContract(); }));
        // Close goes through the decline button's event, so closing the pop-up declines the
        // negotiation in the same way.
        CloseBtn.onClick.AddListener((() => { DeclineNegotiationBtn.onClick.Invoke(); }));

        AcceptNegotiationBtn.onClick.AddListener((() => { negotiation.UserAcceptContract(); }));
        
        // Negotiate sends no values itself, because the spin boxes already did. It marks the input
        // as verified and raises the flags that start the countdown and allow the next UpdateGUI
        // to change the message and portrait.
        NegotiateBtn.onClick.AddListener((() =>
        {
            negotiation.isUserInputVerified = true;
            textAndPortraitDirty = true;
            negotiatedOnce = true;
        }));
        // First repaint: it fills the offer texts and starts the mood bar. The message stays,
        // because negotiatedOnce is still false.
        UpdateGUI();
    }

    /// <summary>
    /// Writes the same demand texts as UpdateGUI, then the initial feedback with "XXX" replaced by
    /// the club name and a male president portrait for the current mood state. A duration of 1
    /// reads "1 Year"; 3 reads "3 Years".
    /// </summary>
    private void InitializeOfferTexts(CoachNegotiationDataHolder data, Club club)
    {
        SalaryOffer.text = data.Salary.GetDemandString();
        PointPremiumOffer.text = data.PointBonus.GetDemandString();
        PerCupRoundOffer.text = data.CupRoundBonus.GetDemandString();
        PerTitleOffer.text = data.TitlePromotionBonus.GetDemandString();
        SeasonGoalOffer.text = SettingsService.GetLocalizedText(_initialClubOffer.SeasonGoal.DescriptionLocaKey, LocalizationManager.Category.Phrases);
        BonusOffer.text = data.SeasonGoalBonus.GetDemandString();
        DurationOffer.text = data.Duration.DemandValue + " " + (data.Duration.DemandValue == 1 ? SettingsService.GetLocalizedWord("Year") : SettingsService.GetLocalizedWord("Years"));
        ClubOptionOffer.text = data.OptionForClub.DemandValue + " " + (data.OptionForClub.DemandValue == 1 ? SettingsService.GetLocalizedWord("Year") : SettingsService.GetLocalizedWord("Years"));

        PresidentMessage.text = NewNegotiationConfigs.GetInitialFeedbackString(NegotiationType.Manager, negotiation.Mood, false).Replace("XXX", club.Name);
        NegotiationPartner.overrideSprite = NewNegotiationConfigs.GetMorphFace(MorphFaceType.President, MorphFaceGender.Male, negotiation.CurrentMoodState);
    }

    /// <summary>
    /// Amounts are shown without cents; duration and club option use the same singular/plural year
    /// rule as the offer column.
    /// </summary>
    private void SetCurrentContractData(CoachContract currentData)
    {
        SalaryCurrent.text = GUIUtilities.ConvertDecimalToStringNoCents(currentData.Salary);
        PointPremiumCurrent.text = GUIUtilities.ConvertDecimalToStringNoCents(currentData.PointBonus);
        PerCupRoundCurrent.text = GUIUtilities.ConvertDecimalToStringNoCents(currentData.CupRoundBonus);
        PerTitleCurrent.text = GUIUtilities.ConvertDecimalToStringNoCents(currentData.TitlePromotionBonus);
        SeasonGoalCurrent.text = SettingsService.GetLocalizedText(currentData.SeasonGoal.DescriptionLocaKey, LocalizationManager.Category.Phrases);
        BonusCurrent.text = GUIUtilities.ConvertDecimalToStringNoCents(currentData.SeasonGoalBonus);
        DurationCurrent.text = currentData.Duration + " " + (currentData.Duration == 1 ? SettingsService.GetLocalizedWord("Year") : SettingsService.GetLocalizedWord("Years"));
        ClubOptionCurrent.text = currentData.OptionForClub + " " + (currentData.OptionForClub == 1 ? SettingsService.GetLocalizedWord("Year") : SettingsService.GetLocalizedWord("Years"));
    }

    /// <summary>
    /// The spin box starts from the offer value. The listener ignores the event argument and reads
    /// sb.GetCurrentValue(), then pushes it into the negotiation for the captured data entry.
    /// </summary>
    private void SetUpSpinBox(SpinBox sb, NegotiationData data)
    {
        sb.SetValue(data.OfferValue, false); //initialize value
        sb.onValueChanged.AddListener((x => {negotiation.SetAndUpdateNegotiationValue(data, sb.GetCurrentValue()); }));
    }
    
    /// <summary>
    /// Called once from InitializeNegotiation and again on every OnContractUpdate. Each call
    /// rebuilds all offer texts from the negotiation's current data holder.
    /// </summary>
    private void UpdateGUI()
    {
        CoachNegotiationDataHolder data = negotiation.GetNegotiationData<CoachNegotiationDataHolder>();

        SalaryOffer.text = data.Salary.GetDemandString();
        PointPremiumOffer.text = data.PointBonus.GetDemandString();
        PerCupRoundOffer.text = data.CupRoundBonus.GetDemandString();
        PerTitleOffer.text = data.TitlePromotionBonus.GetDemandString();
        SeasonGoalOffer.text = SettingsService.GetLocalizedText(_initialClubOffer.SeasonGoal.DescriptionLocaKey, LocalizationManager.Category.Phrases);
        BonusOffer.text = data.SeasonGoalBonus.GetDemandString();
        DurationOffer.text = data.Duration.DemandValue + " " + (data.Duration.DemandValue == 1 ? SettingsService.GetLocalizedWord("Year") : SettingsService.GetLocalizedWord("Years"));
        ClubOptionOffer.text = data.OptionForClub.DemandValue + " " + (data.OptionForClub.DemandValue == 1 ? SettingsService.GetLocalizedWord("Year") : SettingsService.GetLocalizedWord("Years"));

        //hack, because we need the user input for moodstate calculations to have been made, before we update the gui
        //with a better message.
        if (negotiatedOnce && (negotiation.LastMoodState != negotiation.CurrentMoodState && textAndPortraitDirty))
        {
            // This runs only when three things hold: the user has negotiated, the mood state
            // changed since the last one, and a Negotiate click has not yet been consumed. The
            // portrait uses currentGender here, unlike the initial portrait.
            PresidentMessage.text = negotiation.GetReactionString();
            NegotiationPartner.overrideSprite = NewNegotiationConfigs.GetMorphFace(MorphFaceType.President, currentGender, negotiation.CurrentMoodState);
            textAndPortraitDirty = false;
        }
        
        //mood progress bar
        StopAllCoroutines();
        // Any running LerpMoodChange was stopped just above, so only one loop lowers the bar at a
        // time.
        StartCoroutine(LerpMoodChange());
    }

    /// <summary>
    /// Only lowers the bar, by 0.01 per frame, until it reaches mood/100; if the mood rises, the
    /// bar stays where it is. For example, a fill of 1.0 and a mood of 80 take about 20 frames, and
    /// each frame tints the badges by 1 minus the fill.
    /// </summary>
    private IEnumerator LerpMoodChange()
    {
        while (PresidentMood.fillAmount > Mathf.InverseLerp(0f, 100f, negotiation.Mood))
        {
            PresidentMood.fillAmount -= 0.01f;
            
            BadgeColorSettings.MoodColorGradientLight.TopLight.color = Color.Lerp(BadgeColorSettings.MoodColorGradientLight.TopLightGradient[0], BadgeColorSettings.MoodColorGradientLight.TopLightGradient[1], 1f - PresidentMood.fillAmount);
            BadgeColorSettings.MoodColorGradientLight.Background.color = Color.Lerp(BadgeColorSettings.MoodColorGradientLight.BackgroundGradient[0], BadgeColorSettings.MoodColorGradientLight.BackgroundGradient[1], 1f - PresidentMood.fillAmount);
        
            BadgeColorSettings.MoodColorGradientDark.TopLight.color = Color.Lerp(BadgeColorSettings.MoodColorGradientDark.TopLightGradient[0], BadgeColorSettings.MoodColorGradientDark.TopLightGradient[1], 1f - PresidentMood.fillAmount);
            BadgeColorSettings.MoodColorGradientDark.Background.color = Color.Lerp(BadgeColorSettings.MoodColorGradientDark.BackgroundGradient[0], BadgeColorSettings.MoodColorGradientDark.BackgroundGradient[1], 1f - PresidentMood.fillAmount);
            
            // Waits one frame between steps, so the drop is animated rather than instant.
            yield return new WaitForEndOfFrame();
        }
    }
    
    /// <summary>
    /// Does nothing; all setup happens in InitializeNegotiation.
    /// </summary>
    public void InitializeGUI() { }
}
