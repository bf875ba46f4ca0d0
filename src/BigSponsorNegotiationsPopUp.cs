/*
 * Runs the pop-up for negotiating a big sponsor deal. It binds seven spin boxes to the
 * negotiation's terms and shows the sponsor's demands, the summed demand and offer, a reaction
 * message, a partner face, and mood and patience badges. InitializeNegotiation must run first,
 * because Update and every handler read the negotiation it stores. Spin box changes are written
 * into the negotiation, and its OnContractUpdate event makes UpdateGUI redraw the texts and
 * restart the mood animation. The patience countdown runs only after the first Negotiate press and
 * stops once the negotiation is declined.
 */
using System.Collections;
using MELVIREN.Negotiations;
using MELVIREN.Negotiations.BigSponsor;
using Enums.Negotiation.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class BigSponsorNegotiationsPopUp : MonoBehaviour, IPopUp
{
    [SerializeField] 
    private TextMeshProUGUI
        BasePayOffer,
        DurationOffer,
        LeagueMasteryOffer,
        IntCupQualificationOffer,
        NatCupWinOffer,
        IntCupWinOffer,
        RelegationFineOffer;

    [SerializeField] 
    private SpinBox
        BasePaySB,
        DurationSB,
        LeagueMasterySB,
        IntCupQualificationSB,
        NatCupWinSB,
        IntCupWinSB,
        RelegationFineSB;

    [SerializeField] 
    private TextMeshProUGUI SponsorName;
    [SerializeField] 
    private Image
        SponsorLogo,
        NegotiationPartner,
        SponsorMood,
        CountdownImg;

    [SerializeField]
    private TextMeshProUGUI
        HighestBidOffer,
        HighestBidProposal,
        SponsorMessage;

    [SerializeField]
    private Button
        NegotiateBtn,
        AcceptNegotiationBtn,
        DeclineNegotiationBtn,
        CloseBtn;

    [SerializeField] private TextMeshProUGUI PopUpHeader;

    [SerializeField] private GameObject moodAndPatienceObject;

    [Space]
    [SerializeField] 
    private BadgeColor BadgeColorSettings;
    
    /// <summary>
    /// Holds the light and dark variants of the mood and patience badges, and both variants are
    /// tinted with the same fraction so they stay in step.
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
    /// Each image is tinted between element 0 and element 1 of its gradient array, so each array
    /// needs at least two colors.
    /// </summary>
    [System.Serializable]
    public struct BadgeColorGradient
    {
        public Image TopLight;
        public Color[] TopLightGradient;
        
        public Image Background;
        public Color[] BackgroundGradient;
    }
    
    public PopUpManager Manager { get; set; }

    private ClubBigSponsorNegotiation negotiation;

    private SponsorManager mgr;

    /// <summary>
    /// Becomes true on the first Negotiate press. It starts the countdown and lets UpdateGUI
    /// replace the opening message and face.
    /// </summary>
    private bool negotiatedOnce;

    /// <summary>
    /// Chosen at random once per negotiation, so every later face update shows the same partner.
    /// </summary>
    private MorphFaceGender currentGender;
    
    // Update is called once per frame
    void Update()
    {
        if (!negotiation.declined && negotiatedOnce)
        {
            UpdateNegotiationTime();
        }
    }

    /// <summary>
    /// The fill is negotiation.Time as a fraction of the time limit, clamped to 0 to 1 by
    /// InverseLerp, and the badge colors blend toward the second gradient entry as the fill drops.
    /// Example: a Time of 15 with a limit of 60 gives a fill of 0.25, so each color sits three
    /// quarters of the way to its second entry.
    /// </summary>
    void UpdateNegotiationTime()
    {
        negotiation.CountDownTime(Time.deltaTime);
        CountdownImg.fillAmount = Mathf.InverseLerp(0, GameDesignData.Negotiation.NegotiationConfig.TimeLimit, negotiation.Time);
        BadgeColorSettings.PatienceColorGradientLight.TopLight.color = Color.Lerp(BadgeColorSettings.PatienceColorGradientLight.TopLightGradient[0],
            BadgeColorSettings.PatienceColorGradientLight.TopLightGradient[1], 1 - CountdownImg.fillAmount);
        BadgeColorSettings.PatienceColorGradientLight.Background.color = Color.Lerp(BadgeColorSettings.PatienceColorGradientLight.BackgroundGradient[0],
           BadgeColorSettings.PatienceColorGradientLight.BackgroundGradient[1], 1 - CountdownImg.fillAmount);
        
        BadgeColorSettings.PatienceColorGradientDark.TopLight.color = Color.Lerp(BadgeColorSettings.PatienceColorGradientDark.TopLightGradient[0],
            BadgeColorSettings.PatienceColorGradientDark.TopLightGradient[1], 1 - CountdownImg.fillAmount);
        BadgeColorSettings.PatienceColorGradientDark.Background.color = Color.Lerp(BadgeColorSettings.PatienceColorGradientDark.BackgroundGradient[0],
            BadgeColorSettings.PatienceColorGradientDark.BackgroundGradient[1], 1 - CountdownImg.fillAmount);
    }
    
    public void InitializeNegotiation(Negotiation negotiation)
    {
        mgr = GameManager.Instance.SponsorMgr;
        // Callers must pass a ClubBigSponsorNegotiation, because the as-cast gives null for any
        // other type and the next call would then throw.
        this.negotiation = negotiation as ClubBigSponsorNegotiation;

        var negotiationData = this.negotiation.GetNegotiationData<BigSponsorNegotiationDataHolder>();
        
        var sponsorOnTable = this.negotiation.GetNegotiationObject() as Sponsor;

        // Each contract change reported by the negotiation redraws the pop-up through UpdateGUI.
        this.negotiation.OnContractUpdate += UpdateGUI;
        PopUpHeader.text = SettingsService.GetLocalizedWord("Negotiations") + " - " + SettingsService.GetLocalizedWord(sponsorOnTable.Sponsortype.GetLocalizationKey());
        // The user setting only shows or hides the badges, and they are still updated while
        // hidden.
        moodAndPatienceObject.SetActive(GameManager.Instance.GetCurrentUser().userSettings.ShowMoodAndPatienceDuringNegotiation);
        
        SetUpSpinBox(BasePaySB, negotiationData.BasePay);
        SetUpSpinBox(DurationSB, negotiationData.Duration);
        SetUpSpinBox(LeagueMasterySB, negotiationData.LeagueMastery);
        SetUpSpinBox(IntCupQualificationSB, negotiationData.IntCupQualification);
        SetUpSpinBox(NatCupWinSB, negotiationData.NatCupWin);
        SetUpSpinBox(IntCupWinSB, negotiationData.IntCupWin);
        SetUpSpinBox(RelegationFineSB, negotiationData.RelegationFine);

        // InitializeOfferTexts below overwrites this with the initial feedback text, which stays
        // until the first Negotiate press.
        SponsorMessage.text = this.negotiation.GetReactionString();
        
        InitializeOfferTexts(negotiationData);
        
        SponsorName.text = sponsorOnTable.Name;
        SponsorLogo.sprite = sponsorOnTable.FaceID;
        
        // Decline, close and accept act directly on the negotiation passed in, and closing counts
        // as declining.
        DeclineNegotiationBtn.onClick.AddListener(() =>
        {
            negotiation.UserDeclineContract();
        });
        
        CloseBtn.onClick.AddListener(() =>
        {
            negotiation.UserDeclineContract();
        });

        AcceptNegotiationBtn.onClick.AddListener(() =>
        {
            negotiation.UserAcceptContract();
        });

        // Pressing Negotiate only sets these two flags, and the first press also starts the
        // patience countdown in Update.
        NegotiateBtn.onClick.AddListener(() =>
        {
            this.negotiation.isUserInputVerified = true;
            negotiatedOnce = true;
        });
        
        UpdateGUI();
    }

    /// <summary>
    /// Duration reads Year for values of 1 or less, so 3 shows "3 Years". The demand total here
    /// adds base pay, the four bonus demands and the relegation fine value, and the offer total
    /// adds the matching offer values. This method also sets the opening message and picks the
    /// partner's gender and face.
    /// </summary>
    void InitializeOfferTexts(BigSponsorNegotiationDataHolder data)
    {
        BasePayOffer.text = data.BasePay.GetDemandString();
        DurationOffer.text = data.Duration.DemandValue + " " + SettingsService.GetLocalizedWord(data.Duration.DemandValue > 1 ? "Years" : "Year");
        LeagueMasteryOffer.text = data.LeagueMastery.GetDemandString();
        IntCupQualificationOffer.text = data.IntCupQualification.GetDemandString();
        NatCupWinOffer.text = data.NatCupWin.GetDemandString();
        IntCupWinOffer.text = data.IntCupWin.GetDemandString();
        RelegationFineOffer.text = data.RelegationFine.DemandValue + " %";
        
        HighestBidOffer.text = GUIUtilities.ConvertDecimalToStringNoCents(
            data.BasePay.DemandValue
            + data.LeagueMastery.DemandValue
            + data.IntCupQualification.DemandValue
            + data.NatCupWin.DemandValue
            + data.IntCupWin.DemandValue
            + data.RelegationFine.DemandValue
        );
        
        HighestBidProposal.text = GUIUtilities.ConvertDecimalToStringNoCents(
            data.BasePay.GetOfferValue()
            + data.LeagueMastery.GetOfferValue()
            + data.IntCupQualification.GetOfferValue()
            + data.NatCupWin.GetOfferValue()
            + data.IntCupWin.GetOfferValue()
            + data.RelegationFine.GetOfferValue()
        );

        // XXX in the configured text is replaced with the sponsor's name.
        SponsorMessage.text = GameDesignData.NewNegotiationConfigs.GetInitialFeedbackString(
                NegotiationType.Sponsor, negotiation.Mood, false)
            .Replace("XXX", ((Sponsor) negotiation.GetNegotiationObject()).Name);
        
        // The integer overload of Random.Range excludes its upper bound, so this yields 0 or 1.
        currentGender = (MorphFaceGender) Random.Range(0, 2);
        NegotiationPartner.overrideSprite =
            GameDesignData.NewNegotiationConfigs.GetMorphFace(MorphFaceType.NegotiationPartner,
                currentGender,
                negotiation.CurrentMoodState);
    }
    
    /// <summary>
    /// The current offer is applied before the listener is added, so this listener does not report
    /// that first value. Each later change writes the spin box's value into the matching
    /// negotiation term.
    /// </summary>
    void SetUpSpinBox(SpinBox sb, NegotiationData data)
    {
        sb.SetValue(data.OfferValue, true);

        sb.onValueChanged.AddListener(x =>
        {
            this.negotiation.SetAndUpdateNegotiationValue(data, sb.GetCurrentValue());
        });
    }
    
    /// <summary>
    /// Runs again on every contract update. The demand and offer totals here add base pay and the
    /// four bonus terms. The message and face change only after the first Negotiate press, so the
    /// opening feedback stays until then.
    /// </summary>
    void UpdateGUI()
    {
        var negotiationData = negotiation.GetNegotiationData<BigSponsorNegotiationDataHolder>();
        
        BasePayOffer.text = negotiationData.BasePay.GetDemandString();
        DurationOffer.text = negotiationData.Duration.DemandValue + " " + SettingsService.GetLocalizedWord(negotiationData.Duration.DemandValue > 1 ? "Years" : "Year");
        LeagueMasteryOffer.text = negotiationData.LeagueMastery.GetDemandString();
        IntCupQualificationOffer.text = negotiationData.IntCupQualification.GetDemandString();
        NatCupWinOffer.text = negotiationData.NatCupWin.GetDemandString();
        IntCupWinOffer.text = negotiationData.IntCupWin.GetDemandString();
        RelegationFineOffer.text = negotiationData.RelegationFine.DemandValue + " %";
        
        HighestBidOffer.text = GUIUtilities.ConvertDecimalToStringNoCents(
            negotiationData.BasePay.DemandValue
            + negotiationData.LeagueMastery.DemandValue
            + negotiationData.IntCupQualification.DemandValue
            + negotiationData.NatCupWin.DemandValue
            + negotiationData.IntCupWin.DemandValue
        );
        
        HighestBidProposal.text = GUIUtilities.ConvertDecimalToStringNoCents(
            negotiationData.BasePay.GetOfferValue()
            + negotiationData.LeagueMastery.GetOfferValue()
            + negotiationData.IntCupQualification.GetOfferValue()
            + negotiationData.NatCupWin.GetOfferValue()
            + negotiationData.IntCupWin.GetOfferValue()
        );

        if (negotiatedOnce)
        {
            SponsorMessage.text = negotiation.GetReactionString();
            NegotiationPartner.overrideSprite = GameDesignData.NewNegotiationConfigs.GetMorphFace(MorphFaceType.NegotiationPartner, currentGender,
                this.negotiation.CurrentMoodState);
        }
        
        // Stopping the running mood animation first keeps two loops from stepping the same fill at
        // once.
        StopAllCoroutines();
        StartCoroutine(LerpMoodChange());
    }
    
    /// <summary>
    /// Lowers the mood bar by 0.01 each frame until it reaches the mood mapped from 0 to 100 onto 0
    /// to 1, tinting the badges as it empties. The bar only moves down, so if the target is at or
    /// above the current fill the loop ends at once. Example: a fill of 0.8 and a mood of 50 take
    /// about 30 frames to reach 0.5.
    /// </summary>
    IEnumerator LerpMoodChange()
    {
        while (SponsorMood.fillAmount > Mathf.InverseLerp(0, 100, negotiation.Mood))
        {
            SponsorMood.fillAmount -= .01f;
            
            BadgeColorSettings.MoodColorGradientLight.TopLight.color = Color.Lerp(BadgeColorSettings.MoodColorGradientLight.TopLightGradient[0],
                BadgeColorSettings.MoodColorGradientLight.TopLightGradient[1], 1 - SponsorMood.fillAmount);
            BadgeColorSettings.MoodColorGradientLight.Background.color = Color.Lerp(BadgeColorSettings.MoodColorGradientLight.BackgroundGradient[0],
                BadgeColorSettings.MoodColorGradientLight.BackgroundGradient[1], 1 - SponsorMood.fillAmount);
            
            BadgeColorSettings.MoodColorGradientDark.TopLight.color = Color.Lerp(BadgeColorSettings.MoodColorGradientDark.TopLightGradient[0],
                BadgeColorSettings.MoodColorGradientDark.TopLightGradient[1], 1 - SponsorMood.fillAmount);
            BadgeColorSettings.MoodColorGradientDark.Background.color = Color.Lerp(BadgeColorSettings.MoodColorGradientDark.BackgroundGradient[0],
                BadgeColorSettings.MoodColorGradientDark.BackgroundGradient[1], 1 - SponsorMood.fillAmount);
            yield return new WaitForEndOfFrame();
        }  
    }

    public void InitializeGUI()
    {
    }
}
