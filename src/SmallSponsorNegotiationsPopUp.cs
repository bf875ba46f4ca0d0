/*
 * Runs a Unity pop-up for a small sponsor negotiation over base pay and contract duration.
 * InitializeNegotiation must run first. It stores the negotiation, shows the sponsor's name, logo
 * and type (with a perimeter count for perimeter sponsors), binds the two spin boxes, wires the
 * buttons and subscribes UpdateGUI to the contract-update event. UpdateGUI refreshes the demand
 * and offer texts and restarts the mood animation; after the first Negotiate click it also updates
 * the reaction text and face. Update runs the patience countdown once negotiating has started,
 * until the deal is declined.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MELVIREN.Negotiations;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using MELVIREN.Negotiations.SmallSponsor;
using Enums.Negotiation.UI;

/// <summary>
/// This pop up allows to open and close negotiations with sponsors.
/// </summary>
public class SmallSponsorNegotiationsPopUp : MonoBehaviour, IPopUp
{
    public PopUpManager Manager { get; set; }

    [Header("Offers")]
    [SerializeField] private TextMeshProUGUI BasePayOffer;
    [SerializeField] private SpinBox BasePaySB;
    [SerializeField] private TextMeshProUGUI DurationOffer;
    [SerializeField] private SpinBox DurationSB;

    [Header("Sponsored Club Details")]
    [SerializeField] private TextMeshProUGUI SponsorName;
    [SerializeField] private Image SponsorLogo;
    [SerializeField] private Image SponsorPortrait;
    [SerializeField] private Image SponsorMood;
    [SerializeField] private Image SponsorPatience;

    [Header("Highest bid")]
    [SerializeField] private TextMeshProUGUI HighestBidOffer;
    [SerializeField] private TextMeshProUGUI HighestBidProposal;

    [Header("Dialogue")]
    [SerializeField] private TextMeshProUGUI SponsorMessage;

    [Header("Buttons")]
    [SerializeField] private Button CloseBtn;
    [SerializeField] private Button NegotiateBtn;
    [SerializeField] private Button AcceptNegotiationBtn;
    [SerializeField] private Button DeclineNegotiationBtn;

    [Header("Headers")]
    [SerializeField] private TextMeshProUGUI PopUpHeader;
    [SerializeField] private GameObject PerimeterCountObj;
    [SerializeField] private TextMeshProUGUI PerimeterCountText;

    [SerializeField] private GameObject moodAndPatienceObject;

    /// <summary>
    /// Groups the four tinted badges: light and dark variants of the mood and patience badges.
    /// </summary>
    [Serializable]
    public struct BadgeColor
    {
        public BadgeColorGradient MoodColorGradientLight;
        public BadgeColorGradient MoodColorGradientDark;
        public BadgeColorGradient PatienceColorGradientLight;
        public BadgeColorGradient PatienceColorGradientDark;
    }

    /// <summary>
    /// Each Image blends from element 0 toward element 1 of its array, so each array needs at least
    /// two colors.
    /// </summary>
    [Serializable]
    public struct BadgeColorGradient
    {
        public Image TopLight;
        public Color[] TopLightGradient;
        public Image Background;
        public Color[] BackgroundGradient;
    }

    ClubSmallSponsorNegotiation negotiation;
    SponsorManager mgr;
    /// <summary>
    /// Set by the first Negotiate click. It gates the countdown and the reaction text and face
    /// updates in UpdateGUI.
    /// </summary>
    private bool negotiatedOnce = false;
    /// <summary>
    /// Chosen once at random, so every later face update shows the same gender.
    /// </summary>
    private MorphFaceGender currentGender;

    [SerializeField] [Space] private BadgeColor BadgeColorSettings;

    private void Update()
    {
        // Counts down only after a first offer has been made, and stops once the deal is declined.
        if (!negotiation.declined && negotiatedOnce)
        {
            UpdateNegotiationTime();
        }
    }

    private void UpdateNegotiationTime()
    {
        negotiation.CountDownTime(Time.deltaTime);
        // The patience fill is the remaining time over the limit, clamped to 0..1. For example, a
        // limit of 60 with 30 left gives 0.5, and the badges are then blended halfway to color 1.
        SponsorPatience.fillAmount = Mathf.InverseLerp(0, GameDesignData.Negotiation.NegotiationConfig.TimeLimit, negotiation.Time);
        BadgeColorSettings.PatienceColorGradientLight.TopLight.color = Color.Lerp(BadgeColorSettings.PatienceColorGradientLight.TopLightGradient[0], BadgeColorSettings.PatienceColorGradientLight.TopLightGradient[1], 1 - SponsorPatience.fillAmount);
        BadgeColorSettings.PatienceColorGradientLight.Background.color = Color.Lerp(BadgeColorSettings.PatienceColorGradientLight.BackgroundGradient[0], BadgeColorSettings.PatienceColorGradientLight.BackgroundGradient[1], 1 - SponsorPatience.fillAmount);
        BadgeColorSettings.PatienceColorGradientDark.TopLight.color = Color.Lerp(BadgeColorSettings.PatienceColorGradientDark.TopLightGradient[0], BadgeColorSettings.PatienceColorGradientDark.TopLightGradient[1], 1 - SponsorPatience.fillAmount);
        BadgeColorSettings.PatienceColorGradientDark.Background.color = Color.Lerp(BadgeColorSettings.PatienceColorGradientDark.BackgroundGradient[0], BadgeColorSettings.PatienceColorGradientDark.BackgroundGradient[1], 1 - SponsorPatience.fillAmount);
    }

    public void InitializeNegotiation (Negotiation negotiation)
    {
        mgr = GameManager.Instance.SponsorMgr;
        // An "as" cast, so this is null for other negotiation types.
        this.negotiation = negotiation as ClubSmallSponsorNegotiation;

        SmallSponsorNegotiationDataHolder data = this.negotiation.GetNegotiationData<SmallSponsorNegotiationDataHolder>();
        Sponsor sponsor = this.negotiation.GetNegotiationObject() as Sponsor;

        moodAndPatienceObject.SetActive(GameManager.Instance.GetCurrentUser().userSettings.ShowMoodAndPatienceDuringNegotiation);
        // The count row shows only for perimeter sponsors, and the cast to PerimeterSponsor below
        // runs only in that case.
        PerimeterCountObj.SetActive(sponsor.Sponsortype == Sponsor.SponsorType.Perimeter);
        if (sponsor.Sponsortype == Sponsor.SponsorType.Perimeter)
        {
            PerimeterCountText.text = ((PerimeterSponsor)sponsor).PerimeterCount + " " + SettingsService.GetLocalizedWord("Perimeter");
        }

        this.negotiation.OnContractUpdate += UpdateGUI;
        PopUpHeader.text = SettingsService.GetLocalizedWord("Negotiations") + " - " + SettingsService.GetLocalizedWord(sponsor.Sponsortype.GetLocalizationKey());

        SetUpSpinBox(BasePaySB, data.BasePay);
        SetUpSpinBox(DurationSB, data.Duration);

        // InitializeOfferTexts replaces this text right away with the initial feedback line.
        SponsorMessage.text = this.negotiation.GetReactionString();
        InitializeOfferTexts(data);

        SponsorName.text = sponsor.Name;
        SponsorLogo.sprite = sponsor.FaceID;

        // These lambdas capture the method parameter, which shadows the field but refers to the
        // same negotiation object.
        DeclineNegotiationBtn.onClick.AddListener(() =>
        {
            negotiation.UserDeclineContract();
        });

        // Closing the pop-up declines the deal, the same as the Decline button.
        CloseBtn.onClick.AddListener(() =>
        {
            negotiation.UserDeclineContract();
        });

        AcceptNegotiationBtn.onClick.AddListener(() =>
        {
            negotiation.UserAcceptContract();
        });

        // Negotiate only flags the input and starts the timer; the values are already written by
        // the spin box listeners.
        NegotiateBtn.onClick.AddListener(() =>
        {
            negotiation.isUserInputVerified = true;
            negotiatedOnce = true;
        });

        // Draws the first state and starts the mood animation.
        UpdateGUI();
    }

    private void InitializeOfferTexts(SmallSponsorNegotiationDataHolder data)
    {
        BasePayOffer.text = data.BasePay.GetDemandString();
        // Values of 1 or less use the singular word: 1 gives "1 Year", and 3 gives "3 Years".
        DurationOffer.text = data.Duration.DemandValue + " " + SettingsService.GetLocalizedWord(data.Duration.DemandValue > 1 ? "Years" : "Year");

        // The highest bid shows the demanded base pay and the proposal shows the current offer,
        // both without cents.
        HighestBidOffer.text = GUIUtilities.ConvertDecimalToStringNoCents(data.BasePay.DemandValue);
        HighestBidProposal.text = GUIUtilities.ConvertDecimalToStringNoCents(data.BasePay.GetOfferValue());

        // The "XXX" placeholder in the template is replaced with the sponsor's name.
        SponsorMessage.text = GameDesignData.NewNegotiationConfigs.GetInitialFeedbackString(NegotiationType.Sponsor, negotiation.Mood, false).Replace("XXX", ((Sponsor)negotiation.GetNegotiationObject()).Name);
        
        // Random.Range with int arguments excludes the upper bound, so this yields 0 or 1.
        currentGender = (MorphFaceGender)UnityEngine.Random.Range(0, 2);
        SponsorPortrait.overrideSprite = GameDesignData.NewNegotiationConfigs.GetMorphFace(MorphFaceType.NegotiationPartner, currentGender, negotiation.CurrentMoodState);
    }

    private void SetUpSpinBox(SpinBox sb, NegotiationData data)
    {
        // This runs before the listener is attached, so the initial value does not go through it.
        sb.SetValue(data.OfferValue, true);

        sb.onValueChanged.AddListener((string x) =>
        {
            // The string argument is ignored; the value is read back from the spin box.
            negotiation.SetAndUpdateNegotiationValue(data, sb.GetCurrentValue());
        });
    }

    /// <summary>
    /// Redraws from the negotiation data on each contract update. The texts repeat those of
    /// InitializeOfferTexts, but the message and gender are not reset.
    /// </summary>
    private void UpdateGUI ()
    {
        SmallSponsorNegotiationDataHolder data = negotiation.GetNegotiationData<SmallSponsorNegotiationDataHolder>();
        BasePayOffer.text = data.BasePay.GetDemandString();
        DurationOffer.text = data.Duration.DemandValue + " " + SettingsService.GetLocalizedWord(data.Duration.DemandValue > 1 ? "Years" : "Year");
        HighestBidOffer.text = GUIUtilities.ConvertDecimalToStringNoCents(data.BasePay.DemandValue);
        HighestBidProposal.text = GUIUtilities.ConvertDecimalToStringNoCents(data.BasePay.GetOfferValue());

        if (negotiatedOnce)
        {
            SponsorMessage.text = negotiation.GetReactionString();
            SponsorPortrait.overrideSprite = GameDesignData.NewNegotiationConfigs.GetMorphFace(MorphFaceType.NegotiationPartner, currentGender, negotiation.CurrentMoodState);
        }

        StopAllCoroutines();
        // Restarted after StopAllCoroutines, so only one mood animation runs at a time.
        StartCoroutine(LerpMoodChange());
    }

    /// <summary>
    /// Lowers the mood fill by 0.01 per frame until it reaches mood/100. For example, going from
    /// 0.8 to a mood of 50 takes about 30 frames. A mood above the current fill leaves the bar as
    /// it is.
    /// </summary>
    IEnumerator LerpMoodChange()
    {
        while (SponsorMood.fillAmount > Mathf.InverseLerp(0, 100, negotiation.Mood))
        {
            SponsorMood.fillAmount -= 0.01f;
            BadgeColorSettings.MoodColorGradientLight.TopLight.color = Color.Lerp(BadgeColorSettings.MoodColorGradientLight.TopLightGradient[0], BadgeColorSettings.MoodColorGradientLight.TopLightGradient[1], 1 - SponsorMood.fillAmount);
            BadgeColorSettings.MoodColorGradientLight.Background.color = Color.Lerp(BadgeColorSettings.MoodColorGradientLight.BackgroundGradient[0], BadgeColorSettings.MoodColorGradientLight.BackgroundGradient[1], 1 - SponsorMood.fillAmount);
            BadgeColorSettings.MoodColorGradientDark.TopLight.color = Color.Lerp(BadgeColorSettings.MoodColorGradientDark.TopLightGradient[0], BadgeColorSettings.MoodColorGradientDark.TopLightGradient[1], 1 - SponsorMood.fillAmount);
            BadgeColorSettings.MoodColorGradientDark.Background.color = Color.Lerp(BadgeColorSettings.MoodColorGradientDark.BackgroundGradient[0], BadgeColorSettings.MoodColorGradientDark.BackgroundGradient[1], 1 - SponsorMood.fillAmount);
            yield return new WaitForEndOfFrame();
        }
    }

    public void InitializeGUI()
    {

    }
}
